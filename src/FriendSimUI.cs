/*
 * Loads the friend-visit UI and handles taps in the scene. Load builds the main info panel and a
 * ship info window inside one UI group, keeps the panel's FriendSimMainUI, and leaves OnTap as the
 * only tap handler.
 */
using UnityEngine;

public class FriendSimUI : MonoBehaviour
{
	// --------------------------------------
	// SerializeField
	[SerializeField] private SimTapManager      m_tap_manager;


	// フレンドの情報画面
	public FriendSimMainUI      m_friend_sim_main_ui;

	public ShipInfoWindow m_ship_info_window;

	public void Load()
	{
		UIManager.BeginGroup( "sim_friend" );

		// 情報UIロード
		// メインの情報UIはアセットバンドルから読み込むよ。
		GameObject go = UIManager.Create( "Assets/Resources/Prefabs/Interfaces/Sim/friend_sim_main_ui.prefab", PANEL_TYPE.UI_MAIN );

		// 艦船情報
		m_ship_info_window = ShipInfoWindow.Create();

		UIManager.EndGroup();

		m_friend_sim_main_ui = go.GetComponent<FriendSimMainUI>();

		InitTapEvent();

		m_tap_manager.onTapEvent       = OnTap;
	}


	/// <summary>
	/// タップイベントの初期化
	/// </summary>
	public void InitTapEvent()
	{
		// 全部クリアしておく
		m_tap_manager.onTapEvent       = null;
		m_tap_manager.onDragMoveEvent  = null;
		m_tap_manager.onDragEndEvent   = null;
		m_tap_manager.onLongPressEvent = null;
		m_tap_manager.onPressEvent     = null;
		m_tap_manager.onReleaseEvent   = null;
	}

	/// <summary>
	/// タップイベント
	/// </summary>
	/// <param name="pos">Position.</param>
	public void OnTap( Vector2 pos )
	{
		// Taps that hit UI are ignored. Other taps are raycast from the main camera against layer
		// 17 only (mask 1 << 17), and a hit ship opens its info window by user ship id.
		if( UIManager.IsHit( ref pos ) ){
			return;
		}

		RaycastHit hit_info;
		Ray ray = Camera.main.ScreenPointToRay( pos );
		LayerMask layer = (LayerMask)(1 << 17);

		if( Physics.Raycast( ray, out hit_info, Mathf.Infinity, layer ) ){
			GameObject hit_go = hit_info.collider.gameObject;

			SimTapObject tap_obj = hit_go.GetComponent<SimTapObject>();
			TAP_OBJ_TYPE type = tap_obj.m_obj_type;

			switch(type){
			case TAP_OBJ_TYPE.SHIP: OnShipTap(tap_obj); break;
			}
		}
	}

	private void OnShipTap( SimTapObject obj )
	{
		SimShip ship = obj as SimShip;
		m_ship_info_window.OpenWindowFriend( ship.m_user_ship_id, null );
	}

}
