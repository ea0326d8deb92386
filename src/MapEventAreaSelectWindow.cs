/*
 * Builds and runs the dialog listing extra map areas. It adds a regular cell for each of areas 100
 * and 200 the user has unlocked, and a special cell for each active advent or travel campaign
 * whose series' first area is unlocked. Each cell is a prefab instance parented to the grid, and a
 * click plays the select sound and loads the matching map scene. Open creates the window, stores
 * the close callback, fills it and shows it; closing reports to the response, calls the callback
 * and destroys the window.
 */
using System.Collections.Generic;
using UnityEngine;
public class MapEventAreaSelectWindow:WindowContentBase {
	public UIGrid m_grid;
	protected MapAreaSelectWindowResponse m_response=new MapAreaSelectWindowResponse();
	protected MapAreaSelectWindowResponse.Reply m_reply;
	private System.Action<WindowResponse.Reply> m_closed;
	private GameObject CreateCell(GameObject prefab) {
		GameObject cell;
		Transform parent;
		parent=m_grid.transform;
		cell=SceneManager.Instantiate(prefab) as GameObject;
		Transform cellTransform=cell.transform;
		// The cell is parented to the grid with position and scale reset, so the grid decides its
		// layout when it repositions.
		cellTransform.parent=parent;
		cellTransform.localPosition=new Vector3(0,0,0);
		cellTransform.localScale=new Vector3(1,1,1);
		return cell;
	}
	private void CreateRegularCell(GameObject prefab,string title,int bg_index,bool badge,bool tutorial_lock,UIEventListener.VoidDelegate clicked) {
		GameObject cellObject;
		MapRegularEventAreaCell cell;
		cellObject=CreateCell(prefab);
		cell=cellObject.GetComponent<MapRegularEventAreaCell>();
		cell.m_title.text=title;
		cell.m_badge.gameObject.SetActive(badge);
		// Only the expedition cell passes true here.
		cell.m_tutorial_lock.enabled=tutorial_lock;
		cell.SetBG(bg_index);
		UIEventListener.Get(cellObject).onClick=clicked;
	}
	private void CreateSpecialCell(GameObject prefab,string title,long time_limit,string bg_tex,bool badge,UIEventListener.VoidDelegate clicked) {
		GameObject cellObject;
		MapSpecialEventAreaCell cell;
		cellObject=CreateCell(prefab);
		cell=cellObject.GetComponent<MapSpecialEventAreaCell>();
		cell.m_title.text=title;
		cell.m_badge.gameObject.SetActive(badge);
		// The campaign end time is converted and then formatted with a localized date pattern.
		cell.m_time_limit.text=TimeUtil.GetDateTime(time_limit,true).ToString(Localization.Get("MAP_UI_SPECIAL_EVENT_EXPIRE"));
		cell.SetBG(bg_tex);
		UIEventListener.Get(cellObject).onClick=clicked;
	}
	public void Set() {
		m_window.TitleText=Localization.Get("MAP_UI_EVENT_AREA");
		GameObject regularPrefab=(GameObject)ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/event_area_regular_cell.prefab");
		GameObject specialPrefab=(GameObject)ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/event_area_special_cell.prefab");
		if(UserDataManager.Areas.ContainsKey(100)) {
			// The event cell's badge shows when QuestUtil reports a friend share.
			CreateRegularCell(regularPrefab,DataTableManager.GetData<MapArea>(100).GetTitle(),0,QuestUtil.HasFriendShare(),false,new UIEventListener.VoidDelegate(OnClickEventArea));
		}
		if(UserDataManager.Areas.ContainsKey(200)) {
			CreateRegularCell(regularPrefab,DataTableManager.GetData<MapArea>(200).GetTitle(),1,false,true,new UIEventListener.VoidDelegate(OnClickExpeditionArea));
		}
		SvCampaignData campaign;
		// The campaign must both exist and be valid; param1 selects the series, and the cell needs
		// that series' first area to be unlocked.
		if(CampaignUtil.HasCampaign(out campaign,CampaignTypeDef.AREA_ADVENT_OPEN)&&CampaignUtil.IsCampaignValid(CampaignTypeDef.AREA_ADVENT_OPEN)) {
			MapSeries series=DataTableManager.GetData<MapSeries>(campaign.param1);
			int firstAreaId=series.GetIds()[0];
			if(UserDataManager.Areas.ContainsKey(firstAreaId)) {
				MapArea area=DataTableManager.GetData<MapArea>(firstAreaId);
				// Advent cells open the same event map scene as area 100.
				CreateSpecialCell(specialPrefab,area.GetTitle(),campaign.end,area.GetBanner(),false,new UIEventListener.VoidDelegate(OnClickEventArea));
			}
		}
		if(CampaignUtil.HasCampaign(out campaign,CampaignTypeDef.AREA_TRAVEL_OPEN)&&CampaignUtil.IsCampaignValid(CampaignTypeDef.AREA_TRAVEL_OPEN)) {
			MapSeries series=DataTableManager.GetData<MapSeries>(campaign.param1);
			int firstAreaId=series.GetIds()[0];
			if(UserDataManager.Areas.ContainsKey(firstAreaId)) {
				MapArea area=DataTableManager.GetData<MapArea>(firstAreaId);
				CreateSpecialCell(specialPrefab,area.GetTitle(),campaign.end,area.GetBanner(),false,new UIEventListener.VoidDelegate(OnClickTravelArea));
			}
		}
		// Asks the grid to lay out the new cells on its next update.
		m_grid.repositionNow=true;
	}
	private void OnClickEventArea(GameObject go) {
		SeManager.PlaySelect();
		SceneManager.ChangeScene("event_map",SceneManager.Type.Object,true,true,false,true,true,true,new KeyValuePair<string,object>[0]);
	}
	private void OnClickExpeditionArea(GameObject go) {
		SeManager.PlaySelect();
		SceneManager.ChangeScene("expedition_map",SceneManager.Type.Object,true,true,false,true,true,true,new KeyValuePair<string,object>[0]);
	}
	private void OnClickTravelArea(GameObject go) {
		SeManager.PlaySelect();
		SceneManager.ChangeScene("travel_map",SceneManager.Type.Object,true,true,false,true,true,true,new KeyValuePair<string,object>[0]);
	}
	override protected void OnOpend() {
		// The event-area tutorial is requested each time the window opens.
		TutorialManager.RequestTutorial_Ingame(new TutorialIngameDef[] {
			TutorialIngameDef.MAP_EventArea
		});
		base.OnOpend();
		m_response.eventOpend();
	}
	override protected void OnClosed() {
		base.OnClosed();
		m_response.eventClosed(m_reply);
		if(m_closed!=null) {
			// The callback always gets Deny, whatever reply was recorded.
			m_closed(WindowResponse.Reply.Deny);
		}
		DestroyWindow();
	}
	public static MapEventAreaSelectWindow Open(System.Action<WindowResponse.Reply> closed) {
		MapEventAreaSelectWindow mapEventAreaSelectWindow;
		mapEventAreaSelectWindow=Create<MapEventAreaSelectWindow>("Assets/Resources/Prefabs/Interfaces/Map/event_area_select_window.prefab",PANEL_TYPE.UI_DIALOG,UIAnchor.Side.BottomLeft,null);
		mapEventAreaSelectWindow.m_closed=closed;
		// Set runs before Open, so the cells exist when the window opens.
		mapEventAreaSelectWindow.Set();
		mapEventAreaSelectWindow.Open();
		return mapEventAreaSelectWindow;
	}
}
