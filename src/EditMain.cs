/*
 * Runs a fleet placement editor as a per-frame state machine. An OnGUI menu first asks for product
 * or debug data. Once one is chosen, the sequence loads the "edit" data tables, fetches soldier
 * formations from the server, loads scene objects, sets up the cameras and UI, and then runs the
 * play loop. ChangeSeq stores the new step and runs its Init_ method at once, while Update calls
 * that step's Exec_ method every frame until it moves on. StartBattle and EndBattle switch between
 * this screen and a battle, either through a battle prefab when no SceneManager exists or by
 * changing scenes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ExtensionMethods;

public class EditMain : SceneObject
{
	//======================================================
	// static variable
	//======================================================
	private static EditMain s_main;
	
	public static bool s_use_product_data = true;		// false で デバッグ値
	
	/// <summary>
	/// Stays false until a data-type button is pressed. While it is false, OnGUI draws the menu and
	/// Exec_NONE keeps the sequence waiting.
	/// </summary>
	public static bool s_selected_use_data = false;
	public static bool s_auto_align_on;//ドロップ開始をグリッドに吸着するか
	
	/// <summary>
	/// Cleared by EndBattle on the boot-scene path after the battle prefab is destroyed.
	/// </summary>
	public static BtlStartData s_btl_start_data;
	
	/// <summary>
	/// Static, so it outlives this object. LoadFileManager creates it only when null, and
	/// Init_RELOAD calls it directly, so Reload relies on the LOAD step having run first.
	/// </summary>
	private static EditFileManager FILE_MANAGER = null;		// データファイルのロード保存を行うクラス
	
	//======================================================
	// SerializeField
	//======================================================
	[SerializeField] private EditCamera m_main_camera;
	[SerializeField] private EditCamera m_info_camera;
	[SerializeField] private SimTapManager m_tap_manager;
	[SerializeField] private EditUI m_edit_ui;
	[SerializeField] private EditFleetSetManager m_fleet_set_manager;
	

	//======================================================
	// variable
	//======================================================
	private bool m_load_end;		// 艦隊設定選択に使用するファイルのロードまで行われた
	private bool m_reloaded;
	/// <summary>
	/// Current step of the sequence. Change it only through ChangeSeq so that the new step's Init_
	/// method runs.
	/// </summary>
	private EDIT_SEQ m_seq;
	
	private SimTapObject m_selected_obj;		// 選択中のボタン
	
	private GameObject m_btl_main;

	/// <summary>
	/// Added as a component in LoadEnviroment, so SetActiveBtlSortieArea needs the LOAD step to
	/// have run.
	/// </summary>
	private BtlSortieArea m_sortie_area;					// 射程範囲表示用
  
    /// <summary>
    /// Requests the formation team list from the server once and indexes each returned team by area
    /// id, then by ship placement id. Callers poll isDone before reading.
    /// </summary>
    public class SvSoldierFormationHolder
    {
        /// <summary>
        /// Stays null until a successful response arrives. A later team with the same area and
        /// placement ids replaces an earlier one.
        /// </summary>
        Dictionary<int, Dictionary<int, SvSoldierFormation>> soldiers = null;
        private ConnectBase m_Connector;
        private Action<bool, ServerWebResponse> m_Callback;

        public SvSoldierFormationHolder()
        {
            m_Connector = new ConnectBase();
            isDone = false;
            isSuccess = false;
        }

        /// <summary>
        /// Becomes true when the response arrives, whether or not it succeeded, so read isSuccess
        /// to detect a failed fetch.
        /// </summary>
        public bool isDone
        {
            get;
            private set;
        }

        public bool isSuccess
        {
            get;
            private set;
        }

        /// <summary>
        /// 兵士の配置情報を取得する
        /// </summary>
        /// <param name="area_id"></param>
        /// <param name="placement_id"></param>
        /// <returns></returns>
        public SvSoldierTeamObj[] GetSoldierTeamObj( int area_id, int placement_id )
        {
            // Returns an empty array instead of null when nothing was loaded or either id is
            // unknown, for example a placement id missing under a known area.
            if( soldiers != null && soldiers.ContainsKey(area_id) && soldiers[area_id].ContainsKey(placement_id) )
            {
                return soldiers[area_id][placement_id].soldiers;
            }
            return new SvSoldierTeamObj[0];
        }

        /// <summary>
        /// データの取得開始
        /// </summary>
        public void Get()
        {
            // The result arrives later through Callback, which is why the LOAD_SOLDIER_DATA step
            // checks isDone every frame.
            m_Connector.Request(GameGetFormationTeamListRequest.Create(), Callback );
        }

        /// <summary>
        /// 応答の処理
        /// </summary>
        /// <param name="success"></param>
        /// <param name="response"></param>
        void Callback(bool success, ServerWebResponse response)
        {
            if (success)
            {
                // The index is built only on success, so after a failed request every lookup
                // returns an empty array.
                soldiers = new Dictionary<int, Dictionary<int, SvSoldierFormation>>();

                GameGetFormationTeamListResponse res = (GameGetFormationTeamListResponse)response;
                foreach (SvSoldierFormation team in res.teams)
                {
                    int areaId = team.area_id;
                    int shipAreaId = team.ship_placement_id;

                    if (!soldiers.ContainsKey(areaId))
                    {
                        soldiers[areaId] = new Dictionary<int, SvSoldierFormation>();
                    }
                    soldiers[areaId][shipAreaId] = team;
                }
            }

            // Both flags are set on either outcome, so the waiting step never stalls on a failed
            // request.
            isSuccess = success;
            isDone = true;
        }
    }

    /// <summary>
    /// Static: Init_LOAD_SOLDIER_DATA creates and starts it only when null, so later visits reuse
    /// the earlier result instead of asking the server again.
    /// </summary>
    private static SvSoldierFormationHolder m_soldier_holder = null; // 兵士の配置情報をサーバから取得.

	public bool m_victory_mode_on;	// 戦利品シーン表示中
	
	//======================================================
	// property
	//======================================================
	public static EditMain Instance{ get{ return s_main; } }
  
  public EditCamera MainCamera{ get{ return m_main_camera; } }
  
  public EditCamera InfoCamera{ get{ return m_info_camera; } }
  
  public EditUI EditUI{ get{ return m_edit_ui; } }
  
  public EditFleetSetManager FleetSetMng{ get{ return m_fleet_set_manager; } }
  
  public bool IsReloaed{ get{ return m_reloaded; } }
  
  //======================================================
  // MonoBehaviour override method
  //======================================================
	protected override void OnSingletonAwake()
	{
    // 初期化
    s_main = this;
		
		m_load_end = false;
		
		m_reloaded = false;
		
		// Starting in NONE and passing it to ChangeSeq runs Init_NONE once at awake, which checks
		// the environment and turns chat off before the data-type menu appears.
		m_seq = EDIT_SEQ.NONE;
		
		m_selected_obj = null;
		
		m_victory_mode_on = false;
		
		// シーケンス変更
		ChangeSeq( m_seq );
	}
	
	//======================================================
	// 全体設定
	//======================================================
	public override bool IsSceneLoadCompleted()
	{
		// Becomes true only at the end of LoadSceneData, after a data type was picked and the
		// tables and soldier data finished loading.
		return m_load_end;
	}
	
	/// <summary>
	/// Hides the editor and its UI and enables the debug manager before either path starts the
	/// battle.
	/// </summary>
	public void StartBattle()
  {
		// 編集画面を非表示
		gameObject.SetActive( false );
		EditUI.SetActive( false );
		
		DebugManager.Instance.enabled = true;
		
		if( IsBootScene ) {
			//バトルプレハブをロード
			GameObject tmp_object = ResourceLoader.Load( "Assets/Resources/Prefabs/Scenes/battle.prefab" ) as GameObject;
			// Kept in a field so that EndBattle can destroy it on the same path.
			m_btl_main = GameObject.Instantiate( tmp_object ) as GameObject;
			m_btl_main.transform.parent = SystemRoot.Instance.transform;	//念のためSystemRootにぶら下げる
		} else {
			//シーン遷移してバトルを開始
			SceneManager.ChangeScene("battle", SceneManager.Type.Object, false, false, true, true, true, true);
		}
	}
	
	public void EndBattle()
  {
		if( IsBootScene ) {
			// Relies on StartBattle having created the battle object through the same boot-scene
			// branch.
			Destroy( m_btl_main.gameObject );
			UIManager.ClearGroup( "result" );		//UIも念のため消しておく
			
			s_btl_start_data = null;
			
			gameObject.SetActive( true );
			EditUI.SetActive( true );
			
			DebugManager.Instance.enabled = false;
		} else {
			//シーン遷移して戻ってくる
			SceneManager.ChangeScene("edit", SceneManager.Type.Object, false, false, true, true, true, true);
		}
  }
  
	public void SetActiveBtlSortieArea( bool is_actve )
	{
		if ( is_actve )
		{
			m_sortie_area.Show();
		}
		else
		{
			m_sortie_area.Hide();
		}
	}
  
  /// <summary>
  /// ChangeSeq runs Init_RELOAD within this call, before the next Update.
  /// </summary>
  public void Reload()
  {
		ChangeSeq( EDIT_SEQ.RELOAD );
  }
	
	/// <summary>
	/// True when no SceneManager instance exists. This chooses between the prefab path and a scene
	/// change for battles, and it hides the BACK SIM button.
	/// </summary>
	public static bool IsBootScene { get { return SceneManager.Instance == null; } }

	/// <summary>
	/// 兵士の設定情報を取得する
	/// </summary>
	/// <param name="area_id"></param>
	/// <param name="placement_id"></param>
	/// <returns></returns>
	public static SvSoldierTeamObj[] GetSoldierTeamObj( int area_id, int placement_id )
  {
		// Needs the LOAD_SOLDIER_DATA step to have created the holder.
		return m_soldier_holder.GetSoldierTeamObj( area_id, placement_id );
  }

  //======================================================
  // MonoBehaviour method
  //======================================================
  private void Update()
  {
		// An exception from any step shows an error on the edit UI and is then rethrown, so it
		// still reaches the Unity log.
		try
    {
			switch( m_seq )
			{
			// Each case runs its step's per-frame work. A step moves on by calling ChangeSeq, so
			// the next step's Exec_ method starts on the following frame.
			case EDIT_SEQ.NONE:				Exec_NONE();			break;
			case EDIT_SEQ.LOAD_TBL:			Exec_LOAD_TBL();		break;
			case EDIT_SEQ.LOAD_SOLDIER_DATA:Exec_LOAD_SOLDIER_DATA();break;
			case EDIT_SEQ.LOAD:				Exec_LOAD();			break;
			case EDIT_SEQ.INIT:				Exec_INIT();			break;
			case EDIT_SEQ.PLAY:				Exec_PLAY();			break;
			case EDIT_SEQ.RELEASE:			Exec_RELEASE();			break;
			case EDIT_SEQ.RELOAD:			Exec_RELOAD();			break;
			}
		}
		catch
    {
			if( m_edit_ui != null ) {
				m_edit_ui.ShowError("予期せぬエラーが発生しました.Unityを一度停止してください");
			}
			throw;
		}
	}
  
  //======================================================
  // private method
  //======================================================
  private void ChangeSeq( EDIT_SEQ next_seq )
  {
		// The field is updated first, and then the new step's one-time setup runs in the same
		// call.
		m_seq = next_seq;
		switch( m_seq )
		{
		case EDIT_SEQ.NONE:				Init_NONE();			break;
		case EDIT_SEQ.LOAD_TBL:			Init_LOAD_TBL();		break;
		case EDIT_SEQ.LOAD_SOLDIER_DATA:Init_LOAD_SOLDIER_DATA();break;
		case EDIT_SEQ.LOAD:				Init_LOAD();			break;
		case EDIT_SEQ.INIT:				Init_INIT();			break;
		case EDIT_SEQ.PLAY:				Init_PLAY();			break;
		case EDIT_SEQ.RELEASE:			Init_RELEASE();			break;
		case EDIT_SEQ.RELOAD:			Init_RELOAD();			break;
		}
	}
	
  //======================================================
  // NONE
  //======================================================
  private void Init_NONE()
  {
		// Outside the editor, or when asset bundles must be downloaded, it logs an error, pauses
		// the player and asks the application to quit.
		if( !Application.isEditor )
    {
			Debug.LogError( "Editorモード以外でツールは起動できません." );
			Debug.Break();
			Application.Quit();
		}
		if( ResourceLoader.NeedDownloadData )
    {
			Debug.LogError( "「AssetBundleを使用しない」に変更後,再度ツールを起動してください." );
			Debug.Break();
			Application.Quit();
		}
		
		// When launched from a game scene without server base data, it logs and pauses but does
		// not quit.
		if( !IsBootScene && BaseDataManager.GetBaseData() == null ) {
			Debug.LogError( "サーバーと通信していません.BootStrap画面から直接起動せず,ゲーム中の画面から起動を行ってください." );
			Debug.Break();
		}

		// チャットを止める
		ChatManager.Instance.Enable = false;
		
	}
	
	private void Exec_NONE()
  {
		if( s_selected_use_data )
    {
			ChangeSeq( EDIT_SEQ.LOAD_TBL );
		}
	}
	
  //======================================================
  // LOAD_TBL
  //======================================================
  private void Init_LOAD_TBL()
  {
		LoadDataTable();
	}

	private void Exec_LOAD_TBL()
  {
		// Waits each frame until the table load started in Init_LOAD_TBL has finished.
		if( DataTableManager.IsLoading() ) {
			return;
		}

		ChangeSeq( EDIT_SEQ.LOAD_SOLDIER_DATA );
	}

	//======================================================
	// LOAD_SOLDIER_DATA
	//======================================================
	void Init_LOAD_SOLDIER_DATA()
	{
		// Only the first visit creates and starts the fetch. Later visits find isDone already true
		// and move on the next frame.
		if( m_soldier_holder == null ) {
			m_soldier_holder = new SvSoldierFormationHolder();
			m_soldier_holder.Get();
		}
	}

	void Exec_LOAD_SOLDIER_DATA()
	{
		// Moves on once the response has arrived, even a failed one. A failure makes every lookup
		// return an empty array.
		if( !m_soldier_holder.isDone ) {
			return;
		}

		ChangeSeq( EDIT_SEQ.LOAD );
	}
	
  //======================================================
  // LOAD
  //======================================================
  private void Init_LOAD()
  {
		// LoadSceneData runs synchronously, so Exec_LOAD can advance on the next frame without
		// waiting.
		LoadSceneData();
	}
	
	private void Exec_LOAD()
  {
		ChangeSeq( EDIT_SEQ.INIT );
	}
	
  //======================================================
  // INIT
  //======================================================
  private void Init_INIT()
  {
		Init();
	}
	
	private void Exec_INIT()
  {
		ChangeSeq( EDIT_SEQ.PLAY );
	}
	
  //======================================================
  // PLAY
  //======================================================
  private void Init_PLAY()
  {
	}
	
	private void Exec_PLAY()
  {
		// PLAY is the steady state: every frame it runs the fleet manager and the active cameras.
		ExecCommon();
	}
	
  //======================================================
  // RELEASE
  //======================================================
  private void Init_RELEASE()
  {
  }
  
  private void Exec_RELEASE()
  {
  }
  
  //======================================================
  // RELOAD
  //======================================================
  private void Init_RELOAD()
  {
		// ファイルをコピー
		FILE_MANAGER.CopyTxtFile();
		// テーブル再読み込み
		UnloadDataTable();
		// The text files are copied before the tables are unloaded and loaded again. Exec_RELOAD
		// waits for that load before it touches fleet data.
		LoadDataTable();
		
		m_reloaded = true;
	}
	
	private void Exec_RELOAD()
  {
		// Fleet data is refreshed only after the tables finish loading. Control then returns to
		// PLAY without running INIT again.
		if( DataTableManager.IsLoading() ) {
			return;
		}
		
		// 艦隊行動の再ロード
		FleetSetMng.ReloadData();
		
		ChangeSeq( EDIT_SEQ.PLAY );
	}
	
  //======================================================
  // LOAD
  //======================================================
  private void LoadSceneData()
  {
		// 背景　及び　当たり判定
		LoadEnviroment();
		
		// UI
		LoadUI();
		
		// 配置セット
		LoadFleetSet();
		
		// ファイルIO
		LoadFileManager();

		// 射程範囲PLANE読み込み
		AttackRangePool.Load();
		
		// Set last, so IsSceneLoadCompleted stays false if any earlier load throws.
		m_load_end = true;
  }
  
  /// <summary>
  /// Starts a table load whose progress the LOAD_TBL and RELOAD steps check through
  /// DataTableManager.IsLoading.
  /// </summary>
  private void LoadDataTable()
  {
		// データテーブルの読み込み
		DataTableManager.Load("edit");
  }
  
  private void UnloadDataTable()
  {
		DataTableManager.Unload("edit");
  }
  
  private void LoadEnviroment()
  {
		// ----------------------------------------
		// 当たり判定利用 Ocean
		// ----------------------------------------
		Ocean field_ocean = BtlFunc.CreateOcean( "_other_rtsarea_ocean_01_01_" );
		// The ocean is parented to this object and placed at the origin. Its height then sets the
		// target height for the sortie area.
		field_ocean.transform.parent = transform;
		field_ocean.transform.position = Vector3.zero;
		
		// 射程範囲表示用
		m_sortie_area = gameObject.AddComponent<BtlSortieArea>();
		Vector3 road_tgt_pos = Vector3.zero;		//道中のデフォルトターゲット座標(仮配置)
		// Only the ocean's height is added. Because the ocean was just placed at the origin, the
		// target stays at (0, 0, 0).
		road_tgt_pos.y += field_ocean.transform.position.y;
		m_sortie_area.Load( road_tgt_pos );
	}
  
  private void LoadUI()
  {
		m_edit_ui.Load();
		// The parts pool is loaded here so that EditPartsPool.GetParts works once the scene has
		// loaded.
		EditPartsPool.Load();
	}
	
  private void LoadFleetSet()
  {
		m_fleet_set_manager.Load();
	}

  private void LoadFileManager()
  {
		// Created once on its own GameObject rather than under this object, and kept in the static
		// field.
		if( FILE_MANAGER == null ) {
			var go = new GameObject("EditFileManager");
			FILE_MANAGER = go.AddComponent<EditFileManager>();
		}
	}
	
	private void Init()
  {
		// The debug manager stays off while editing, and StartBattle turns it back on for a
		// battle.
		DebugManager.Instance.enabled = false;
		
		MainCamera.Init();
		EditUI.Init();
  }
  
  private void ExecCommon()
  {
		// The fleet manager runs first. Each camera then updates only while its GameObject is
		// active.
		FleetSetMng.Exec();
		
		// カメラ更新
		if( MainCamera.gameObject.activeSelf ) {
			MainCamera.Exec( false );
		}
		if( InfoCamera.gameObject.activeSelf ) {
			InfoCamera.Exec( false );
		}
	}
  
  private void OnTapEvent()
  {
		SimTapObject tap_obj = null;
		if( tap_obj != null )
    {
			// フォーカスが切り替わるとき
			if ( m_selected_obj!=null ) {
				m_selected_obj.Cancel();
			}
			
			m_selected_obj = tap_obj;
			m_selected_obj.OnTapEvent();
		}
	}
  
  //======================================================
  // データ種別選択
  //======================================================
  private void OnGUI()
  {
		// The menu disappears once a data type is chosen. Exec_NONE picks up the choice on a later
		// Update.
		if( s_selected_use_data ) {
			return;
		}
		
		// The area covers the middle half of the screen; on a 1920x1080 screen it starts at (480,
		// 270) and is 960x540.
		GUILayout.BeginArea(new Rect(Screen.width/4, Screen.height/4, Screen.width/2, Screen.height/2));
		GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label("SELECT DATA TYPE", GUILayout.MinHeight(20));
			GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		if( GUILayout.Button("PRODUCT DATA", GUILayout.MinHeight(80)) )
		{
			s_use_product_data = true;
			s_selected_use_data = true;
		}
		
		if( GUILayout.Button("DEBUG DATA", GUILayout.MinHeight(80)) )
		{
			s_use_product_data = false;
			s_selected_use_data = true;
		}
		
		// Going back to the simulator is offered only when the tool was opened through the
		// SceneManager.
		if ( !IsBootScene )
		{
			if( GUILayout.Button("BACK SIM", GUILayout.MinHeight(80)) )
			{
				SceneManager.ChangeScene("sim", SceneManager.Type.Object, false, true, true, true, true, true);
			}
		}
		
		GUILayout.EndArea();
	}
}
