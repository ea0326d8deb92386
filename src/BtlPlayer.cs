/*
 * Holds one side of a battle: ships are loaded through a ShipManager, and a fixed pool of
 * character objects is built from every ship's team members and then driven each frame. Load must
 * run first because it sizes the soldier arrays, the global status tables and the work lists; Init
 * follows, and BattleStart releases the AI. Characters are created inactive, AddCharaJob activates
 * a pooled one and adds it to m_soldier_exist, and Exec prunes that list. Global status changes
 * live in parallel slot arrays holding an id, a remaining time and the per-soldier handles used to
 * end them. The target searches filter soldiers and ship objects by find type, target type, colour
 * and mast position.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// バトルプレイヤーデータ
/// </summary>
public class BtlPlayer
{
	/// <summary>
	/// アタッカーのHERO
	/// </summary>
	public CharaHero[] m_hero;
	/// <summary>
	/// アタッカーのCREW
	/// </summary>
	public CharaCrew[] m_crew;
	/// <summary>
	/// アタッカーのチャラ
	/// </summary>
	public CharaBase[] m_soldier;
	/// <summary>
	/// 船
	/// </summary>
	public Ship[] m_ship;
	/// <summary>
	/// プレーヤー番号
	/// </summary>
	public int m_index;
	/// <summary>
	/// 攻撃タイプ
	/// </summary>
	public AD_TYPE m_ad;
	/// <summary>
	/// 初期化データ
	/// </summary>
	public BtlStartPlayerData m_start_data;
	/// <summary>
	/// 兵士の数
	/// </summary>
	public int m_soldier_count;
	/// <summary>
	/// グローバルなステータス変化
	/// </summary>
	public int[] m_global_status_change;
	/// <summary>
	/// Remaining seconds per slot of m_global_status_change. ExecGlobalStatusChange counts it down
	/// by frame time and frees the slot once it drops below zero.
	/// </summary>
	public float[] m_global_status_change_timer;
	/// <summary>
	/// Indexed [slot][soldier]. Holds the value each soldier's SetStatusChange returned for that
	/// slot, which is handed back to EndStatusChange when the slot expires. Load sizes each inner
	/// array to m_soldier_count.
	/// </summary>
	public int[][] m_global_status_change_index;
	/// <summary>
	/// AIを止める
	/// </summary>
	public bool m_ai_stop;
	/// <summary>
	/// 母艦
	/// </summary>
	public int m_mother_ship_index;

	/// <summary>
	/// キャラプレハブ
	/// </summary>
	public GameObject m_prefab_chara;
	/// <summary>
	/// Soldiers activated by AddCharaJob. Exec removes the entries whose IsExist has turned false.
	/// </summary>
	public List<CharaBase> m_soldier_exist;

	/// <summary>
	/// Sized in Load to GetTotalBtlObjectCount, which counts soldiers plus every ship object of
	/// this player.
	/// </summary>
	public BtlObject[] m_psv_tgt_obj_list;

	/// <summary>
	/// Reused result buffer for GetCharaObjectAllInShip. Each call clears it and returns a ToArray
	/// copy, so callers get a fresh array each time.
	/// </summary>
	private List< CharaBase > m_work_chara_list;
	/// <summary>
	/// Shared by GetShipObjectAllInShip and GetShipObjectCore. Both clear it on entry.
	/// </summary>
	private List< ShipObject > m_work_shipobj_list;

	/// <summary>
	/// 船管理クラス
	/// </summary>
	public ShipManager	m_ship_manager;
	/// <summary>
	/// 突入ルート
	/// </summary>
	public BtlLineManager	m_line_manager;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="idx"></param>
	public BtlPlayer( int idx )
	{
		// Player index. CreateChara passes it to every character and uses it to look up the
		// opposing player.
		m_index = idx;
	}

	/// <summary>
	/// バトルプレイヤー読み込み
	/// </summary>
	/// <param name="start_data"></param>
	public void Load( BtlStartPlayerData start_data )
	{
		m_start_data = start_data;
		// m_start_data is set first because InitPos, called below, reads init_pos from it.
		m_mother_ship_index = start_data.active_ship_idx;
		m_ad = start_data.hero_ad_type;
		// Only the defending side receives the special treasure ship count; an attacker passes 0
		// to ShipManager.Load.
		int treasureShipCount = (m_ad == AD_TYPE.DEFENSE) ? BtlMain.GetBtlMain().GetSPTreasureShipCount() : 0;
		m_ship_manager = new ShipManager( m_index, start_data.ship_atk );
		m_ship_manager.Load( start_data.ship_data, treasureShipCount );
		// Every later ship loop in this class uses this array, which is taken from the manager
		// after it has loaded.
		m_ship = m_ship_manager.Ships;

		// The sortie lines start at InitPos and are built from the ships just loaded.
		m_line_manager = new BtlLineManager(InitPos());
		m_line_manager.CreateSortieLine(m_ship);

		// バトルキャラクタ
		string path = "Prefabs/CharaScript";
		// If the prefab fails to load, no characters are created, but the arrays below are still
		// sized, so all their entries stay null.
		m_prefab_chara = Resources.Load( path ) as GameObject;
		m_soldier_count = 0;
		foreach ( Ship ship in m_ship )
		{
			// The pool size counts every team member on every ship, so it is known before any
			// character exists.
			m_soldier_count += ship.GetTeamMemberTotal();
		}
		m_soldier		= new CharaBase[m_soldier_count];
		m_soldier_exist	= new List<CharaBase>( m_soldier_count );
		// m_hero and m_crew get the full pool size as well, so their unused tail entries stay
		// null. The hero loops further down skip those nulls.
		m_hero			= new CharaHero[m_soldier_count];
		m_crew			= new CharaCrew[m_soldier_count];
		if ( m_prefab_chara != null ) 
		{
			// h, c and t are the next write positions in m_hero, m_crew and m_soldier. t is also
			// the soldier index passed to CreateChara.
			int h, c, t;
			h = c = t = 0;
			// Soldier index of the most recently created hero. It carries across teams and ships,
			// and a crew member met before any hero triggers DEBUG_BREAK.
			int hero_idx = -1;
			foreach ( Ship ship in m_ship ) 
			{
				Team[] team = ship.GetTeam();
				if ( team == null ) 
				{
					continue;
				}

				for ( int b = 0; b < team.Length; b++ ) 
				{
					foreach ( BtlUnitOneData unit in team[b].Member ) 
					{
						bool is_hero = false;
						// A member counts as the hero only when it is the same reference as the
						// team's Hero.
						if ( unit == team[b].Hero ) 
						{
							is_hero = true;
						}
						// With TEST_CREW_ON false, only heroes get characters. Crew are skipped
						// without advancing t.
						if ( BtlDef.TEST_CREW_ON == false ) 
						{
							if ( is_hero == false ) 
							{
								continue;
							}
						}
						// The team index b is passed as team_hero_idx. A user hero id is passed
						// only for heroes; crew get 0.
						m_soldier[t] = CreateChara( m_prefab_chara, unit.id, ship.m_index, t, b, is_hero, is_hero ? team[b].UserHeroId : 0, unit.user_hero_data );
						if ( is_hero ) 
						{
							m_hero[h] = m_soldier[t] as CharaHero;
							h++;

							// Crew link to the hero created before them. For example, with members
							// [hero, crewA, crewB] at t = 0, 1 and 2, hero_idx becomes 0 and both
							// crew members call SetHero with soldier 0.
							hero_idx = t;
						}
						else 
						{
							m_crew[c] = m_soldier[t] as CharaCrew;
							c++;
							if ( hero_idx != -1 ) 
							{
								CharaCrew crew = m_soldier[t] as CharaCrew;
								CharaHero hero = m_soldier[hero_idx] as CharaHero;
								if ( crew != null && hero != null ) 
								{
									crew.SetHero( hero );
								}
							}
							else 
							{
								BtlFunc.DEBUG_BREAK();
							}
						}

						t++;
					}
				}
			}
		}

		// One slot per STATUS_COUNT_MAX. A stored id of 0 marks the slot as free.
		m_global_status_change = new int[BtlDef.STATUS_COUNT_MAX];
		m_global_status_change_timer = new float[BtlDef.STATUS_COUNT_MAX];
		m_global_status_change_index = new int[BtlDef.STATUS_COUNT_MAX][];

		for ( int i = 0; i < BtlDef.STATUS_COUNT_MAX; i++ ) 
		{
			m_global_status_change[i] = 0;
			m_global_status_change_timer[i] = 0.0f;
			m_global_status_change_index[i] = new int[m_soldier_count];
		}

		// 索敵用キャッシュ
		int total_btl_obj_count = GetTotalBtlObjectCount();
		m_psv_tgt_obj_list = new BtlObject[total_btl_obj_count];

		// Capacity is the largest single ship's object count. GetShipObjectCore adds the objects
		// of all ships, so the list may grow past this.
		int max = 0;
		foreach( Ship ship in m_ship )
		{
			int cnt = ship.GetShipObjectCount();
			if( cnt > max )
			{
				max = cnt;
			}
		}
		m_work_shipobj_list = new List<ShipObject>( max );
		m_work_chara_list = new List<CharaBase>( m_soldier_count );
	}

	/// <summary>
	/// Uses m_soldier.Length, which includes null entries, plus each ship's object count.
	/// </summary>
	public int GetTotalBtlObjectCount()
	{
		int count = 0;
		count += m_soldier.Length;
		for ( int i = 0; i < m_ship.Length; i++ )
		{
			count += m_ship[i].GetShipObjectCount();
		}
		return count;
	}

	/// <summary>
	/// バトルキャラクタ作成
	/// </summary>
	/// <param name="prefab_chara"></param>
	/// <param name="id"></param>
	/// <param name="ship_idx"></param>
	/// <param name="sol_idx"></param>
	/// <param name="team_hero_idx"></param>
	/// <param name="is_hero"></param>
	/// <returns></returns>
	public CharaBase CreateChara( GameObject prefab_chara, int id, int ship_idx, int sol_idx, int team_hero_idx, bool is_hero, System.Int64 user_hero_id, SvUserHeroData sv_user_hero_data ) 
	{
		CharaBase chara = null;
		// The character's GameObject is instantiated from the prefab and placed under the battle
		// world.
		GameObject chara_obj = SceneManager.Instantiate( prefab_chara ) as GameObject;

		chara_obj.transform.parent = BtlMain.GetBtlMain().m_btl_world.transform;

		BtlPlayer btl_player = this;
		// The opposing player is resolved now through BtlMain, so BtlMain must already know both
		// players when Load runs.
		BtlPlayer btl_tg_player = BtlMain.GetBtlMain().GetOppositeBtlPlayer( m_index );

		// Heroes get a CharaHero component loaded with user hero data; everyone else gets
		// CharaCrew.
		if ( is_hero ) 
		{
			CharaHero charaHero = chara_obj.AddComponent<CharaHero>();
			charaHero.Load( btl_player, btl_tg_player, id, m_index, ship_idx, sol_idx, team_hero_idx, user_hero_id, sv_user_hero_data );
			chara = charaHero;
		}
		else 
		{
			CharaCrew charaCrew = chara_obj.AddComponent<CharaCrew>();
			charaCrew.Load( btl_player, btl_tg_player, id, m_index, ship_idx, sol_idx );
			chara = charaCrew;
		}

		// Pool entries start inactive; AddCharaJob activates them when they enter the battle.
		chara.gameObject.SetActive( false );

		return chara;
	}

	/// <summary>
	/// The ship manager is initialised before the soldiers. AI stays stopped until BattleStart
	/// clears m_ai_stop.
	/// </summary>
	public void Init()
	{
		m_ship_manager.Init();

		// CREW
		for ( int i = 0 ; i < m_soldier_count; i++ ) 
		{
			m_soldier[i].Init();
		}

		m_ai_stop = true;
		SetChara();
	}

	/// <summary>
	/// Each ship gets ResetData and then SetupParam, and every soldier is re-initialised. m_ai_stop
	/// is left as it was.
	/// </summary>
	public void Reset()
	{
		for ( int i = 0 ; i < m_ship.Length; i++ ) 
		{
			m_ship[i].ResetData();
			m_ship[i].SetupParam();
		}

		// CREW
		for ( int i = 0 ; i < m_soldier_count; i++ ) 
		{
			m_soldier[i].Init();
		}

		SetChara();
	}

	public void BattleStart()
	{
		m_ai_stop = false;
		m_ship_manager.SetAiStart();
	}

	public void SetChara() 
	{
		m_ship_manager.SetChara();
	}
	
	/// <summary>
	/// 実行
	/// </summary>
	public void Exec()
	{
		// Per-frame order: ships, then the path-finding frame cache, then each soldier's Exec,
		// then pruning of m_soldier_exist, then the global status timers.
		BtlFunc.PROFILE_START( "SHIP", BtlFunc.PROFILE_LV_CATEGORY);
		m_ship_manager.Exec();
		BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CATEGORY);

		// CREW
		BtlFunc.PROFILE_START( "CHARA", BtlFunc.PROFILE_LV_CATEGORY);

		// サーチ時間短縮のためにフレーム毎にキャッシュキャラの位置トラック。
		CharaPathFinding.FrameStart();

		for (int i = 0 ; i < m_soldier_count; i++) 
		{
			m_soldier[i].Exec();
		}
		
		BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CATEGORY);

		BtlFunc.PROFILE_START( "CHARA REMOVE", BtlFunc.PROFILE_LV_CATEGORY);
		// The loop walks backward so that RemoveAt does not shift entries that have not been
		// visited yet.
		for ( int i = m_soldier_exist.Count - 1; 0 <= i; i-- ) 
		{
			if ( m_soldier_exist[i].IsExist() == false ) 
			{
				m_soldier_exist.RemoveAt( i );
			}
		}
		BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CATEGORY);

		ExecGlobalStatusChange();
	}

	/// <summary>
	/// Runs LateExec on every soldier in the pool.
	/// </summary>
	public void LateExec()
	{
		BtlFunc.PROFILE_START( "CHARA LATE", BtlFunc.PROFILE_LV_CATEGORY);
		// CREW
		for (int i = 0 ; i < m_soldier_count; i++) 
		{
			m_soldier[i].LateExec();
		}

		BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CATEGORY);
	}

	/// <summary>
	/// Only the ship manager takes part in the fixed step.
	/// </summary>
	public void FixedExec()
	{
		BtlFunc.PROFILE_START( "CHARA LATE", BtlFunc.PROFILE_LV_CATEGORY );
		m_ship_manager.FixedExec();
		BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CATEGORY);
	}

	// 時限グローバルステータス変化
	private void ExecGlobalStatusChange() 
	{
		// Each occupied slot with a nonzero table time is counted down. A table time of 0 means
		// the slot never expires here.
		for( int i = 0; i < m_global_status_change.Length; ++i ) 
		{
			if ( m_global_status_change[i] == 0 ) continue;
			StatusChangeData status_change_data;
			status_change_data = DataTableManager.GetData<StatusChangeData>( m_global_status_change[i] );
			if ( status_change_data.time == 0 ) continue;
			// For example, with time 3.0 and 0.5 s frames, the timer reads 0.0 after six frames
			// and -0.5 after seven. The slot clears on the seventh, because the test is strictly
			// below zero.
			m_global_status_change_timer[i] -= BtlFunc.GetFrameTime( false );
			if ( m_global_status_change_timer[i] < 0.0f ) 
			{
				m_global_status_change_timer[i] = 0.0f;
				m_global_status_change[i] = 0;
				// soldier advances for dead characters too, so it stays aligned with positions in
				// m_soldier and the inner handle array.
				int soldier = 0;
				foreach( CharaBase chara in m_soldier ) 
				{
					if ( chara.IsLive() )
					{
						chara.EndStatusChange( m_global_status_change_index[i][soldier] );
					}
					++soldier;
				}
			}
		}
	}

	/// <summary>
	/// 全キャラクターに強化状態をセットします。
	/// </summary>
	public void SetGlobalStatusChange( int st_id, BtlObject atk_obj ) 
	{
		// Takes the first free slot. When all slots are taken the call does nothing, and the same
		// id can fill several slots.
		for( int i = 0; i < m_global_status_change.Length; i++ ) 
		{
			if ( m_global_status_change[i] == 0 ) 
			{
				StatusChangeData status_change_data;
				int soldier = 0;
				status_change_data = DataTableManager.GetData<StatusChangeData>( st_id );
				m_global_status_change[i] = st_id;
				// The timer starts at the table time, so a time of 0 never expires.
				m_global_status_change_timer[i] = status_change_data.time;
				// Only the ALL_UNIT target type is applied to the current soldiers. Every active
				// slot is still applied by AddGlobalStatusChange to soldiers that appear later.
				if ( status_change_data.st_tgt_type == STATUS_CHANGE_TARGET_TYPE.ALL_UNIT ) 
				{
					foreach( CharaBase chara in m_soldier ) {
						if ( chara.IsLive() ) 
						{
							// Living soldiers record the handle SetStatusChange returned; dead
							// ones are skipped.
							m_global_status_change_index[i][soldier] = chara.SetStatusChange( st_id, atk_obj );
						}
						++soldier;
					}
				}

				break;
			}
		}
	}

	/// <summary>
	/// 現在の全キャラクター状態変化をそのままキャラクターに適用します。
	/// </summary>
	private void AddGlobalStatusChange( int soldier ) 
	{
		// Applies every active slot, with no attacker, to one soldier that has just been
		// activated. The handles are recorded so the expiry path can end them.
		for( int i = 0; i < m_global_status_change.Length; ++i ) 
		{
			if ( m_global_status_change[i] == 0 ) continue;
			m_global_status_change_index[i][soldier] = m_soldier[soldier].SetStatusChange( m_global_status_change[i], null );
		}
	}

	/// <summary>
	/// 全キャラクターの状態変化を加味した状態変化値を取得します
	/// </summary>
	/// <param name="status_change">状態変化</param>
	/// <returns></returns>
	public float GetGlobalStatusChangeVal( int status_change ) 
	{
		// Multiplies the table val of every slot whose id equals status_change. For example, two
		// slots with val 1.2 give 1.44, and no match gives 1.0.
		float ret = 1.0f;

		for(int i = 0; i < m_global_status_change.Length; i++ )
		{
			if ( m_global_status_change[i] == status_change ) 
			{
				StatusChangeData status_change_data;
				status_change_data = DataTableManager.GetData<StatusChangeData>( m_global_status_change[i] );
				ret *= status_change_data.val;
			}
		}

		return ret;
	}

	/// <summary>
	/// キャラが出現時にy軸回転しているか計算する
	/// </summary>
	/// <param name="ship"></param>
	/// <returns></returns>
	public float CalcCharaStartRot( Ship ship ) 
	{
		// The start rotation is simply the ship's forward value.
		float rot_y = ship.GetForward();
		return rot_y;
	}

	/// <summary>
	/// キャラ追加
	/// </summary>
	/// <param name="unit_data"></param>
	/// <param name="ship_pl_idx"></param>
	/// <param name="ship_idx"></param>
	/// <param name="mast_idx"></param>
	/// <param name="mast_yard_idx"></param>
	/// <param name="node_idx"></param>
	/// <param name="pos"></param>
	/// <param name="point"></param>
	/// <param name="add_pos_y"></param>
	/// <param name="team"></param>
	/// <param name="team_idx"></param>
	/// <param name="remain_hp_rate"></param>
	/// <param name="is_item_drop"></param>
	/// <returns></returns>
	public CharaBase AddCharaJob( BtlUnitOneData unit_data, int ship_pl_idx, int ship_idx, int mast_idx, int mast_yard_idx, int node_idx, Vector3 pos, MovePoint point = null, float add_pos_y = 5.0f, Team team = null, int team_idx = -1, float remain_hp_rate = 1.0f, bool is_item_drop = false ) 
	{
		// Looks for the first pooled soldier that is not in play and has the same unit id. If
		// there is none, the method returns null and changes nothing.
		int soldier = -1;
		for( int i = 0; i < m_soldier_count; i++ ) 
		{
			if ( !m_soldier[i].IsExist() && m_soldier[i].m_unit_id == unit_data.id )
			{
				soldier = i;
				break;
			}
		}

		if ( soldier != -1 ) 
		{
			// セットアップ情報
			CharaBaseSetupData setup_data = new CharaBaseSetupData();
			setup_data.ship_pl_idx = ship_pl_idx;
			setup_data.ship_idx = ship_idx;
			setup_data.pos = pos;
			// The spawn position is raised by add_pos_y, 5 by default, while def_pos keeps the
			// unraised position.
			setup_data.pos.y += add_pos_y;
			// A ship_idx of -1 means the character is not on a ship: it is parented to the battle
			// world with rotation 0.
			setup_data.parent = ( ship_idx == -1 ) ? BtlMain.GetBtlMain().m_btl_world.transform : m_ship[ship_idx].GetMdlNode();
			setup_data.def_pos = pos;
			setup_data.mast_idx = mast_idx;
			setup_data.mast_yard_idx = mast_yard_idx;
			setup_data.node_idx = node_idx;
			setup_data.team = team;
			setup_data.team_idx = team_idx;
			setup_data.remain_hp_rate = remain_hp_rate;
			setup_data.unit_data = unit_data;
			setup_data.rot_y = ( ship_idx == -1 ) ? 0.0f : CalcCharaStartRot( m_ship[ship_idx] );
			setup_data.item_drop = is_item_drop;

			// セットアップ
			m_soldier[soldier].gameObject.SetActive(true);
			m_soldier[soldier].Setup( setup_data );
			m_soldier[soldier].m_move_controller.m_reserve_point.Init();
			if ( point != null ) 
			{
				m_soldier[soldier].m_move_controller.m_reserve_point.Copy( point );
			}
			// Active global changes are applied after Setup, and the soldier then joins
			// m_soldier_exist.
			AddGlobalStatusChange( soldier );
			m_soldier_exist.Add( m_soldier[soldier] );
			return m_soldier[soldier];
		}
		else 
		{
			return null;
		}
	}
	
	/// <summary>
	/// 自分が乗っている船内すべてのCharaオブジェクトを取得
	/// </summary>
	/// <param name="my_obj"></param>
	/// <param name="tgt_type"></param>
	/// <param name="atk_move_type"></param>
	/// <param name="atk_type"></param>
	/// <param name="find_type"></param>
	/// <param name="find_color_type"></param>
	/// <param name="assign_pl_idx"></param>
	/// <param name="assign_ship_idx"></param>
	/// <param name="board_ship_pl_idx"></param>
	/// <param name="board_ship_idx"></param>
	/// <returns>オブジェクトリスト</returns>
	public CharaBase[] GetCharaObjectAllInShip( BtlObject my_obj, BTL_TGT_TYPE tgt_type, BTL_MOVE_TYPE atk_move_type, ATK_TYPE atk_type, OBJ_FIND_TYPE find_type, ColorTypeDef find_color_type, int assign_pl_idx, int assign_ship_idx, int board_ship_pl_idx, int board_ship_idx ) 
	{
		// Returns the soldiers on board_ship_idx that pass the target checks. Only the ship index
		// is compared here; the ship's player index goes to CheckFindType.
		m_work_chara_list.Clear();
		foreach ( CharaBase chara in m_soldier ) 
		{
			if ( !BtlTargetSearch.CheckTargetBtlObject( chara ) ) 
			{
				continue;
			}
			
			if ( chara.m_ship_idx != board_ship_idx ) 
			{
				continue;
			}
			
			bool flag = BtlTargetSearch.CheckFindType( find_type, chara.m_ship_pl_idx, chara.m_ship_idx, assign_pl_idx, assign_ship_idx, board_ship_pl_idx, board_ship_idx );
			flag &= chara.CheckTgtType( my_obj, tgt_type, atk_move_type, atk_type );
			flag &= BtlTargetSearch.CheckColorType( find_color_type, chara );
			if ( !flag ) 
			{
				continue;
			}
			
			m_work_chara_list.Add( chara );
		}
		return m_work_chara_list.ToArray();
	}

	/// <summary>
	/// 最大HP算出
	/// </summary>
	/// <returns></returns>
	public int CalcMaxHP()
	{
		// Ship manager maximum plus each non-null soldier's maximum HP, truncated to int.
		int hp = m_ship_manager.CalcMaxHP();

		if ( m_soldier != null )
		{
			foreach( CharaBase obj in m_soldier )
			{
				if( obj == null )
				{
					continue;
				}
				hp += ( int )obj.GetMaxHP();
			}
		}

		return hp;
	}

	/// <summary>
	/// HP算出
	/// </summary>
	/// <returns></returns>
	public int CalcHP()
	{
		// 破壊されていない船のHP
		int hp = m_ship_manager.CalcHP(false);

		if ( m_soldier != null )
		{
			foreach( CharaBase obj in m_soldier )
			{
				if( obj == null )
				{
					continue;
				}
				hp += ( int )obj.GetHP();
			}
		}

		return hp;
	}

	/// <summary>
	/// リソース量を計算する
	/// </summary>
	/// <returns></returns>
	public int[] CalcMaxReource()
	{
	    // One entry per RESOURCE_TYPE value, indexed by casting the enum.
	    int resourceType = System.Enum.GetValues(typeof(RESOURCE_TYPE)).Length;
	    int[] plunder = new int[resourceType];    // 奪われた量
        int[] res  = new int[resourceType];       // 残量

		for ( int shipIndex = 0; shipIndex < m_ship.Length; ++shipIndex )
		{
            // 開始時の量を各開始時に加算。ＳＰ宝箱がぶんどられたときに友軍が回復してしまうため。　
    		res[(int)RESOURCE_TYPE.GOLD] = m_ship[shipIndex].m_ship_all_data.plunder_gold;
    		res[(int)RESOURCE_TYPE.FOOD] = m_ship[shipIndex].m_ship_all_data.plunder_food;
            res[(int)RESOURCE_TYPE.CP] = 0;

            var resourceList = m_ship[shipIndex].GetShipObject()
                                                            .Select( (obj) => obj.gameObject.GetComponent<ShipObjectResource>() )
                                                            .Where( (obj) => obj != null );

            foreach (var resource in resourceList)
		    {
                RESOURCE_TYPE type = resource.GetResourceType();
                resource.SetBeginingAmount(res[(int)type]);
                plunder[(int)type] += res[(int)type];
	        }
	    }
        return plunder;
	}

	/// <summary>
	/// 最も近い船のインデックスを取得する
	/// </summary>
	/// <param name="pos"></param>
	/// <returns></returns>
	public int GetNearestShipIndex( Vector3 pos )
	{
		// Compares squared distances on the XZ plane across living, non-null ships. max_dis holds
		// the smallest distance found so far, and -1 means no ship qualified.
		float max_dis = float.MaxValue;
		int ret = -1;
		for ( int i = 0; i < m_ship.Length; i++ ) 
		{
			if ( m_ship[i] != null && m_ship[i].IsLive() ) 
			{
				Vector3 ship_pos = m_ship[i].GetShipPosition();
				float dis_x = ship_pos.x - pos.x;
				float dis_z = ship_pos.z - pos.z;
				float dis = ( dis_x * dis_x ) + ( dis_z * dis_z );
				if ( dis < max_dis ) 
				{
					ret = i;
					max_dis = dis;
				}
			}
		}

		return ret;
	}

	/// <summary>
	/// 初期位置を取得する
	/// </summary>
	/// <returns></returns>
	public Vector3 InitPos()
	{
		// Valid only after Load has set m_start_data.
		return m_start_data.init_pos;
	}

	/// <summary>
	/// 初期角度を取得する
	/// </summary>
	/// <returns></returns>
	public float InitDir()
	{
		return m_start_data.init_dir;
	}

	/// <summary>
	/// バトル開始モード
	/// </summary>
	public void BattleStartMode()
	{
		// Only the first call, made while the timer has not started, starts the timer, hides the
		// attack range circles and tells the time keeper.
		BtlMain btl_main = BtlMain.GetBtlMain();
		if( btl_main.IsTimerStarted() == false ){
			btl_main.StartTimer ();
			AttackRangePool.HideAttackRangeCircleAll();
			BtlUI.Instance.timeKeeper.SetBattleStart ();
		}
	}

	public void AllAttack()
	{
		m_ship_manager.AllAttack();
	}

	public Ship GetFarthestShip( Vector3 my_pos )
	{
		return m_ship_manager.GetFarthestShip( my_pos );
	}

	public Ship GetNearestShip( Vector3 my_pos )
	{
		return m_ship_manager.GetNearestShip( my_pos );
	}

	public void SetHeroParam()
	{
		// Heroes fold crew parameters into their own. Null tail entries of m_hero are skipped.
		for ( int i = 0; i < m_hero.Length; ++i )
		{
			if ( m_hero[i] != null )
			{
				m_hero[i].SetHeroParamAddCrewParam();
			}
		}
	}

	/// <summary>
	/// パッシブスキルセットアップ
	/// </summary>
	public void SetPassiveSkill()
	{
		// キャラクター
		for ( int i = 0; i < m_hero.Length; ++i )
		{
			if ( m_hero[i] != null )
			{
				m_hero[i].m_skill_controller.SetPassiveSkillAll();
			}
		}
		
		m_ship_manager.SetPassiveEffect();
	}

	public void ApplyPassiveEffect_HP()
	{
		// キャラクター
		for ( int i = 0; i < m_hero.Length; ++i )
		{
			if ( m_hero[i] != null )
			{
				m_hero[i].ApplyPassiveEffect_HP();
			}
		}

		m_ship_manager.ApplyPassiveEffect_HP();
	}

	public void ApplyExpeditionData()
	{
		m_ship_manager.ApplyExpeditionData();
	}

	/// <summary>
	/// 母艦が撃沈した場合のステータス設定
	/// </summary>
	public void SetMyShipDeadCondition()
	{
		// Passes the sunk-mother-ship condition to each non-null hero.
		for ( int i = 0; i < m_hero.Length; ++i )
		{
			if ( m_hero[i] != null )
			{
				m_hero[i].SetMyShipDeadCondition();
			}
		}
	}

	/// <summary>
	/// 船に所属しているキャラをファイトモードにセットする
	/// </summary>
	/// <param name="ship_idx"></param>
	public void SetFightShip( int ship_idx )
	{
		// Only living heroes currently on ship_idx are switched to fight.
		for ( int i = 0; i < m_hero.Length; ++i )
		{
			if ( m_hero[i] != null &&
				 m_hero[i].IsLive() &&
				 m_hero[i].m_ship_idx == ship_idx )
			{
				m_hero[i].SetFight();
			}
		}
	}

	public void SetAutoMode( bool flag )
	{
		for ( int i = 0; i < m_hero.Length; ++i )
		{
			// Only living heroes get the new auto mode.
			if ( m_hero[i] != null && m_hero[i].IsLive())
			{
				m_hero[i].SetAutoMode( flag );
			}
		}
	}

	public ShipObject[] GetShipObjectAllInShip( BtlObject my_obj, BTL_TGT_TYPE tgt_type, BTL_MOVE_TYPE atk_move_type, ATK_TYPE atk_type, OBJ_FIND_TYPE find_type, ColorTypeDef find_color_type, int assign_pl_idx, int assign_ship_idx, int board_ship_pl_idx, int board_ship_idx ) 
	{
		// Scans only the objects of board_ship_idx, which must be a valid index into m_ship. The
		// filters are the same as in GetCharaObjectAllInShip.
		m_work_shipobj_list.Clear();
		foreach ( ShipObject ship_obj in m_ship[board_ship_idx].GetShipObject() ) 
		{
			if ( !BtlTargetSearch.CheckTargetBtlObject( ship_obj ) ) 
			{
				continue;
			}
			
			if ( ship_obj.m_ship_idx != board_ship_idx ) 
			{
				continue;
			}
			
			bool flag = BtlTargetSearch.CheckFindType( find_type, ship_obj.m_ship_pl_idx, ship_obj.m_ship_idx, assign_pl_idx, assign_ship_idx, board_ship_pl_idx, board_ship_idx );
			flag &= ship_obj.CheckTgtType( my_obj, tgt_type, atk_move_type, atk_type );
			flag &= BtlTargetSearch.CheckColorType( find_color_type, ship_obj );
			if ( !flag ) 
			{
				continue;
			}

			m_work_shipobj_list.Add(ship_obj);
		}

		return m_work_shipobj_list.ToArray();
	}

	public ShipObject GetShipObjectCore( BtlObject my_obj, Vector3 pos, TargetGetData tgt_get_data ) 
	{
		m_work_shipobj_list.Clear();
		// Gathers the objects of every ship and leaves the choice to
		// BtlTargetSearch.GetObjectCore. Its result is cast to ShipObject.
		for ( int i = 0; i < m_ship.Length; ++i ) 
		{
			m_work_shipobj_list.AddRange( m_ship[i].GetShipObject() );
		}
		BtlObject[] objs = m_work_shipobj_list.ToArray();

		return ( ShipObject )BtlTargetSearch.GetObjectCore( objs, my_obj, pos, tgt_get_data );
	}

	public CharaBase GetCharaObjectCore( BtlObject my_obj, Vector3 pos, TargetGetData tgt_get_data ) 
	{
		// Array covariance lets m_soldier be used directly as a BtlObject[] without copying it.
		BtlObject[] objs = m_soldier;

		return ( CharaBase )BtlTargetSearch.GetObjectCore( objs, my_obj, pos, tgt_get_data );
	}

	/// <summary>
	/// 最も近いオブジェクトを取得
	/// </summary>
	/// <param name="my_obj"></param>
	/// <param name="tgt_get_data"></param>
	/// <param name="pos"></param>
	/// <param name="min_dis"></param>
	/// <returns></returns>
	public BtlObject GetNearestBtlObjectMast( BtlObject my_obj, Vector3 pos, TargetGetData tgt_get_data, int mast_idx, int yard_idx ) 
	{
		// These range, angle and rotation values go into IsInsideOfRange in both searches below.
		tgt_get_data.search_range_out = -1.0f;
		tgt_get_data.search_range_in = -1.0f;
		tgt_get_data.deg = -1.0f;
		tgt_get_data.my_rot_y = 0.0f;

		BtlObject ship_obj = GetNearestShipObjectMast( my_obj, pos, tgt_get_data, mast_idx, yard_idx );
		BtlObject chara_obj = GetNearestCharaObjectMast( my_obj, pos, tgt_get_data, mast_idx, yard_idx );
		
		// 単体が見つからない場合は、相手ターゲットの範囲内で最も近いものを取得する
		if ( ship_obj == null && chara_obj == null ) 
		{
			tgt_get_data.tgt_type = BTL_TGT_TYPE.ANY;
			
			ship_obj = GetNearestShipObjectMast( my_obj, pos, tgt_get_data, mast_idx, yard_idx );
			chara_obj = GetNearestCharaObjectMast( my_obj, pos, tgt_get_data, mast_idx, yard_idx );
		}
		
		if ( ship_obj == null ) 
		{
			return chara_obj;
		}
		else if ( chara_obj == null ) 
		{
			return ship_obj;
		}
		
		// When both are found, the one nearer by DistanceSquareAddY wins, and a tie goes to the
		// character.
		float ship_dist = BtlTargetSearch.DistanceSquareAddY( pos, ship_obj.transform.position );
		float chara_dist = BtlTargetSearch.DistanceSquareAddY( pos, chara_obj.transform.position );
		
		return ( ship_dist < chara_dist ) ? ship_obj : chara_obj;
	}
	
	/// <summary>
	/// 最も近いオブジェクトを取得
	/// </summary>
	/// <param name="my_obj"></param>
	/// <param name="pos"></param>
	/// <param name="tgt_get_data"></param>
	/// <param name="min_dis"></param>
	/// <returns></returns>
	public ShipObject GetNearestShipObjectMast( BtlObject my_obj, Vector3 pos, TargetGetData tgt_get_data, int mast_idx, int yard_idx ) 
	{
		float min_dis = float.MaxValue;
		ShipObject nearest = null;
		// The searcher's boarded ship feeds the mast check and find type, while its own player and
		// ship are the assigned values.
		int board_ship_pl_idx = my_obj.m_ship_pl_idx;
		int board_ship_idx = my_obj.m_ship_idx;
		int assign_pl_idx = my_obj.m_pl_idx;
		int assign_ship_idx = my_obj.m_my_ship_idx;

		for ( int sidx = 0; sidx < m_ship.Length; ++sidx )
		{
			foreach ( ShipObject ship_obj in m_ship[sidx].GetShipObject() ) 
			{
				if ( !BtlTargetSearch.CheckTargetBtlObject( ship_obj ) ) 
				{
					continue;
				}
			
				// Attacks other than LONG may only pick objects on the same mast and yard of the
				// searcher's boarded ship.
				if ( tgt_get_data.atk_type != ATK_TYPE.LONG ){
					if ( !CheckMastObject( ship_obj, board_ship_pl_idx, board_ship_idx, mast_idx, yard_idx ) ) {
						continue;
					}
				}
				
				bool flag = BtlTargetSearch.CheckFindType( tgt_get_data.find_type, ship_obj.m_ship_pl_idx, ship_obj.m_ship_idx, assign_pl_idx, assign_ship_idx, board_ship_pl_idx, board_ship_idx );
				flag &= ship_obj.CheckTgtType( my_obj, tgt_get_data.tgt_type, tgt_get_data.atk_move_type, tgt_get_data.atk_type );
				flag &= BtlTargetSearch.CheckColorType( tgt_get_data.find_color_type, ship_obj );
				if ( !flag ) 
				{
					continue;
				}
				
				if ( BtlFunc.IsInsideOfRange( ship_obj.GetPosition(), pos, tgt_get_data.search_range_out, tgt_get_data.search_range_in, tgt_get_data.search_h_max, tgt_get_data.search_h_min, tgt_get_data.deg, tgt_get_data.my_rot_y ) ) 
				{
					float distance = BtlTargetSearch.DistanceSquareAddY( pos, ship_obj.transform.position );
					if ( distance < min_dis ) 
					{
						min_dis = distance;
						nearest = ship_obj;
					}
				}
			}
		}
		
		return nearest;
	}
	
	/// <summary>
	/// 最も近いオブジェクトを取得
	/// </summary>
	/// <param name="my_obj"></param>
	/// <param name="pos"></param>
	/// <param name="tgt_get_data"></param>
	/// <param name="min_dis"></param>
	/// <returns></returns>
	public CharaBase GetNearestCharaObjectMast( BtlObject my_obj, Vector3 pos, TargetGetData tgt_get_data, int mast_idx, int yard_idx ) 
	{
		// Works like GetNearestShipObjectMast, but runs over this player's soldier pool.
		float min_dis = float.MaxValue;
		CharaBase nearest = null;
		int board_ship_pl_idx = my_obj.m_ship_pl_idx;
		int board_ship_idx = my_obj.m_ship_idx;
		int assign_pl_idx = my_obj.m_pl_idx;
		int assign_ship_idx = my_obj.m_my_ship_idx;
		
		foreach ( CharaBase chara in m_soldier ) 
		{
			if ( !BtlTargetSearch.CheckTargetBtlObject( chara ) ) 
			{
				continue;
			}
			
			if ( tgt_get_data.atk_type != ATK_TYPE.LONG ){
				if ( !CheckMastObject( chara, board_ship_pl_idx, board_ship_idx, mast_idx, yard_idx ) ) {
					continue;
				}
			}
			
			bool flag = BtlTargetSearch.CheckFindType( tgt_get_data.find_type, chara.m_ship_pl_idx, chara.m_ship_idx, assign_pl_idx, assign_ship_idx, board_ship_pl_idx, board_ship_idx );
			flag &= chara.CheckTgtType( my_obj, tgt_get_data.tgt_type, tgt_get_data.atk_move_type, tgt_get_data.atk_type );
			flag &= BtlTargetSearch.CheckColorType( tgt_get_data.find_color_type, chara );
			if ( !flag ) 
			{
				continue;
			}
			
			if ( BtlFunc.IsInsideOfRange( chara.GetPosition(), pos, tgt_get_data.search_range_out, tgt_get_data.search_range_in, tgt_get_data.search_h_max, tgt_get_data.search_h_min, tgt_get_data.deg, tgt_get_data.my_rot_y ) ) 
			{
				float distance = BtlTargetSearch.DistanceSquareAddY( pos, chara.transform.position );
				if ( distance < min_dis ) 
				{
					min_dis = distance;
					nearest = chara;
				}
			}
		}
		
		return nearest;
	}

	/// <summary>
	/// ターゲットしていいJOB>
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="ad_type"></param>
	/// <param name="atk_move_type"></param>
	/// <param name="atk_type"></param>
	/// <returns></returns>
	public static bool CheckMastTarget( BtlObject obj, int board_pl_idx, BTL_MOVE_TYPE atk_move_type, ATK_TYPE atk_type ) {
		// Returns true only for objects on a mast, when the boarded player is on defense and the
		// attack is not LONG, or the boarded player is not on defense and the mover cannot FLY.
		if ( obj.m_obj_mast_data.mast_state != MAST_STATE.NONE ) {
			AD_TYPE ad = BtlMain.GetBtlMain().GetPlayerAD( board_pl_idx );
			if ( ad == AD_TYPE.DEFENSE ) {
				if ( atk_type == ATK_TYPE.LONG ) {
				}
				else {
					return true;
				}
			}
			else if ( atk_move_type != BTL_MOVE_TYPE.FLY ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 索敵対象かどうか
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="board_ship_pl_idx"></param>
	/// <param name="board_ship_idx"></param>
	/// <param name="mast_idx"></param>
	/// <param name="yard_idx"></param>
	/// <returns></returns>
	public bool CheckMastObject( BtlObject obj, int board_ship_pl_idx, int board_ship_idx, int mast_idx, int yard_idx ) {
		// True when the object is on a mast on the given player's ship at the same mast and yard.
		if ( obj.m_obj_mast_data.mast_state != MAST_STATE.NONE &&
			 obj.m_ship_pl_idx == board_ship_pl_idx &&
			 obj.m_ship_idx == board_ship_idx &&
			 obj.m_obj_mast_data.mast_idx == mast_idx &&
			 obj.m_obj_mast_data.yard_idx == yard_idx ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// マスト上のキャラがすべていないかどうか
	/// </summary>
	/// <param name="ship_idx"></param>
	/// <param name="mast_idx"></param>
	/// <param name="yard_idx"></param>
	/// <returns></returns>
	public bool CheckMastObjectAllDead( int ship_idx, int mast_idx, int yard_idx ) 
	{
		// キャラ
		for ( int i = 0; i < m_soldier_count; i++ ) 
		{
			// Any existing, living soldier of this player at that mast and yard means the spot is
			// not cleared.
			CharaBase chara = m_soldier[i];
			if ( chara != null && 
				 chara.IsExist() && 
				 chara.IsLive() && 
				 chara.m_obj_mast_data.mast_state != MAST_STATE.NONE &&
				 chara.m_ship_pl_idx == m_index &&
				 chara.m_ship_idx == ship_idx &&
				 chara.m_obj_mast_data.mast_idx == mast_idx &&
				 chara.m_obj_mast_data.yard_idx == yard_idx )
			{
				return false;
			}
		}
		
		// マスト
		int obj_count = m_ship[ship_idx].GetShipObjectCount();
		for( int i = 0; i < obj_count; i++ )
		{
			// Ship objects are taken from this player's ship, so no player index check is made.
			// Any living one on that mast and yard also returns false.
			ShipObject obj = m_ship[ship_idx].GetShipObject()[i];
			if ( obj && obj.IsLive() &&
			     obj.m_obj_mast_data.mast_state != MAST_STATE.NONE &&
			     obj.m_obj_mast_data.mast_idx == mast_idx &&
			     obj.m_obj_mast_data.yard_idx == yard_idx )
			{
				return false;
			}
		}
		
		return true;
	}

	public int GetNearestNumberedTicketCharaIdx( int ship_idx, int mast_idx, int yard_idx ) 
	{
		// Among existing soldiers waiting to climb to this mast and yard, returns the index with
		// the lowest numbered_ticket. For example, tickets 5, 3 and 3 at indexes 2, 4 and 7 give
		// 4, because ties keep the first; -1 means none.
		int ret = -1;
		int min_ticket = -1;
		
		for( int i = 0; i < m_soldier_count; i++ ) 
		{
			CharaBase chara = m_soldier[i];
			if ( chara != null && 
				 chara.IsExist() && 
				 chara.m_obj_mast_data.mast_state == MAST_STATE.WAIT &&
				 chara.m_ship_idx == ship_idx &&
				 chara.m_obj_mast_data.mast_idx == mast_idx &&
				 chara.m_obj_mast_data.go_up_yard_idx == yard_idx )
			{
				if ( min_ticket == -1 || min_ticket > chara.m_obj_mast_data.numbered_ticket ) 
				{
					min_ticket = chara.m_obj_mast_data.numbered_ticket;
					ret = i;
				}
			}
		}
		
		return ret;
	}

	public int GetFightingPower()
	{
		int power = 0;
		// Calculated from the start data's ship data, not from the current battle state.
		for ( int i = 0; i < m_start_data.ship_data.Length; ++i )
		{
			power += FightingPower.CalcFightingPowerShip( m_start_data.ship_data[i].ship_all_data, false );
		}

		return power;
	}

	// イントロを再生中かどうか
	public bool IsPlayingIntro()
	{
		// True as soon as any ship is still playing its intro.
		foreach ( Ship ship in m_ship )
		{
			if ( ship.IsPlayingIntro() ) return true;
		}
		return false;
	}

	// イントロ終了
	public void EndIntro()
	{
		// Ends the intro on every ship.
		foreach ( Ship ship in m_ship )
		{
			ship.EndIntro();
		}
	}

} // BtlPlayer
