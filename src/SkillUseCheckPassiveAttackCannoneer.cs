/*
 * Checks passive ship attacks triggered by a cannoneer hero in a battle test. createSvShipAllData
 * builds a two-entry sortie and must run first, since it sets ship_color and SKILL_USE_CHARA_IDX.
 * IsCheckChara admits only cannoneers whose color matches the ship, and CheckPassiveChara excludes
 * healers. SetSkillInfo queues the skill's passive weapon index on the weapon component of
 * m_ship[1]'s basic facility and shortens its attack timer. CheckSkillOK finds that component
 * again and passes only when its passive shot list is empty.
 */
using UnityEngine;

public class SkillUseCheckPassiveAttackCannoneer : SkillUseCheckPassiveAttack
{
	/// <summary>
	/// Taken from shipList[SHIP_ID].color in createSvShipAllData; until that runs, it holds the
	/// enum's default value.
	/// </summary>
	private ColorTypeDef ship_color;
	
    public SkillUseCheckPassiveAttackCannoneer(){
		// 耐久・性能テストでパッシブ中は砲手スキル無効を検証するためにクラス作成
	}

	// スキルを使えるか
	public override bool IsCheckChara (ClHeroData cl_hero_data, int hero_id)
	{
		// Starts false and changes only when both filters pass; a healer of the matching color,
		// for example, returns false without reaching the base check.
		bool isUse = false;
		SvHeroData hero = BaseDataManager.GetBaseData().heroList[hero_id];
		if( ship_color == (ColorTypeDef)hero.color ){	// 対象の海賊と同じ属性のキャラクター
			ClUnitTypeData unitdata = DataTableManager.GetData<ClUnitTypeData>( cl_hero_data.unit_type );
			if (UNIT_TYPE.CANNONEER == (UNIT_TYPE)unitdata.unit_type)	{	// 砲手のみ
                isUse = base.IsCheckChara(cl_hero_data , hero_id);
			}
		}
		return isUse;
	}
	
	// パッシブ使用対象はヒーラー以外を使用する
	public override bool CheckPassiveChara (CharaHero hero)
	{
		if (hero.m_cl_unit_type_data.unit_type == UNIT_TYPE.HEALER) {
			Debug.Log("   対象の海賊はヒーラーのためスキップ");
			return false;
		}
		
		return true;
	}
	
	protected override SvShipAllData[] createSvShipAllData()
	{
		// Each entry's array index is also its sortie_index: 0 is the base built from
		// SHIP_MOTHER_ID and 1 is the pirate ship from SHIP_ID. Each has level 4, one soldier team
		// with a level 1 hero and no crew, and one object with obj_id 25, hp 100 and atk 0.
		SvShipAllData[] shipdatalist = new SvShipAllData[2];
		// 拠点
		int ship_list_index = 0;
		shipdatalist[ship_list_index] = new SvShipAllData();
		shipdatalist[ship_list_index].sortie_index 	= ship_list_index;
		shipdatalist[ship_list_index].level 		= 4;
		shipdatalist[ship_list_index].ship_id 		= SHIP_MOTHER_ID;
        shipdatalist[ship_list_index].soldiers      = new SvSoldierTeamObj[1];
        shipdatalist[ship_list_index].soldiers[0] = new SvSoldierTeamObj();
        shipdatalist[ship_list_index].soldiers[0].hero = new SvUserHeroData();
        shipdatalist[ship_list_index].soldiers[0].hero.hero_id = 10100020; // 拠点基地では適当でいいので装備していたキャラクターを引用
        shipdatalist[ship_list_index].soldiers[0].hero.level = 1;
        shipdatalist[ship_list_index].soldiers[0].crew_list = new SvUserCrewData[0];
        shipdatalist[ship_list_index].objdata       = new SvShipObjectOne[1];
        shipdatalist[ship_list_index].objdata[0] = new SvShipObjectOne();
        shipdatalist[ship_list_index].objdata[0].index = 0;
        shipdatalist[ship_list_index].objdata[0].level = 1;
        shipdatalist[ship_list_index].objdata[0].obj_id = 25;   // ベーシックガレオン
        shipdatalist[ship_list_index].objdata[0].hp = 100;
        shipdatalist[ship_list_index].objdata[0].atk = 0;
		ship_list_index++;

		// 海賊船本体
		shipdatalist[ship_list_index] = new SvShipAllData();
		shipdatalist[ship_list_index].sortie_index	= ship_list_index;		// 出撃順処が戦闘に登録するインデックス
		shipdatalist[ship_list_index].level 		= 4;					// 船のレベル
		shipdatalist[ship_list_index].ship_id 		= SHIP_ID;				// 使用する船のID
        shipdatalist[ship_list_index].soldiers      = new SvSoldierTeamObj[1];
        shipdatalist[ship_list_index].soldiers[0] = new SvSoldierTeamObj();
        shipdatalist[ship_list_index].soldiers[0].hero = new SvUserHeroData();
        shipdatalist[ship_list_index].soldiers[0].hero.hero_id = 10201012; // フランチェスカ(風)（R 砲手）、スキル最大５回使用
        shipdatalist[ship_list_index].soldiers[0].hero.level = 1;
        shipdatalist[ship_list_index].soldiers[0].crew_list = new SvUserCrewData[0];    // クルーも不要、船オブジェクトに加味されていると考えていいと思う
        shipdatalist[ship_list_index].objdata       = new SvShipObjectOne[1];
        shipdatalist[ship_list_index].objdata[0] = new SvShipObjectOne();
        shipdatalist[ship_list_index].objdata[0].index = 0;
        shipdatalist[ship_list_index].objdata[0].level = 1;
        shipdatalist[ship_list_index].objdata[0].obj_id = 25;   // ベーシックガレオン また、中心箇所であればいくつでもいいのでここではおいて置いてくる
        shipdatalist[ship_list_index].objdata[0].hp = 100;
        shipdatalist[ship_list_index].objdata[0].atk = 0;

		// Becomes 1, the pirate ship's entry; SetSkillInfo and CheckSkillOK also read m_ship[1] as
		// that ship.
		SKILL_USE_CHARA_IDX = ship_list_index;	// スキル使用キャラは船と同じ配列
		
		// 船データを取得する
		SvShipData ship_data 	= BaseDataManager.GetBaseData().shipList[SHIP_ID];
		ship_color				= (ColorTypeDef)ship_data.color;
		
		return shipdatalist;
	}
	
	public override ClHeroSkillData IsPassiveAttack( CharaHero hero , int skill_no )
	{
		// skill_no indexes m_soldier_skill_data directly. A psv_ship_weapon_idx of -1 means no
		// passive ship weapon, so null comes back both for a missing entry and for a non-passive
		// skill.
		ClHeroSkillData tgt_skill_data	= hero.m_skill_controller.m_soldier_skill_data[ skill_no ];
		
		// パッシブ武器が設定されているか
        if (tgt_skill_data != null && tgt_skill_data.psv_ship_weapon_idx != -1)
        {
            return tgt_skill_data;
        }
		Debug.Log("    パッシブ船攻撃ではない");
		
		return null;
	}
	
	// スキルの情報をセットする
	public override void SetSkillInfo( CharaHero hero , ClHeroSkillData tgt_skill_data , int skill_no )
	{
		// After the base step, returns silently if the ship has no basic facility object or no
		// ShipObjectWeapon component; the first weapon component found is the one used.
		base.SetSkillInfo( hero , tgt_skill_data , skill_no );
		
		// 海賊船本体
		Ship ship			= BtlMain.GetBtlMain().m_player[0].m_ship[1];
		
		// 海賊船本体の城オブジェクトを取得する
		ShipObject ship_obj	= (ShipObject)ship.GetBasicFacilityObject();
		if( ship_obj == null ){
			return;
		}
		
		ShipObjectWeapon ship_obj_weapon	= null;
		// 海賊船本体の武器コンポーネントを取得する、後から修正がはいって問題ないよう基地内で総当たりにしてそれらしいコンポーネントが取り出せたらそれを使う・・
		foreach( ShipObjectComponent component in ship_obj.m_components ){
			if( component is ShipObjectWeapon ){
				ship_obj_weapon	= (ShipObjectWeapon)component;
				break;
			}
		}
		
		// 割り当てられていない
		if( ship_obj_weapon == null ){
			return;
		}
		
		// パッシブで使用するths_weaponオブジェクトが入っていないのでセットする
		ship_obj_weapon.m_passive_shot_idx.Add( tgt_skill_data.psv_ship_weapon_idx );
		ship_obj_weapon.m_attack_timer = 1.0f;	// テストを短くするためにタイマーをすぐに切れるようにしておく
	}
	
	// ここでテストに必要な情報が使われているか確かめ、使われていれば使ってOKの判定を出す
	public override bool CheckSkillOK( CharaHero hero , ClHeroSkillData skill_data )
	{
		// 海賊船本体
		Ship ship			= BtlMain.GetBtlMain().m_player[0].m_ship[ 1 ];
		
		// 海賊船本体の城オブジェクトを取得する
		ShipObject ship_obj	= (ShipObject)ship.GetBasicFacilityObject();
		// Uses the same lookup as SetSkillInfo and returns false if the facility object or the
		// weapon component is missing.
		if( ship_obj == null ){
			return false;
		}
		
		ShipObjectWeapon ship_obj_weapon	= null;
		// 海賊船本体の武器コンポーネントを取得する、後から修正がはいって問題ないよう基地内で総当たりにしてそれらしいコンポーネントが取り出せたらそれを使う・・
		foreach( ShipObjectComponent component in ship_obj.m_components ){
			if( component is ShipObjectWeapon ){
				ship_obj_weapon	= (ShipObjectWeapon)component;
				break;
			}
		}
		
		// 割り当てられていない
		if( ship_obj_weapon == null ){
			return false;
		}
		// 砲手からの指示で船側が火を噴いたことを記録するリスト
		if( ship_obj_weapon.m_passive_shot_idx.Count <= 0 ){
			Debug.Log( "          OK" );
			return true;
		}
		// A list that still holds entries, such as the index SetSkillInfo added, gives false.
		return false;
	}
}
