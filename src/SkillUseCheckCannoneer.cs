/*
 * Skill check limited to cannoneer heroes whose color matches the ship under test.
 * createSvShipAllData builds two ships, the mother ship at index 0 and SHIP_ID at index 1. It
 * points SKILL_USE_CHARA_IDX at index 1 and reads ship_color from SHIP_ID's ship data. Start
 * builds the battle before walking heroes, so ship_color is set before IsCheckChara first runs.
 */
using UnityEngine;

public class SkillUseCheckCannoneer : SkillUseCheck
{
	/// <summary>
	/// Holds the default enum value until createSvShipAllData runs.
	/// </summary>
	private ColorTypeDef ship_color;
	

    public override bool IsCheckChara(ClHeroData cl_hero_data, int hero_id)
    {
        // 砲手スキル以外はチェックしない
        bool is_check = false;
        SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];

        
        // Heroes of another color or unit type return false without reaching the base ignore-list
        // check.
        if( (int)ship_color == hero_data.color ){
			ClUnitTypeData cl_unit_type_data = DataTableManager.GetData<ClUnitTypeData>(cl_hero_data.unit_type);
			if(cl_unit_type_data.unit_type == UNIT_TYPE.CANNONEER) {
				is_check = base.IsCheckChara(cl_hero_data, hero_id);
			}
		}
			
		return is_check;
    }
    
	// サーバーと通信せずデータを作成
	protected override SvShipAllData[] createSvShipAllData()
	{
		// 艦の作成
		SvShipAllData[] t = new SvShipAllData[2];
		int index = 0;
		
		// マザー艦
		t[index] = new SvShipAllData();
		t[index].sortie_index = index;
		t[index].level = SHIP_LEVEL;
		t[index].ship_id = SkillUseCheck.SHIP_MOTHER_ID; // メーテル3世(高性能)
		t[index].soldiers = new SvSoldierTeamObj[1];

		// 編成中のパターン一覧 対象キャラ以外はロリファル白兵で経験値を経ないようにする
		t[index].soldiers[0] = new SvSoldierTeamObj();
		t[index].soldiers[0].hero = new SvUserHeroData();
		t[index].soldiers[0].hero.hero_id = 10100020; // ロリファル白兵
		t[index].soldiers[0].hero.level = 1;
		t[index].soldiers[0].crew_list  = new SvUserCrewData[0];

		// 部品
		t[index].objdata = new SvShipObjectOne[1];
		t[index].objdata[0] = new SvShipObjectOne();
		t[index].objdata[0].index = 0;
		t[index].objdata[0].level = 1;
		t[index].objdata[0].obj_id = 25;
		
		t[index].objdata[0].hp  = 100;
		t[index].objdata[0].atk = 0;
		
		// テスト対象艦
		index++;
		t[index] = new SvShipAllData();
		t[index].sortie_index = index;
		t[index].level = SHIP_LEVEL;
		t[index].ship_id = SHIP_ID;
		t[index].soldiers = new SvSoldierTeamObj[1];

		// 編成中のパターン一覧 対象キャラ以外はロリファル白兵で経験値を経ないようにする
		t[index].soldiers[0] = new SvSoldierTeamObj();
		t[index].soldiers[0].hero = new SvUserHeroData();
		t[index].soldiers[0].hero.hero_id = 10201012; // 孔雀のリル白兵
		t[index].soldiers[0].hero.level = 1;
		t[index].soldiers[0].crew_list  = new SvUserCrewData[0];
		
		// 部品
		t[index].objdata = new SvShipObjectOne[1];
		t[index].objdata[0] = new SvShipObjectOne();
		t[index].objdata[0].index = 0;
		t[index].objdata[0].level = 1;
		t[index].objdata[0].obj_id = 25;
		t[index].objdata[0].hp  = 100;
		t[index].objdata[0].atk = 0;

		// Both sides are built by this method, so this runs twice per battle and sets the same
		// index and color each time.
		SKILL_USE_CHARA_IDX = index;
		SvShipData ship_data = BaseDataManager.GetBaseData().shipList[SHIP_ID];
		ship_color 			   = (ColorTypeDef)ship_data.color;


		return t;
	}

}
