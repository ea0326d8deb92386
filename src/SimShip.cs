/*
 * Builds and drives one player ship in the sim scene. LoadSimShip reads the user's ship record and
 * resolves table data for its level. It then loads the model under a rotated m_root child,
 * attaches the carried objects and the material switcher, finds the hero stand node and records
 * the asset paths it uses. The fleet manager and effect manager come from SimMain when it exists,
 * otherwise from FriendSimMain. Build state lives in the shared UserDataManager.Ships record:
 * StartUpgrade stamps the start and end times, and LevelUp, which load calls once the end time has
 * passed, raises the level, reloads the model or the ship objects by coroutine and updates
 * resource caps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 船情報
/// </summary>
public class SimShip : SimTapObject
{
	/// <summary>
	/// FleetAreaの設置可能範囲からどれだけはみ出したら設置できなくなるか
	/// </summary>
	private const int m_margin = 0;

	/// <summary>
	/// 船につける搭載物のオブジェですです.
	/// </summary>
	[SerializeField] private SimShipObjectManager m_sim_ship_object_manager;

	public long				m_user_ship_id;				// ユーザ所持の船ID
	public int				m_ship_id;					// 船の保持ID
	public int				m_ship_level;				// 船のレベル
	public Vector3			m_ship_pos;					// 船の位置
	/// <summary>
	/// Read by IsUpgradable and LevelUp: while true, LevelUp treats the finish as a first build,
	/// clearing the flag and loading only ship objects instead of swapping the whole model.
	/// </summary>
	public bool				m_is_temp;					// 仮配置の場合は編集中(?).
	public CModelBase		m_ship_model;				// 船のモデル
	public BoxCollider		m_ship_box_colli;			// 船のコリジョン
	public ClShipData		m_ship_data;				// 船の個別データ
	public ClShipLevelData	m_cl_ship_level_data;		// 現状の船のレベル
	public SvShipLevelData	m_sv_ship_level_data_next;	// 次の船レベル
	public Transform        m_deck_center;              // 建造時の中心地(見た目での中心ではない).
	public ShipMaterialSwitcher m_material_switcher;	// 船の半透明用マテリアルスイッチャー
	public Transform        m_hero_set_pos;				// 選択中ユニット立ち位置

	private FleetSetManager		m_fleet_set;			// 元の親.
	private GameObject			m_root;					// モデルの親
	private	List<string>		m_asset_list;
	/// <summary>
	/// Filled once in LoadShipCollider with the data of the highest level and reused for every
	/// later collider resize, so the collider does not grow with the ship's level.
	/// </summary>
	private ClShipLevelData		m_max_level_data;		// 最大レベルの船データ

	/// <summary>
	/// Wake effect handles stay at -1 until PlayWakeEffect fills them; ExecWakeEffect moves the
	/// effect only while the id is above 0.
	/// </summary>
	private	int					m_wake_eff_id  = -1;
	private	int					m_wake_eff_idx = -1;
	private int					m_wake_eff_uniq = -1;

	/// <summary>
	/// Effect id that LevelUp plays once at the ship position through PlayEffect.
	/// </summary>
	private	int					m_build_comp_eff_id = 49;

	public SimShipObjectManager GetSimShipObjectManager { get { return m_sim_ship_object_manager; } }

	private void Awake()
	{
		// Same layer that SimShipObject gives its parts.
		gameObject.layer = (int)LYR.SIM_OBJECT;
	}

	/// <summary>
	/// 船をロードする.
	/// </summary>
	public void LoadSimShip(int tap_index, long user_ship_id, Vector3 pos)
	{
		// The fleet manager is taken from the main sim when it exists, otherwise from the friend
		// view.
		if( SimMain.GetSimMain() != null )
		{
			m_fleet_set = SimMain.GetSimMain().GetFleetSetManager;
		}
		else if( FriendSimMain.GetFriendSimMain != null )
		{
			m_fleet_set = FriendSimMain.GetFriendSimMain.GetFleetSetManager;
		}

		m_obj_type = TAP_OBJ_TYPE.SHIP;
		m_index = tap_index;
		m_user_ship_id = user_ship_id;
		m_ship_pos = pos;

		// An unknown user ship id leaves only index, id and position set, with no model, data or
		// asset list loaded.
		if( UserDataManager.Ships.ContainsKey(m_user_ship_id) )
		{
			SvShipAllData ship_data = UserDataManager.Ships[m_user_ship_id];
			m_ship_level = ship_data.level;
			m_ship_id = ship_data.ship_id;

			// Order matters: LoadShipData fills the level data that LoadMaterial reads, LoadModel
			// must come before the steps that use or search the model, and ChangeMateral needs the
			// object manager's transforms from Load.
			LoadShipData(ship_data);
			LoadBuildTime(ship_data); 
			LoadModel(ship_data);
			m_sim_ship_object_manager.Load(this);
			LoadMaterial();
			ChangeMateral(false);
			LoadHeroSetPos();
			LoadAssetPathList(ship_data);
			SetShipPos(pos);
		}
	}

	private void LoadShipData(SvShipAllData ship_all_data)
	{
		if( ship_all_data != null )
		{
			// Current data uses the level clamped to 1..SHIP_LEVEL_MAX, so a stored 0 reads level
			// 1, while the next-level lookup uses the raw stored level + 1.
			int level = Mathf.Clamp(ship_all_data.level, 1, SimDef.SHIP_LEVEL_MAX);
			m_cl_ship_level_data = SimFunc.GetShipLevelData(level, ship_all_data.ship_id);
			m_ship_data = DataTableManager.GetData<ClShipData>(ship_all_data.ship_id);
			m_sv_ship_level_data_next = BaseDataManager.GetSvShipLevelData(ship_all_data.ship_id, ship_all_data.level + 1);
		}
	}

	private void LoadBuildTime(SvShipAllData ship_all_data)
	{
		// A build in progress has is_building 1; if its end time is now or past, the build is
		// finished on the spot by LevelUp, e.g. an end 30 s ahead leaves a positive span and
		// nothing happens.
		if( ship_all_data != null && ship_all_data.is_building == 1 )
		{
			TimeSpan remain_time = TimeUtil.GetDateTime(ship_all_data.last_build_end_time) - TimeUtil.Now;
			if( remain_time.TotalSeconds <= 0 )
			{
				LevelUp();
			}
		}
	}

	/// <summary>
	/// 船のモデルのパスを取得する.
	/// </summary>
	public static string GetModelPath(int ship_id, int level)
	{
		// Gets the level's table data and returns the mother-ship model path for its base model
		// name.
		ClShipLevelData cl_ship_data = DataTableManager.GetLevelData<ClShipLevelData>(ship_id, level);
		return ShipBase.GetMdlPath(cl_ship_data.base_mdl, BTL_SHIP_TYPE.MOTHER);
	}

	/// <summary>
	/// 船のモデルをロードする.
	/// </summary>
	private void LoadModel(SvShipAllData ship_all_data)
    {
	    // Each load makes a new root that holds the model turned 180 degrees about Y; UpdateModel
	    // destroys the old root before calling this again.
	    m_root = new GameObject("m_root");
		m_root.transform.parent = transform;
		m_root.transform.localPosition    = Vector3.zero;
		m_root.transform.localEulerAngles = new Vector3(0, 180, 0);
		m_root.transform.localScale       = Vector3.one;

		int level = Mathf.Clamp(m_ship_level, 1, SimDef.SHIP_LEVEL_MAX);
		string	file_name = GetModelPath(ship_all_data.ship_id, level);	
		m_ship_model = new CModelBase();
		m_ship_model.Load(file_name, m_root.transform);				// モデルのロード

		// 船のコリジョンをロード.
		LoadShipCollider();
	}

	/// <summary>
	/// マテリアルをロード.
	/// </summary>
	private void LoadMaterial()
	{
		string file_name = m_cl_ship_level_data.base_mdl;
        
		m_material_switcher = ShipMaterialSwitcher.AddComponent(m_ship_model.m_mdl , m_ship_id);
		m_material_switcher.Load(file_name, PLAYER_TYPE.PLAYER);
	}

	/// <summary>
	/// 船のコリジョンをロード.
	/// </summary>
	public void LoadShipCollider()
	{
		//船の中心地を検出.
		string center_node_name = "_grid_";
		// FindChild returns null when the model has no such child.
		m_deck_center = m_ship_model.m_mdl.transform.FindChild(center_node_name);

		//最大レベルで当たり判定を確保.
		if( m_max_level_data == null )
		{
			SvShipData ship_data = BaseDataManager.GetSvShipData(m_ship_id);
			// The number of server level entries is taken as the top level, e.g. 10 entries give
			// level 10 data.
			int ship_max_level = ship_data.level.Length;
			m_max_level_data = DataTableManager.GetLevelData<ClShipLevelData>(m_ship_id, ship_max_level);	
		}
		
		// Uses the BoxCollider already on this object; none is added here.
		m_ship_box_colli = transform.GetComponent<BoxCollider>();
		// X and Z are cell counts times CELL_SIZE, Y is used as is; e.g. coll_size_x 3 gives a
		// width of 3 * CELL_SIZE.
		Vector3 vec3 = new Vector3(m_max_level_data.coll_size_x * BtlDef.CELL_SIZE, m_max_level_data.coll_size_y,
			m_max_level_data.coll_size_z * BtlDef.CELL_SIZE);

		m_ship_box_colli.size = vec3;
	}

	/// <summary>
	/// ヒーローの立ち位置ノードを検索してロードする
	/// </summary>
	private void LoadHeroSetPos()
	{
		// Searches every transform under this ship, including the loaded model, first for the
		// shared node name and then for the five names in s_btl_hero_node_name.
		Transform[] child_list = transform.GetComponentsInChildren<Transform>();
		foreach( Transform transform in child_list )
		{
			// 共用の検索名を確認.
			if( transform.name == "_heropos_agt_" )
			{
				m_hero_set_pos = transform;
				break;
			}

			// 個別の検索名を確認.
            for (int i = 0; i < 5; i++ )
            {
                if(transform.name == BtlFunc.s_btl_hero_node_name[i])
                {
                    m_hero_set_pos = transform;
                    break;
                }
            }
		}
	}

	/// <summary>
	/// 使用するアセットパスのリストを作成.
	/// </summary>
	private void LoadAssetPathList( SvShipAllData ship_all_data )
	{
		// Built from the base, ship object and material paths; UpdateModel replaces the list, and
		// AddShipObject and UpdateShipObjModel edit it.
		m_asset_list = new List<string>();
		m_asset_list.AddRange(ShipBase.		GetAssetPath(ship_all_data)					);
		m_asset_list.AddRange(ShipObject.	GetAssetPath(ship_all_data, false)			);
		m_asset_list.AddRange(ShipMaterialSwitcher.GetMaterialPath(ship_all_data ,PLAYER_TYPE.PLAYER)	);
	}


	/// <summary>
	/// 使用するアセットパスのリストを取得.
	/// </summary>
	public List<string> GetAssetPathList()
	{
		return m_asset_list;
	}

	/// <summary>
	/// 航路エフェクト
	/// </summary>
	public void PlayWakeEffect()
	{
		// The wake effect id comes from effect play data keyed by the level's eff_stop_wake; an id
		// of 0 or less plays nothing.
		EffectPlayData ep = DataTableManager.GetData<EffectPlayData>( m_cl_ship_level_data.eff_stop_wake );
		m_wake_eff_id = ep.eff_id;

		if( m_wake_eff_id > 0 )
		{
			Vector3 offset = Vector3.zero;
			offset.Set( ep.off_x, ep.off_y, ep.off_z );
			// The offset is added in world space to the ship position.
			Vector3 pos = transform.position + offset;
			
			BtlEffectManager eff_manager = null;
			if( SimMain.GetSimMain() != null )
			{
				eff_manager = SimMain.GetSimMain().GetEffectManager;
			}
			else if( FriendSimMain.GetFriendSimMain != null )
			{
				eff_manager = FriendSimMain.GetFriendSimMain.GetEffectManager;
			}
			// The handles are written back by ref so ExecWakeEffect can move this same instance
			// later.
			eff_manager.SetEffect( ref m_wake_eff_idx, ref m_wake_eff_uniq, m_wake_eff_id, pos, Quaternion.identity, true );

			// サイズ補正.
			float sx = ep.sx;
			float sy = ep.sy;
			float sz = ep.sz;
			Vector3 size_vec = new Vector3(sx, sy, sz);
			// Scale from the play data is applied to the instance just created.
			eff_manager.SetOffsetScale(ep.eff_id, m_wake_eff_idx, m_wake_eff_uniq, size_vec);
		}
	}

	private void ExecWakeEffect()
	{
		// Keeps the running wake effect at the current ship position; does nothing until
		// PlayWakeEffect has set a positive id.
		if( m_wake_eff_id > 0 )
		{
			BtlEffectManager eff_manager = null;
			if( SimMain.GetSimMain() != null )
			{
				eff_manager = SimMain.GetSimMain().GetEffectManager;
			}
			else if( FriendSimMain.GetFriendSimMain.GetEffectManager != null )
			{
				eff_manager = FriendSimMain.GetFriendSimMain.GetEffectManager;
			}
			eff_manager.SetPos( m_wake_eff_id, m_wake_eff_idx, m_wake_eff_uniq , transform.position );
		}
	}

	/// <summary>
	/// タップされたらアニメ再生.
	/// </summary>
    public override void OnTapEvent()
    {
		// Selects this ship in the fleet manager, then plays the tap sound and animation.
		m_fleet_set.SelectShip(this);
		PlaySe();
		PlayTappedAnim();

		// The drawing tutorial is requested only when a next level exists and it needs drawings.
		if (m_sv_ship_level_data_next != null)
        {
            if (m_sv_ship_level_data_next.req_drawings>0)
            {
                TutorialManager.RequestTutorial_Ingame(new TutorialIngameDef[] { TutorialIngameDef.SIM_ShipDesignDrawing });
            }
        }
    }

	/// <summary>
	/// SEを再生します.
	/// </summary>
	private void PlaySe()
	{
		SeManager.PlaySE(m_ship_data.tap_se_name);
	}

	/// <summary>
	/// 触れられたときのアニメを再生する.
	/// </summary>
	private void PlayTappedAnim()
	{
		if( animation != null )
		{
			animation.Play();
		}
	}

	/// <summary>
	/// キャンセル
	/// </summary>
	public override void Cancel() 
	{
	}
    
	/// <summary>
	/// 設置決定
	/// </summary>
	public override bool IsSetOK()
	{
		return true; // 船は何回でも置ける
	}

	/// <summary>
	/// フリート範囲内かどうか.
	/// </summary>
	public bool IsInsideFleetArea()
	{
		// In the friend view the ship always counts as inside; otherwise the shared fleet area
		// decides by world position.
		if( FriendSimMain.GetFriendSimMain != null )
		{
			return true;
		}
		else
		{
			// SimFleetAreaに依存してはいけない気がします.
			return SimFleetArea.Instance.InsideArea(transform.position);
		}
	}

	/// <summary>
	/// 船の目的地を設定する.
	/// </summary>
	public void SetShipPos( Vector3 pos )
	{
		m_ship_pos = pos;
		// The position is local to the parent transform, and m_ship_pos keeps the same value.
		transform.localPosition = pos;
	}

	/// <summary>
	/// 船がレベルアップ可能かどうか.
	/// </summary>
	public bool IsUpgradable()
	{
		// Upgradable only when not temporary, below SHIP_LEVEL_MAX and not building; Ships is
		// indexed directly, so the user ship id must be present.
		if( 
		   !m_is_temp &&
		   m_ship_level < SimDef.SHIP_LEVEL_MAX &&
		   UserDataManager.Ships[m_user_ship_id].is_building == 0 )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 実行した.
	/// </summary>
	public void Exec()
	{
		ExecWakeEffect();
	}

	/// <summary>
	/// エフェクトを指定して、再生する.
	/// </summary>
	private void PlayEffect( int eff )
	{
		// Always uses SimMain's effect manager.
		SimMain.GetSimMain().GetEffectManager.SetEffectOneshot(eff, transform.position, 0.0f); // オーシャンカメラのミニマップは グローバル空間なので不要
	}

	/// <summary>
	/// LevelUpする.
	/// </summary>
	public void LevelUp()
	{
        SeManager.PlaySE("SIM_04");
		SeManager.PlayJingle("ME_03", false);
		PlayEffect (m_build_comp_eff_id);
		
		// LoadShipData reads the level from the user record, not from m_ship_level, so that record
		// must already hold the new level for the level data to advance.
		m_ship_level++;
		LoadShipData( UserDataManager.Ships[m_user_ship_id] );
		
		// Not temporary means an upgrade: the model is swapped. Temporary means a finished first
		// build: the flag is cleared and only ship objects are added.
		if( ! m_is_temp )
		{
			// 本当にレベルアップするとき.
			// 新しくモデルをロードしてから消します
			StartCoroutine( UpdateModel(UserDataManager.Ships[m_user_ship_id]) );

			SimLevelUpAnimation.Create(gameObject, Vector3.zero);
        }
		else
		{
			// アップグレードではなく、建造が終わったとき.
			m_is_temp = false;
			SimLevelUpAnimation.Create(gameObject, Vector3.zero, Localization.Get("SIM_BUILD_COMPLETE"));
			StartCoroutine( AddShipObject(UserDataManager.Ships[m_user_ship_id]) );
		}

		// Resource caps are read for m_ship_level, so they follow the raised level.
		UpgradeUserResourceData();
	}

	/// <summary>
	/// ユーザの資源データを更新する.
	/// </summary>
	private void UpgradeUserResourceData()
	{
		ClShipData ship_data = DataTableManager.GetData<ClShipData>(m_ship_id);
		SvShipLevelData level_data = BaseDataManager.GetSvShipLevelData(m_ship_id, m_ship_level);

		// Only gold and food resource ships change a cap; e.g. a gold ship reaching level 3 sets
		// gold_max to level 3's gold_max, and other types change nothing.
		switch( ship_data.ship_type )
		{
		case BTL_SHIP_TYPE.RESOURCE_GOLD:	UserDataManager.Param.gold_max = level_data.gold_max;	break;
		case BTL_SHIP_TYPE.RESOURCE_FOOD:	UserDataManager.Param.food_max = level_data.food_max;	break;
		}
	}

	/// <summary>
	/// モデルを新しくロードして、古いものを消す.
	/// </summary>
	private IEnumerator UpdateModel( SvShipAllData ship_all_data )
	{
		// 先に新しいコンテンツをロード
		List<string> path_list = new List<string>();
		// The new level's paths are gathered and waited on before the old root is removed, so the
		// new model loads from bundles that are ready.
		path_list.AddRange(ShipBase		.GetAssetPath(ship_all_data)					);
		path_list.AddRange(ShipObject	.GetAssetPath(ship_all_data, false)				);
		path_list.AddRange(ShipMaterialSwitcher.GetMaterialPath(ship_all_data, PLAYER_TYPE.PLAYER)	);
		path_list.TrimExcess();

		yield return StartCoroutine(LoadNextLevelFile(path_list));

		// The old root is moved under the fleet manager before Destroy, which only takes effect at
		// frame end, so the child searches that follow no longer see the old nodes.
		m_root.transform.parent = m_fleet_set.transform;
		Destroy(m_root);

		LoadModel(ship_all_data);
		m_sim_ship_object_manager.Load(this);
		LoadMaterial();
		ChangeMateral(false);

		// キャラクタがモデルを参照したままだとエラー吐く(TWN-65368)ので別に参照してから処理
		SimChara chara = m_hero_set_pos.GetComponentInChildren<SimChara>();
		LoadHeroSetPos();
		
		if( chara != null )
		{
			SimCharaManager.Party party = SimMain.GetSimMain().GetCharaManager.GetParty( chara.m_user_hero_data.user_hero_id );
			party.PutToNode( m_hero_set_pos, true );
		}

		m_asset_list = path_list;
		// 不要になるアセットをアンロードして次のレベルに.
		List<string> remove_list = GetUnloadPathList(ship_all_data);
		FleetSetManager.UpdateAssetBundleLoadTargetPaths(path_list, remove_list);
	}

	/// <summary>
	/// 船オブジェだけ新しくロードする.
	/// </summary>
	private IEnumerator AddShipObject( SvShipAllData ship_all_data )
	{
		List<string> path_list = new List<string>();
		// Only ship object paths are loaded; the base model stays.
		path_list.AddRange(ShipObject.GetAssetPath(ship_all_data, false));
		yield return StartCoroutine(LoadNextLevelFile(path_list));

		m_sim_ship_object_manager.Load(this);

		m_asset_list.AddRange(path_list);
	}

	/// <summary>
	/// 船オブジェだけ入れ替える.
	/// </summary>
	public void UpdateShipObject( SvShipObjectOne obj_data )
	{
		// 先に新しいコンテンツをロード
		StartCoroutine(UpdateShipObjModel(obj_data));
	}
	private IEnumerator UpdateShipObjModel(SvShipObjectOne obj_data)
	{
		// 今後のアセット
		List<string> list = new List<string>();
		// Paths for the object's new level and the level below are compared in order; any
		// difference in count or in one element marks them changed.
		List<string> path_list = ShipObject.GetShipObjectMdlPath(list, obj_data.obj_id, obj_data.level, false);
		path_list.TrimExcess();

		// 過去のアセット
		List<string> old_list = new List<string>();
		List<string> old_path_list = ShipObject.GetShipObjectMdlPath(old_list, obj_data.obj_id, obj_data.level - 1, false);
		old_path_list.TrimExcess();

		// 今後と過去のアセットが同じならロード・アンロードする必要なし
		bool is_equal = true;
		if(path_list.Count == old_path_list.Count)
		{
			for(int i = 0; i < path_list.Count; ++i)
			{
				if(path_list[i] != old_path_list[i])
				{
					is_equal = false;
				}
			}
		}
		else
		{
			is_equal = false;
		}

		if(is_equal == false)
		{
			// Only when changed: wait for the new paths, swap the object, drop old paths from
			// m_asset_list and re-register.
			yield return StartCoroutine(LoadNextLevelFile(path_list));

			m_sim_ship_object_manager.UpdateShipObject(obj_data);

			// 改めて持っているアセットリストから古いものを消す
			foreach(string path in old_path_list)
			{
				if(m_asset_list.Contains(path))
				{
					// Remove takes out one occurrence per old path.
					m_asset_list.Remove(path);
				}
			}

			// アセット管理の再登録処理(アンロードは勝手にロードの時にされる)
			FleetSetManager.UpdateAssetBundleLoadTargetPaths(path_list, old_path_list);
		}

		yield break;
	}

	private IEnumerator LoadNextLevelFile( List<string> path_list )
	{
		// The WaitForLoad enumerator is stepped once per frame until it ends, so a caller yielding
		// this coroutine resumes when loading is done.
		IEnumerator itr = AssetBundleManager.WaitForLoad(path_list.ToArray() , true); // canSkip

		while( itr.MoveNext() ) { yield return null; }
	}

	/// <summary>
	/// 次のレベルでは使われなくなるアセットのリストを取得する
	/// </summary>
	private List<string> GetUnloadPathList( SvShipAllData ship_all_data )
	{
		// A cloned record with its level lowered by one stands for the previous level when
		// collecting paths to unload.
		SvShipAllData curr_level_data= new SvShipAllData();
		SimFunc.CloneShipAllData(ship_all_data, curr_level_data);
		curr_level_data.level--;

		List<string> remove_list = new List<string>();
		remove_list.AddRange(ShipBase		.GetAssetPath(curr_level_data)					);
		remove_list.AddRange(ShipObject		.GetAssetPath(curr_level_data, false)			);
		remove_list.AddRange(ShipMaterialSwitcher.GetMaterialPath(curr_level_data, PLAYER_TYPE.PLAYER)	);
		remove_list.TrimExcess();
		return remove_list;
	}

	/// <summary>
	/// 船のレベルアップを始める.
	/// </summary>
	public void StartUpgrade()
	{
        SeManager.PlaySE("SIM_03");
		// Start and end are stored as milliseconds since TimeUtil.GetDateTime(0); the end is now
		// plus the next level's time in seconds, e.g. time 600 puts it 600000 ms after the start.
		// The next-level data must exist.
		UserDataManager.Ships[m_user_ship_id].is_building = 1;

		TimeSpan span = TimeUtil.Now - TimeUtil.GetDateTime(0);
		UserDataManager.Ships[m_user_ship_id].last_build_start_time = (long)span.TotalMilliseconds;

		DateTime last_end_time = TimeUtil.Now.AddSeconds((double)m_sv_ship_level_data_next.time);
		TimeSpan end_span = last_end_time - TimeUtil.GetDateTime(0);
		UserDataManager.Ships[m_user_ship_id].last_build_end_time = (long)end_span.TotalMilliseconds;
	}

	/// <summary>
	/// 船が選択されたときに船の当たり判定を変更する
	/// </summary>
	public void SelectShip()
	{
		// Height shrinks by m_margin; with it at 0 the size matches ReleaseSelectShip.
		Vector3 vec3 = new Vector3(m_max_level_data.coll_size_x * BtlDef.CELL_SIZE,
			m_max_level_data.coll_size_y - m_margin,
			m_max_level_data.coll_size_z * BtlDef.CELL_SIZE );

		m_ship_box_colli.size = vec3;
	}

	/// <summary>
	/// 船が選択解除されたときに船の当たり判定を変更する
	/// </summary>
	public void ReleaseSelectShip()
	{
		Vector3 vec3 = new Vector3( m_max_level_data.coll_size_x * BtlDef.CELL_SIZE,
			m_max_level_data.coll_size_y,
			m_max_level_data.coll_size_z * BtlDef.CELL_SIZE );

		m_ship_box_colli.size = vec3;
	}

	/// <summary>
	/// 名前を取得する.
	/// </summary>
	public string GetName()
	{
		string name = string.Empty;
		// Ship ids of 0 or less give an empty name.
		if(m_ship_id > 0 )
		{
			name = BaseDataManager.GetSvShipData(m_ship_id).ship_name;
		}

		return name;
	}

	/// <summary>
	/// マテリアルを変える
	/// </summary>
	public void ChangeMateral(bool is_over)
	{
		//フリート範囲内かどうかチェック
		if( ! IsInsideFleetArea() )
		{
			is_over = true;
		}

		//ミニマップでは使わない
		if(m_material_switcher != null)
		{
			m_material_switcher.ChangeMaterial(is_over, 
				m_sim_ship_object_manager.m_all_trans,
				m_sim_ship_object_manager.m_mast_node_trans,
				m_sim_ship_object_manager.m_flag_node_trans);
		}
	}
}
