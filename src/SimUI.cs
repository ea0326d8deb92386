/*
 * Sets up the simulation screen's UI windows and routes taps. Load creates the fleet, building and
 * main UI prefabs inside a "sim" group and then fetches and loads their components. Init registers
 * OnTap, which ignores taps on UI, raycasts into the scene and forwards the hit object's tap. The
 * Set…TapEvent methods clear every SimTapManager handler, then install those of the current mode.
 */
using UnityEngine;

public class SimUI : MonoBehaviour {

	public SimTapManager	m_tap_manager;		// タップ管理
	public  GameCamera  	m_camera;		    // シーンのカメラ
	public  SimCharaUI		m_chara_ui;			// キャラUI
	public  SimPubUI		m_pub_ui;			// 酒場UI
    public  FleetSetUI      m_fleet_set_ui;     // 艦隊管理UI
    public  SimBuildingSetUI m_building_set_ui; // 施設設置UI
    public  SimArrow        m_sim_arrow;        // 矢印
    public  SimBuildProduct m_sim_build_product;    // 施設生産アイテム
    public  FleetSetManager m_fleet_set_manager;
    public  ShipInfoWindow  m_ship_info_window;     // 艦船情報ウィンドウ
    public  HeroListWindowNew m_hero_list_new;
    public  SimMainUI       m_sim_main_ui;

	public void Load(){
		m_chara_ui.Load();
		m_pub_ui.Load();
        
        // ロードする個所注意
        UIManager.BeginGroup("sim");
        // These three are created between BeginGroup and EndGroup, along with the two windows
        // below, while their components are fetched and loaded only after the group is closed.
        GameObject fleetSetUiObj  = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Sim/FleetSetUI.prefab",       PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center, null);
        GameObject BuildingSetObj = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Sim/SimBuildingSetUI.prefab", PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center, null);
        GameObject SimMainUiObj   = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Sim/sim_main_ui.prefab",      PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center, null);
        
        m_hero_list_new            = HeroListWindowNew.Create();
        // The hero list's full window starts hidden.
        m_hero_list_new.m_full_window.gameObject.SetActive(false);
        
        m_ship_info_window         = ShipInfoWindow.Create();
        UIManager.EndGroup();
        
        m_fleet_set_ui        = fleetSetUiObj.GetComponent<FleetSetUI>();
        m_fleet_set_ui.Load();
        
        m_sim_main_ui         = SimMainUiObj.GetComponent<SimMainUI>();
        m_sim_main_ui.Load();
        
        m_building_set_ui     = BuildingSetObj.GetComponent<SimBuildingSetUI>();
        m_building_set_ui.Load();
        
		m_sim_arrow.Load();
        m_sim_build_product.Load();
        // Must be set before SetFleetSetTapEvent runs, since that method reads its handlers.
        m_fleet_set_manager = SimMain.GetSimMain().GetFleetSetManager;
	}
    
	public void Init(){
		SetSimUITapEvent();
	}
    
    public void Exec(){
    }
    
	public void OnTap(Vector2 pos){
        // Taps that land on UI are consumed there and never reach the scene.
        if(UIManager.IsHit(ref pos)){
            return;
        }
        
        RaycastHit 		hit;
        Ray    ray          = Camera.main.ScreenPointToRay(pos);
        // As a bit mask, 131072 is 1 << 17, so the ray below only hits colliders on layer 17.
        LayerMask ignore    = 131072;
        if(Physics.Raycast(ray, out hit, Mathf.Infinity, ignore)){
			GameObject game_object	= hit.collider.gameObject;
			SimTapObject sim_object	= game_object.GetComponent<SimTapObject>();
            
            // Passing -1 as the type never equals OBJECT, so every hit first cancels all building
            // state, with the tapped object passed along.
            OnCancelEvent((TAP_OBJ_TYPE)(-1), sim_object);
            
            // CHARA taps do nothing here, while SHIP, OBJECT and SHIP_OBJECT all forward to the
            // object's own OnTapEvent.
            switch(sim_object.m_obj_type){
			case TAP_OBJ_TYPE.CHARA:
				break;
            case TAP_OBJ_TYPE.SHIP:
                sim_object.OnTapEvent();
                break;
            case TAP_OBJ_TYPE.OBJECT:
            case TAP_OBJ_TYPE.SHIP_OBJECT:
				sim_object.OnTapEvent();
                break;
			}
            
            // Any scene hit also closes an open ship-build menu and replays the main UI tweens.
            if(m_sim_main_ui.BuildShipSelectMenu != null){
                m_sim_main_ui.BuildShipSelectMenu.CloseAndDestroy();

                // UI表示
                m_sim_main_ui.PlayAllTween(true, 0.0f);
            }
		}
        else{
			// A miss cancels with no object.
			OnCancelEvent((TAP_OBJ_TYPE)(-1), null);
		}
	}

	// キャンセル処理
	private void OnCancelEvent(TAP_OBJ_TYPE type, SimTapObject tap_obj){
		// Only an OBJECT type skips the cancel.
		if(type != TAP_OBJ_TYPE.OBJECT) {
			SimMain.GetSimMain().GetBuildingManager.OnCancelAll(tap_obj);
		}
	}

	public void InitTapEvent(){
		m_tap_manager.onTapEvent			= null;
		m_tap_manager.onDragMoveEvent		= null;
		m_tap_manager.onDragEndEvent		= null;
		m_tap_manager.onLongPressEvent		= null;
		m_tap_manager.onPressEvent			= null;
		m_tap_manager.onReleaseEvent		= null;
	}

	// シーンのUIであるタップ管理のイベントを登録する.
	public void SetSimUITapEvent(){
		// Clearing first ensures no handler from the previous mode stays active.
		InitTapEvent();
		m_tap_manager.onTapEvent			= this.OnTap;
	}

	// チャラUIに移った時のタップ管理のイベントを登録する.
	public void SetCharaUITapEvent(){
		InitTapEvent();
		// In the character UI only drag-move is handled, so taps do nothing there.
		m_tap_manager.onDragMoveEvent		= m_chara_ui.OnDragMove;
	}

    // 艦隊管理UIに移った時のタップ管理
    public void SetFleetSetTapEvent(){
        InitTapEvent();
    	m_tap_manager.onTapEvent			= m_fleet_set_manager.OnTap;
        m_tap_manager.onDragMoveEvent		= m_fleet_set_manager.OnDragMove;
        m_tap_manager.onDragEndEvent		= m_fleet_set_manager.OnDragEnd;
        m_tap_manager.onLongPressEvent		= m_fleet_set_manager.OnLongPress;
        // Release is left null in fleet mode.
        m_tap_manager.onPressEvent			= m_fleet_set_manager.OnPress;
    }

    // 画面上のタッチ座標を3D座標に変換して返す
    public Vector3 CalcScreen2SimGroundPos(Vector2 pos_2d){
        // Without a hit the result stays Vector3.zero, and unlike OnTap this ray uses no layer
        // mask.
        Vector3 ret = Vector3.zero;
        
        Ray    ray = Camera.main.ScreenPointToRay(pos_2d);
        RaycastHit 	hit;
        if(Physics.Raycast(ray, out hit, Mathf.Infinity)){
            ret = hit.point;
        }
        
        return ret;
    }
}
