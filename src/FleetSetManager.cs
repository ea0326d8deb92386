/*
 * Runs the ship placement screen of a fleet simulation: it creates one SimShip per stored ship,
 * turns screen input into ship moves, and writes confirmed positions back to UserDataManager.
 * ChangeFormationSetMode is the hub: it clears the five input delegates and m_Proc.Func, then the
 * Init_* for the new mode hands control to one of the FleetSet_* helpers, whose Exec is called
 * each frame through Exec. Load must finish before Exec does anything. Temporary ships made for
 * building are flagged m_is_temp and are either made permanent through a server request or
 * destroyed. Static helpers keep the lists of asset bundle paths the ships need.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FleetSetManager : MonoBehaviour
{
	#region 初期配置座標

	/// <summary>
	/// Local position where BuildTempUserShip places a new ship before GetEmptySpacePos searches
	/// for free space.
	/// </summary>
	[SerializeField]
	private Transform m_initial_build_pos;

	#endregion

	#region スライド間隔

	/// <summary>
	/// Step size for GetEmptySpacePos; a ship is offset by multiples of this value, e.g. 10 gives
	/// offsets of 10, 20, 30.
	/// </summary>
	[SerializeField]
	private int m_slide_length;

	#endregion

	#region Delegateの型定義
	/// <summary>
	/// Signatures of the input callbacks that each placement mode may install on the public fields
	/// below.
	/// </summary>
	public delegate void OnDragEndDelegate (Vector2 end_pos);
    public delegate void OnDragMoveDelegate(Vector2 drag_pos, Vector2 delta);
    public delegate void OnLongPressDelegate(Vector2 pos);
	public delegate void OnPressDelegate(int fingerIndex, Vector2 fingerPos);
	public delegate void OnTapDelegate(Vector2 tap_pos);

	#endregion

	#region 各フォーメーションクラスのインスタンス変数
	[SerializeField]
	private FleetSet_Select m_Select;

	[SerializeField]
	private FleetSet_Move m_Move;

	[SerializeField]
	private FleetSet_Build m_Build;

	[SerializeField]
	private FleetSet_DragBuild m_DragBuild;

	[SerializeField]
	private FleetSet_MoveTemp m_MoveTemp;
	#endregion
	#region インスタンス変数
	public GameCamera m_sim_camera;
	public SimShip		m_selected_sim_ship;
	public List<SimShip>	m_ship_list;	//読込み済みのシップリスト
	/// <summary>
	/// Read through SetMode and written only by ChangeFormationSetMode.
	/// </summary>
	private FormationSetMode m_set_mode;

	/// <summary>
	/// Stays false until Load reaches its end, so Exec skips per-frame work during loading.
	/// </summary>
	private bool m_is_load_complete;
	private Procedure m_Proc = new Procedure();       //シミュレーション編成処理

	private GameObject m_sim_ship_prefab;

	/// <summary>
	/// Ships whose confirmed position differs from the stored one; it is created when first needed,
	/// each ship is held at most once, and GetMovedShipList sets it back to null.
	/// </summary>
	private List<SimShip> m_moved_ship_list;	// 座標編集の対象となったSimShip

	public OnTapDelegate	onTapEvent;
	public OnDragMoveDelegate	onDragMoveEvent;
	public OnDragEndDelegate	onDragEndEvent;
	public OnLongPressDelegate	onLongPressEvent;
	public OnPressDelegate	onPressEvent;
	/// <summary>
	/// Cached in Load and may be null, so the UI and camera calls in Init_NONE and
	/// SetCameraDragMovable check it first.
	/// </summary>
	private SimMain	m_sim_main;

	#endregion

	// ユーザー艦隊のリストを返す
	public static List<SimShip> SimShipList {
		// Prefers the SimMain instance, falls back to FriendSimMain, and returns null when neither
		// exists.
		get {
			if( SimMain.GetSimMain() != null )
			{
				return SimMain.GetSimMain().GetFleetSetManager.m_ship_list;
			}

			if( FriendSimMain.GetFriendSimMain != null )
			{
				return FriendSimMain.GetFriendSimMain.GetFleetSetManager.m_ship_list;
			}
			
			return null;
		}
	}

	public FormationSetMode SetMode {
		get {
			return m_set_mode;
		}
	}

    /// <summary>
    /// コンポーネントのロード
    /// </summary>
    public void Init () {
		// Clears the selection field directly, without calling ReleaseSelectShip on the ship that
		// was selected.
		m_selected_sim_ship = null;

		InitEventDelegate();
	}

	/// <summary>
	/// 各 マウス、タッチイベントのDelegateリストを初期化
	/// </summary>
	private void InitEventDelegate()
	{
		onTapEvent = null;
		onDragMoveEvent = null;
		onDragEndEvent = null;
		onLongPressEvent = null;
		onPressEvent = null;
	}

	#region シップで利用するアセットバンドルファイル群ターゲットのリストを固有データから生成し操作する
	/// <summary>
	/// Rebuilds the path list from scratch, adding base, object and material paths for every entry
	/// in UserDataManager.Ships, whatever its level.
	/// </summary>
	public static void MakeAssetBundleLoadTargetPaths()
	{
		m_asset_list = new List<string>();
		foreach ( SvShipAllData sv_ship_data in UserDataManager.Ships.Values )
		{
			m_asset_list.AddRange( ShipBase.GetAssetPath( sv_ship_data ) );
			m_asset_list.AddRange( ShipObject.GetAssetPath( sv_ship_data, false ) );
			m_asset_list.AddRange( ShipMaterialSwitcher.GetMaterialPath( sv_ship_data, PLAYER_TYPE.PLAYER ) );
		}
		m_asset_list.TrimExcess();
	}

	public static List<string> GetAssetBundleLoadTargetPaths()
	{
		return m_asset_list;
	}

	/// <summary>
	/// Expects a prior Make call; afterwards GetAssetBundleLoadTargetPaths returns null until the
	/// next Make.
	/// </summary>
	public static void DisposeAssetBundleLoadTargetPaths()
	{
		m_asset_list.Clear();
		m_asset_list = null;
	}

	private static List<string> m_asset_list;

	/// <summary>
	/// Same collection as MakeAssetBundleLoadTargetPaths, kept in a separate list so the friend
	/// screen and the main screen can be disposed independently.
	/// </summary>
	public static void MakeAssetBundleLoadTargetPaths_Friend()
	{
		m_friend_asset_list = new List<string>();
		foreach ( SvShipAllData sv_ship_data in UserDataManager.Ships.Values )
		{
			m_friend_asset_list.AddRange( ShipBase.GetAssetPath( sv_ship_data ) );
			m_friend_asset_list.AddRange( ShipObject.GetAssetPath( sv_ship_data, false ) );
			m_friend_asset_list.AddRange( ShipMaterialSwitcher.GetMaterialPath( sv_ship_data, PLAYER_TYPE.PLAYER ) );
		}
		m_friend_asset_list.TrimExcess();
	}

	public static List<string> GetAssetBundleLoadTargetPaths_Friend()
	{
		return m_friend_asset_list;
	}

	public static void DisposeAssetBundleLoadTargetPaths_Friend()
	{
		m_friend_asset_list.Clear();
		m_friend_asset_list = null;
	}

	private static List<string> m_friend_asset_list;

	public static void UpdateAssetBundleLoadTargetPaths(List<string> add_list , List<string> remove_list)
	{
		// A path is unloaded only when no ship in the SimMain list still names it; paths still in
		// use stay in the list and stay loaded.
		foreach ( string path in remove_list )
		{
			if ( !IsUsedOtherShip( path ) )
			{
				m_asset_list.Remove( path );
				AssetBundleManager.UnloadFile( path );
				AssetBundleData.PargeCache(ABD.GetDataFullPath( path ) );	// AssetBundleData のキャッシュを剥がす
			}
		}

		// Builds a new list with the added paths first, followed by those that remain.
		List<string> new_paths = new List<string>();
		new_paths.AddRange( add_list );
		new_paths.AddRange( m_asset_list );
		new_paths.TrimExcess();
		m_asset_list = new_paths;

		AssetBundleManager.UnloadExec();
	}

	private static bool IsUsedOtherShip(string path)
	{
		// Reads only the SimMain ship list, so this depends on SimMain.GetSimMain() returning an
		// instance.
		foreach ( SimShip ship in SimMain.GetSimMain().GetFleetSetManager.m_ship_list )
		{
			if ( ship.GetAssetPathList().Contains( path ) )
			{
				return true;
			}
		}

		return false;
	}
	#endregion

	/// <summary>
	/// 機体配置編成画面の初期化処理
	/// </summary>
	public IEnumerator Load()
	{
		// The order matters: the prefab must be loaded before LoadFleetFormaition, because each
		// LoadSimShip call instantiates it.
		m_is_load_complete = false;

		Init();

		m_sim_main = SimMain.GetSimMain();

		// SimShipのプレハブ情報を取得
		LoadPrefab();

		// ユーザーの編成機体を読み込む
		yield return StartCoroutine( LoadFleetFormaition() );

		// カメラ制御用スクリプト
        if (SimMain.GetSimMain() != null)
        {
            m_sim_camera = SimMain.GetSimMain().GetCamera;
        }
        else if (FriendSimMain.GetFriendSimMain != null)
        {
            m_sim_camera = FriendSimMain.GetFriendSimMain.GetCamera;
        }

		// Entering NONE at the end clears any selection and restores camera dragging.
		ChangeFormationSetMode( FormationSetMode.NONE );

		m_is_load_complete = true;
    }

	/// <summary>
	/// SimShipのプレハブ情報を取得
	/// </summary>
	private void LoadPrefab()
	{
		m_sim_ship_prefab = ResourceLoader.Load( "Assets/Resources/Prefabs/SimShipScript" ) as GameObject;
	}

    /// <summary>
    /// ユーザー編成機体情報の取得
    /// </summary>
	public IEnumerator LoadFleetFormaition()
	{
		// SimShip生成
		m_ship_list = new List<SimShip>();
		// Counts only ships that are loaded, so a list of levels 0, 2, 1 gives indexes 0 and 1 to
		// the second and third ships.
		int i = 0;
		foreach( SvShipAllData ship_all_data in UserDataManager.Ships.Values ){
			// Ships at level 0 get no SimShip and stay only as data until they are built.
			if( 0 < ship_all_data.level )
			{
				SimShip ship = LoadSimShip( i, ship_all_data );
				if( ship != null )
				{
					m_ship_list.Add( ship );
				}
				++i;
			}
		}

		// Finishes in a single step; Load's yield return resumes right after it.
		yield break;
	}

	public SimShip LoadSimShip(int i, SvShipAllData data)
	{
		// SimShip生成
		var prefab = SceneManager.Instantiate( m_sim_ship_prefab ) as GameObject;
		prefab.transform.parent = gameObject.transform;

		var sim_ship = prefab.GetComponent<SimShip>();

		// The stored pos_y maps to the z axis of the ground plane, so y stays 0.
		long iUserShipID = data.key;
		Vector3 ShipPos = Vector3.zero;
		ShipPos.x = data.pos_x;
		ShipPos.z = data.pos_y;

		sim_ship.LoadSimShip( i , iUserShipID, ShipPos );

		return sim_ship;
	}

	public SimShip GetSimShip( long user_ship_id ){
		foreach( SimShip s in m_ship_list ){
			if( s.m_user_ship_id == user_ship_id ){
				return s;
			}
		}

		return null;
	}

	public void Exec()
	{
		// Neither the mode handler nor the ships run before Load is complete.
		if( !m_is_load_complete ){
			return;
		}

		m_Proc.Execute();

		// After the active mode's Func runs, every ship gets its own Exec in list order.
		foreach( var ship in m_ship_list ){
			ship.Exec();
		}

	}
	#region フォーメーションの状態変化
	/// <summary>
	/// フォーメーションモードの状態変化と、動作メソッドの変更
	/// </summary>
	/// <param name="set_mode">Set mode.</param>
	public void ChangeFormationSetMode( FormationSetMode set_mode ){

		// Handlers of the previous mode are removed first, and Func is set to null, so NONE and
		// any mode without a case are left with no handler and no per-frame work.
		InitEventDelegate();

		m_set_mode = set_mode;

		m_Proc.Func = null;

		switch( set_mode ){
		case FormationSetMode.NONE:
			Init_NONE();
			break;
		case FormationSetMode.SELECT_SHIP: //何も無いときは触れるだけで移動可。
			Init_SELECT_SHIP();
			break;
		case FormationSetMode.MOVE_SHIP: //ドラッグ中
			Init_MOVE_SHIP();
			break;
		case FormationSetMode.BUILD_TEMP: // 仮状態で建造中
			Init_BUILD_TEMP();
			break;
		case FormationSetMode.DRAG_BUILD:
			Init_DRAG_BUILD();
			break;
		case FormationSetMode.MOVE_TEMP:
			Init_MOVE_TEMP();
			break;
		}
	}

	public void SelectSimShip( SimShip ship ){
		// The previous ship is released before the new one is selected, so only one ship shows as
		// selected; passing null just clears the selection.
		if( m_selected_sim_ship != null ){
			m_selected_sim_ship.ReleaseSelectShip();
		}

		if( ship != null ){
			ship.SelectShip();
		}

		m_selected_sim_ship = ship;
	}

	private void Init_NONE(){
		if( m_selected_sim_ship != null ){
			SelectSimShip( null );
		}
		SetCameraDragMovable( true );

		if( m_sim_main != null )
		{
			m_sim_main.GetSimUI.SetSimUITapEvent();
			m_sim_main.GetSimUI.m_fleet_set_ui.CancellSelectShip();
			m_sim_main.GetSimUI.m_sim_arrow.SetActivePosArrow( false );
		}
	}

	public void SelectShip( SimShip ship ){
		SelectSimShip( ship );
		ChangeFormationSetMode( FormationSetMode.SELECT_SHIP );
	}

	public void SelectShip( long user_ship_id ){
		SimShip ship = GetSimShip( user_ship_id );
		SelectShip( ship );
	}

	private void Init_SELECT_SHIP(){
		m_Select.Init( this );
		m_Proc.Func = m_Select.Exec;
	}

	public void ConfirmShipPos(){
		if( m_selected_sim_ship != null ){
			// Three outcomes: a temporary ship is removed from the list and destroyed, an
			// overlapping ship is moved back to its last stored position with an error message,
			// and any other ship has its position recorded.
			if( m_selected_sim_ship.m_is_temp ){		// 一時保存シップを生成する前だった場合
				m_ship_list.Remove( m_selected_sim_ship );				// リストからも消す
				GameObject.Destroy( m_selected_sim_ship.gameObject );	// ゲームオブジェクトはもげるのでここで消す
			} else if ( !IsNotOverlapOtherShip( m_selected_sim_ship ) ) {	// 艦隊同士が重なっているじゃない
				ResetShipPos( m_selected_sim_ship, Localization.Get("SHIP_PLACEMENT_ERROR_PLACE_POINT") );
			} else {
				SetShipPos();
			}
		}
	}

	public void SetShipPos()
	{
		// 座標を確定した
		// SvShipAllDataに記録されている座標に記録する
		Vector3 ship_pos = m_selected_sim_ship.transform.localPosition;
		SvShipAllData ship_data = UserDataManager.Ships[m_selected_sim_ship.m_user_ship_id];
		// Compares after truncating to int, so moving from x 12.2 to 12.9 counts as no change and
		// is neither saved nor added to the moved list.
		if( ship_data.pos_x != (int)ship_pos.x || ship_data.pos_y != (int)ship_pos.z )
		{
			m_selected_sim_ship.SetShipPos( ship_pos );
			ship_data.pos_x = (int)ship_pos.x;
			ship_data.pos_y = (int)ship_pos.z;
			// Queued so GetMovedShipList can later send the new coordinates.
			AddMovedShipList( m_selected_sim_ship );
		}
	}

	private void AddMovedShipList( SimShip ship )
	{
		if( m_moved_ship_list == null )
		{
			m_moved_ship_list = new List<SimShip>();
		}

		if( m_moved_ship_list.Contains( ship ) == false )
		{
			m_moved_ship_list.Add( ship );
		}
	}

	public void ResetShipPos(SimShip sim_ship, string message){

		// Restores the last stored position; an empty message skips the popup.
		sim_ship.transform.localPosition = sim_ship.m_ship_pos;

		if( message != string.Empty )
		{
			SingletonBase<UIInstantMessage>.Instance.Add( message );
		}

		if ( sim_ship != null )
		{
			sim_ship.ChangeMateral( false );
		}
	}

	private void Init_MOVE_SHIP(){
		m_Move.Init( this );
		m_Proc.Func = m_Move.Exec;
	}

	/// <summary>
	/// Moves the ship, then switches its material according to whether it now overlaps another
	/// ship, so the player sees an invalid spot while dragging.
	/// </summary>
	private void OnDragMoveShip(Vector2 drag_pos, Vector2 delta){
		MoveShipPlace( drag_pos, delta );
		if ( m_selected_sim_ship != null )
		{
			m_selected_sim_ship.ChangeMateral( !IsNotOverlapOtherShip( m_selected_sim_ship ) );
		}
	}

	/// <summary>
	/// 一時仮建造中の状態
	/// </summary>
	private void Init_BUILD_TEMP(){
		m_Build.Init( this );
		m_Proc.Func = m_Build.Exec;
	}

    /// <summary>
    /// 機体のドラッグ移動
    /// </summary>
	private void Init_DRAG_BUILD(){
		m_DragBuild.Init( this );
		m_Proc.Func = m_DragBuild.Exec;
	}

	/// <summary>
	/// ドラッグ移動中
	/// </summary>
	private void Init_MOVE_TEMP()
	{
		m_MoveTemp.Init( this );
		m_Proc.Func = m_MoveTemp.Exec;
	}

	private void SetCameraDragMovable( bool movable ){
		if( m_sim_main != null )
		{
			m_sim_main.GetCamera.DragMovable = movable;
		}
	}
	#endregion
	#region 制御メソッド
	/// <summary>
	/// 艦機判定が衝突したか
	/// </summary>
	public bool TryGetHitSimShip(Vector2 pos, out SimShip ship){
		// Looks only at the first collider hit; it gives a ship only if that object's SimTapObject
		// is of type SHIP.
		Ray ray = Camera.main.ScreenPointToRay( pos );

		ship = null;
		RaycastHit hit;
		if ( Physics.Raycast( ray, out hit ) ) {
			SimTapObject sim_tao = hit.collider.gameObject.GetComponent<SimTapObject>();	// タップオブジェクト(被ドラッグオブジェクト)のインスタンスを取得
			if( sim_tao != null && sim_tao.m_obj_type == TAP_OBJ_TYPE.SHIP )	// タップオブジェクトの種類をチェック
			{
				ship = (SimShip)sim_tao;
			}
		}
		return ship != null;
	}
	public bool GetHitSelectedShip(Vector2 pos, SimShip selected_ship)
	{
		Ray ray = Camera.main.ScreenPointToRay( pos );
		// Uses every hit along the ray, so the selected ship is found even when another collider
		// is in front of it.
		RaycastHit[] hits = Physics.RaycastAll( ray );
		for( int i = 0; i < hits.Length; ++i )
		{
			SimShip sim_ship = hits[i].collider.gameObject.GetComponent<SimShip>();
			if( sim_ship != null && sim_ship == selected_ship )
			{
				return true;
			}
		}
		return false;
	}

	private void MoveShipPlace(Vector2 pos, Vector2 delta){
        Vector3 now_move_pos = Vector3.zero;
        Vector3 pre_move_pos = Vector3.zero;

		// Projects both the current point and the previous point (pos - delta) onto the layer mask
		// and moves by their world difference, so the ship keeps its offset from the finger
		// instead of snapping to it; if either ray misses, the ship stays put.
		bool is_hit = TryGetScreenToOceanPoint( pos, out now_move_pos );
        bool is_pre_hit = TryGetScreenToOceanPoint( pos - delta, out pre_move_pos );

		if( is_hit && is_pre_hit ){
			Vector3 diff = now_move_pos - pre_move_pos;
			if( m_selected_sim_ship != null ){
				m_selected_sim_ship.transform.position += diff;
			}
		}
	}

	private bool TryGetScreenToOceanPoint(Vector2 pos, out Vector3 ocean_point){
        Ray ray				= Camera.main.ScreenPointToRay( pos );
        int plane_mask	= 4096;

		RaycastHit hit;
		// Only colliders in the plane_mask layers can be hit.
		if ( Physics.Raycast( ray, out hit, Mathf.Infinity, plane_mask ) ) {
            ocean_point = hit.point;
			return true;
		}

		// On a miss, callers get Vector3.zero together with false.
		ocean_point = Vector3.zero;
		return false;
	}

	/// <summary>
	/// 選択した艦機が他の艦機に重なってないかチェック
	/// </summary>
	public bool IsNotOverlapOtherShip( SimShip sim_ship )
	{
		// Compares the axis-aligned bounds of the box colliders and skips the ship passed in; an
		// empty list or a lone ship returns true.
		foreach( SimShip ship in m_ship_list ) {
			if( ship != sim_ship ) {
				Bounds b = ship.m_ship_box_colli.bounds;		// 艦機のBoundsを取得
				if( b.Intersects( sim_ship.m_ship_box_colli.bounds ) ) {
					return false;
				}
			}
		}
		return true;
	}

	#region 建造開始処理
	public void BuildTempUserShip(long user_ship_id)
	{
		var s = InstantiateSimShip();
		Vector3 ship_pos = m_initial_build_pos.localPosition;
		// Its index is the list count taken before the add, i.e. the next free slot.
		s.LoadSimShip( m_ship_list.Count, user_ship_id, ship_pos );
		s.m_is_temp = true;
		m_ship_list.Add(s);
		SelectSimShip(s);

		// The returned world position is only used as the camera target; the ship itself was moved
		// by the search.
		Vector3 point = GetEmptySpacePos( s );

		m_sim_main.GetCamera.MoveHorizontal( point, m_sim_main.GetCamera.transform.rotation, m_sim_main.GetCamera.camera.orthographicSize, 0.2f, UITweener.Method.EaseInOut );

		ChangeFormationSetMode( FormationSetMode.BUILD_TEMP );
	}

	private Vector3 GetEmptySpacePos( SimShip new_ship )
	{
		int y_loop = 0;
		int x_loop = 0;
		Vector3 current_ship_pos = new_ship.transform.localPosition;
		int loop_cnt = 0;

		// Search pattern: while the ship overlaps another, step further back by y_loop slide
		// lengths; once clear but outside the fleet area, reset y_loop and shift one more slide
		// length left. With a length of 10, one overlap then an out-of-area result gives
		// start+back*10, then start+left*10.
		while( true )
		{
			if( !IsNotOverlapOtherShip( new_ship ) )
			{
				y_loop++;
				Vector3 new_pos = current_ship_pos + Vector3.back * m_slide_length * y_loop + Vector3.left * m_slide_length * x_loop;
				new_ship.SetShipPos( new_pos );
			}
			else if( !new_ship.IsInsideFleetArea() )
			{
				x_loop++;
				y_loop = 0;
				Vector3 new_pos = current_ship_pos + Vector3.back * m_slide_length * y_loop + Vector3.left * m_slide_length * x_loop;
				new_ship.SetShipPos( new_pos );
			}
			else
			{
				break;
			}

			++loop_cnt;
			// Caps the search at SimDef.SIM_SHIP_MAX tries and then puts the ship back at its
			// starting point.
			if( SimDef.SIM_SHIP_MAX <= loop_cnt )
			{
				new_ship.SetShipPos( current_ship_pos );
				break;
			}
		}

		return new_ship.transform.position;
	}

	//ドラッグで建造モードへ
	public void BuildTempUserShipDragOut(long user_ship_id, Vector2 pos)
	{
		// Ignores a drag-out that starts while a dragged ship is already being placed.
		if( m_set_mode == FormationSetMode.DRAG_BUILD )
		{
			// 既にそのモードだったら処理飛ばす(さっきドラッグしたのを保存しようとして素早くドラッグしたとき用)
			return;
		}
		
		var s = InstantiateSimShip();
		Vector3 ship_pos = Vector3.zero;
		// A miss leaves ship_pos at zero; either way y is forced to 0 so the ship sits on the
		// ground plane.
		if( !TryGetScreenToOceanPoint( pos, out ship_pos ) ){
			Debug.Log( "ship_pos error");
		}
		ship_pos.y = 0;
		s.LoadSimShip( m_ship_list.Count, user_ship_id, ship_pos );
		s.transform.localPosition = ship_pos;
		s.m_is_temp = true;
		m_ship_list.Add(s);
		SelectSimShip(s);

		// The UI receives the selection and whether the starting spot is free before the mode
		// switches to DRAG_BUILD.
		m_sim_main.GetSimUI.m_fleet_set_ui.OnSelectShip( m_selected_sim_ship, IsNotOverlapOtherShip( m_selected_sim_ship ) );
		m_sim_main.GetSimUI.m_sim_arrow.OnSelectShip( m_selected_sim_ship );
		m_sim_main.GetSimUI.SetFleetSetTapEvent();

		ChangeFormationSetMode( FormationSetMode.DRAG_BUILD );
	}

	private SimShip InstantiateSimShip()
	{
		var prefab = SceneManager.Instantiate( m_sim_ship_prefab ) as GameObject;
		prefab.transform.parent = gameObject.transform;
		var sim_ship = prefab.GetComponent<SimShip>();
		return sim_ship;
	}
	#endregion
	//仮建造中に削除した場合
	public void DestroyTempUserShip(){
		if( m_selected_sim_ship != null ){
			// Only temporary ships are destroyed; a stored ship stays selected until NONE clears
			// it.
			if( m_selected_sim_ship.m_is_temp ){
				m_ship_list.Remove( m_selected_sim_ship );
				GameObject.Destroy( m_selected_sim_ship.gameObject );
			}
		}

		ChangeFormationSetMode( FormationSetMode.NONE );
	}

    /// <summary>
    /// 建造ボタンを押下後
    /// </summary>
    public void BuildParmanentUserShip(){
		// On overlap CanBuild shows the error and the temporary ship is discarded.
		if( !CanBuild( m_selected_sim_ship ) ){
			DestroyTempUserShip();
			return;
		}

		// 建造波の演出
		m_selected_sim_ship.PlayWakeEffect();
		// Records the current local position through SetShipPos; StartBuildUserShip sends
		// m_ship_pos to the server.
		m_selected_sim_ship.SetShipPos (m_selected_sim_ship.transform.localPosition);

        //request
        StartCoroutine(StartBuildUserShip(m_selected_sim_ship));

        ChangeFormationSetMode(FormationSetMode.NONE);
    }

	private bool CanBuild( SimShip sim_ship ){
		if( !IsNotOverlapOtherShip( sim_ship ) ){
			SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get( "SHIP_PLACEMENT_ERROR_PLACE_POINT" ) );
            return false;
		}

		return true;
    }

	public string[] GetMovedShipList()
	{
		if( m_moved_ship_list != null )
		{
			// Builds three parallel arrays: index i of the ids, x and z arrays all belong to the
			// same ship.
			int user_num = m_moved_ship_list.Count;
			ConnectBase connect = new ConnectBase();
			if( user_num > 0 )
			{
				long[] users = new long[user_num];
				int[] user_pos_x = new int[user_num];
				int[] user_pos_y = new int[user_num];
				for( int i = 0; i < user_num; i++ )
				{
					users[i]		= m_moved_ship_list[i].m_user_ship_id;
					user_pos_x[i]	= (int)m_moved_ship_list[i].m_ship_pos.x;
					user_pos_y[i]	= (int)m_moved_ship_list[i].m_ship_pos.z;
				}
				string[] users_pos = new string[3]
				{
					connect.GetUnderScoreString<long>( users )
					, connect.GetUnderScoreString<int>( user_pos_x )
					, connect.GetUnderScoreString<int>( user_pos_y )
				};

				// Cleared after building the result so each move is reported once; null is
				// returned when nothing moved.
				m_moved_ship_list = null;
				return users_pos;
			}
		}
		return null;
	}

	/// <summary>
	/// 艦機の建造
	/// </summary>
	private IEnumerator StartBuildUserShip( SimShip ship ){

		// プレイヤー側のデータ補正
		var dic_key = ship.m_user_ship_id;
		// Raises the stored level before the request is sent.
		UserDataManager.Ships[dic_key].level++;

		m_sim_main.GetSimUI.m_sim_main_ui.DisableBuildButton();

        m_sim_main.m_sim_com.UpgradeUserShip( ship.m_user_ship_id , (int)ship.m_ship_pos.x , (int)ship.m_ship_pos.z );
		// Polls once per frame until the request completes, then levels up the SimShip.
		while( !m_sim_main.m_sim_com.isDone ){
			yield return null;
		}

		ship.LevelUp();
	}

	/// <summary>
	/// 艦機のアップグレード
	/// </summary>
	/// <param name="ship">Ship.</param>
	public void StartUpgradeUserShip( SimShip ship, System.Action completed = null )
	{
		// 図面が足りる状態か確認
		if( SimFunc.IsHaveEnoughDrawing( ship.m_ship_id, ship.m_ship_level ) )
		{
			UpgrageShip( ship, completed );
		}
		else
		{
			// 図面が足りない
			SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get("SHIP_UPGRADE_SHORTAGE_DRAWING") );
		}
	}

	private void UpgrageShip( SimShip ship, System.Action completed = null )
	{
		// Dropped from the moved list because the upgrade request itself carries the ship's
		// position.
		if( m_moved_ship_list != null && m_moved_ship_list.Contains( ship ) )
		{
			m_moved_ship_list.Remove( ship );
		}

		SvShipLevelData next_ship_level_data = ship.m_sv_ship_level_data_next;
		ResourceConsumeManager.Consume(
			ConsumeType.Gold,
			next_ship_level_data.gold,
			null,
			true,
			GameUpgradeUserShipRequest.Create( ship.m_user_ship_id , (int)ship.m_ship_pos.x , (int)ship.m_ship_pos.z ) ,
			(success, response)=>
			{
				// Nothing happens on failure. On success the first returned ship is merged,
				// drawings are consumed, completed runs, all ships are repositioned, and the
				// camera centers on the upgraded ship.
				if( success )
				{
					// 返信エコー上からとってきて、データの整合性チェックして、最終的に保存
					GameUpgradeUserShipResponse result = (GameUpgradeUserShipResponse)response;
					SvShipAllData after_data = result.ships[0];
					if( after_data != null )
					{
						// UserDataManagerにもあるデータだが、お互いの変化部分が違うのでマージする
						SvShipAllData before_data = UserDataManager.Ships[after_data.key];
						after_data.soldiers = before_data.soldiers;	// サーバと古いデータの兵数は一致してるので、古いデータのほうを採用する
						UserDataManager.UpdateShip( after_data );	// マージが終わったらUserDataManagerにそのデータで更新

						// 図面を減らす
						ConsumeDrawing( after_data.ship_id, after_data.level );
					}

					if( completed != null )
					{
						completed();
					}

					StartCoroutine( m_sim_main.m_sim_com.MoveAllUserShip() );

                    ship.LevelUp();
					m_sim_main.GetCamera.MoveHorizontal( ship.transform.position, m_sim_main.GetCamera.transform.rotation, m_sim_main.GetCamera.camera.orthographicSize, 0.2f, UITweener.Method.EaseInOut );
				}
			},
			null
		);
	}

	private void ConsumeDrawing( int ship_id, int next_level )
	{
		// Drawing cost comes from the data of the level now reached; if the player has no drawing
		// entry, nothing is subtracted.
		SvShipLevelData level_data = BaseDataManager.GetSvShipLevelData( ship_id , next_level );
		SvItemData item_data = UserDataManager.GetItemData( ItemType.DRAWING, ship_id );
		if( item_data != null )
		{
			item_data.num -= level_data.req_drawings;
		}
	}

	//艦隊ビルドのパラメータ変更
	public void ImmediatelyBuild(SimShip select_ship)
	{
		// 建造途中の場合
		SetBuildGauge( select_ship.gameObject, 0, 0 );
		select_ship.LevelUp();
		ChangeFormationSetMode(FormationSetMode.NONE);
	}

	public void CancelUserShip( SimShip select_ship )
	{
		// 建造中の場合
		if( UserDataManager.Ships[select_ship.m_user_ship_id].is_building == 1 )
		{
			CancelUserShip( select_ship.m_user_ship_id );

            SvShipLevelData level_data = select_ship.m_sv_ship_level_data_next;

			if( level_data != null )
			{
				UserDataManager.Param.gold += ( level_data.gold/2 );	// 費用半分
			}

			SimFunc.GetShipAllData( select_ship.m_user_ship_id ).last_build_end_time = 0;
			SimFunc.GetShipAllData( select_ship.m_user_ship_id ).is_building = 0;
			SetBuildGauge( select_ship.gameObject , 0 , 0 );
		}
		ChangeFormationSetMode( FormationSetMode.NONE );
	}

	private void CancelUserShip( long user_ship_id )
	{
		m_sim_main.m_sim_com.CancelUserShip( user_ship_id );
	}

	public void SetBuildGauge( GameObject target , float max, float now)
	{
		m_sim_main.GetSimUI.m_sim_build_product.SetBuildGauge( target , max, now );
	}

	#endregion

	/// <summary>
	/// タップの通知（FleetSetクラスで判定した結果を通知）
	/// </summary>
	public void OnTap(Vector2 pos)
	{
		// Each input call goes to whichever handler the current mode installed; handlers can be
		// null because ChangeFormationSetMode clears them.
		if (onTapEvent != null)
		{
			onTapEvent(pos);
		}
	}

	/// <summary>
	/// スワイプ（ドラッグ）の通知
	/// </summary>
	public void OnDragMove(Vector2 pos, Vector2 delta)
	{
		if (onDragMoveEvent != null)
		{
			onDragMoveEvent(pos, delta);
		}
    }

	/// <summary>
	/// ドラッグの終了通知
	/// </summary>
	public void OnDragEnd(Vector2 end_pos)
	{
		if (onDragEndEvent != null)
		{
			onDragEndEvent(end_pos);
		}
	}

    /// <summary>
    /// 長押し通知（短い時間の長押しは判定しない）
    /// </summary>
    public void OnLongPress(Vector2 pos)
	{
		if (onLongPressEvent != null)
		{
			onLongPressEvent(pos);
		}
	}

	/// <summary>
	/// Unlike the other callbacks, this one also passes on the finger index.
	/// </summary>
	public void OnPress(int fingerIndex, Vector2 fingerPos)
	{
		if (onPressEvent != null) {
			onPressEvent( fingerIndex, fingerPos );
		}
	}
}
