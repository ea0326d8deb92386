/*
 * Sets up a crew character in battle: it looks up its table data and its crew record by unit id,
 * loads its model through the base class using the record's unit type, and turns off the model's
 * tweeners before flight setup. While its assigned hero is alive it takes that hero's target;
 * otherwise it falls back to the base search. Static helpers choose the model name by player side
 * and collect asset paths for loading.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaCrew : CharaBase {

	//================================================
	// unit_id : Unit_Id
	// pl_idx  : プレイヤーの船の何番目のキャラか。
	//================================================
	public UITweener[]	m_tweeners;

	// 使用するクルーデータ
	public CharaHero	m_my_hero	 = null;
	public ClCrewData	m_cl_crew_data	= null;
	public SvCrewData	m_sv_crew_data	= null;
	public CharaCrew()
	{
	}

	public void Load( BtlPlayer my_player, BtlPlayer en_player, int unit_id, int pl_idx, int ship_idx, int idx )
	{
		m_cl_crew_data = DataTableManager.GetData<ClCrewData>(unit_id);
		m_sv_crew_data = GetSvCrewData( unit_id );
		// The record's unit_type_id fills both type arguments, so this step needs GetSvCrewData to
		// have found the unit.
		base.Load( my_player, en_player, unit_id, m_sv_crew_data.unit_type_id, m_sv_crew_data.unit_type_id, pl_idx, ship_idx, idx );
		// The model's tweeners are disabled so they do not start by themselves, and
		// ignoreTimeScale is cleared so they follow the game's time scale once enabled.
		m_tweeners = m_model_base.m_mdl.GetComponents<UITweener>();
		foreach( UITweener tweener in m_tweeners ){
			tweener.enabled			= false;
			tweener.ignoreTimeScale	= false;
		}
		SetLoadFly();
	}

	public SvCrewData GetSvCrewData( int unit_id )
	{
		// Test mode returns a new default record without reading the base data.
		if( TestDefine.TEST_MODE ){
			return new SvCrewData();
		}

		Dictionary<int,SvCrewData>	dic = BaseDataManager.GetBaseData().crewList;
		if( dic.ContainsKey( unit_id ) ){
			return dic[unit_id];
		}

		// An id absent from the crew list yields null.
		return null;
	}

	public void SetHero( CharaHero my_hero )
	{
		m_my_hero = my_hero;
	}

	//---------------------------------------------
	// 初期化
	//---------------------------------------------
	public override void Init()
	{
		base.Init();
	}

	//---------------------------------------------
	// セットアップ
	//---------------------------------------------
	public override void Setup( CharaBaseSetupData setup_data )
	{
		base.Setup( setup_data );
	}

	//---------------------------------------------
	// 実行
	//---------------------------------------------
	public override void Exec()
	{
		base.Exec();
	}


	public override void FindTarget()
	{
		// SetHero must have been called first, because m_my_hero is null until then.
		if( m_my_hero.IsLive() ){
			m_tgt_object = m_my_hero.m_tgt_object;
		}else{
			base.FindTarget();
		}
	}
	//----------------------------------------------------------
	// モデルのファイル名を取得
	//----------------------------------------------------------
	public override string GetMdlName( int pl_idx )
	{
		return GetMdlName( m_cl_crew_data, this.GetPlayerType(), pl_idx );
	}

	//----------------------------------------------------------
	// モデルのファイル名を取得
	//----------------------------------------------------------
	public static string GetMdlName( ClCrewData cl_crew_data, PLAYER_TYPE pl_type, int pl_idx )
	{
		// A negative index picks the df model whatever the side. For example, pl_idx -1 returns
		// df_mdl_id.
		if( pl_idx < 0 ){
			// 船
			return cl_crew_data.df_mdl_id;
		}

		// The player side gets the at model and the enemy side the df model; any other type falls
		// back to at.
		if( pl_type == PLAYER_TYPE.PLAYER ){
			 return cl_crew_data.at_mdl_id;
		}else if( pl_type == PLAYER_TYPE.ENEMY ){
			 return cl_crew_data.df_mdl_id;
		}
		// 未知ないみ
		return cl_crew_data.at_mdl_id;
	}

	//------------------------------------------
	// アセットパスを取得
	//------------------------------------------
	public static string GetMdlPath( ClCrewData cl_crew_data, int pl_idx )
	{
		PLAYER_TYPE	pl_type	= BtlFunc.GetPlayerType( pl_idx );
		string		mdl_name = GetMdlName( cl_crew_data, pl_type, pl_idx );
		string		path = BtlDef.CHARA_MDL_PATH + mdl_name + ".prefab";
		return path;
	}

	//------------------------------------------
	// アセットパスを取得
	//------------------------------------------
	public static List<string> GetAssetPathAll( ClCrewData cl_crew_data, ClUnitTypeData cl_unit_type_data, int pl_idx )
	{
		List<string>	path_list = new List<string>();
		path_list.Add( GetMdlPath( cl_crew_data, pl_idx ) );
		// The list holds the character model path first, then the flying object paths for the unit
		// type's attack_id.
		path_list.AddRange( FlyObject.GetFlyMdlPath( cl_unit_type_data.attack_id ) );
		return path_list;
	}

	//-------------------------------------------------
	// モーションのタイマーを加算
	//-------------------------------------------------
	public override float GetMotionTimer()
	{
		// Each call adds one frame time to the stored timer and returns the new total, so a second
		// call in the same frame advances it twice.
		return m_motion_timer += BtlFunc.GetFrameTime(false);
	}

}
