/*
 * A dialog that lists the open map areas as cells and reports the chosen one through a callback.
 * Open creates the window, installs any opened and closed callbacks, builds the cells through Set
 * and then shows the window. Pressing a cell plays a sound and sends JumpArea with the area's
 * index. On close, the closed callback receives m_reply and the window is destroyed.
 */
using System;
using UnityEngine;

public class MapAreaSelectWindowResponse
{
	public enum Reply
	{
		Close = 0,
		JumpArea = 1,
	}

	/// <summary>
	/// Both default to no-op delegates, so they can be invoked without null checks when the caller
	/// supplies none.
	/// </summary>
	public System.Action eventOpend = () => { };
	public System.Action<Reply> eventClosed = (Reply rep) => { };
}


public class MapAreaSelectWindow : WindowContentBase
{
	/// <summary>
	/// new Reply() yields Close, the zero value.
	/// </summary>
	protected MapAreaSelectWindowResponse.Reply m_reply = new MapAreaSelectWindowResponse.Reply();

	public abstract class MapAreaSelectWindowDetail
	{
		protected Action<MapAreaSelectWindowResponse.Reply, int> eventReply;

		public abstract void Initialize(Action<MapAreaSelectWindowResponse.Reply, int> callback);

		protected abstract void OnClicked(UnityEngine.GameObject go);
	}

	[System.Serializable]
	public class MapAreaSelectInfo : MapAreaSelectWindowDetail
	{
		public UIEventListener[] m_button_start;

		public override void Initialize(Action<MapAreaSelectWindowResponse.Reply, int> callback)
		{
			eventReply = callback;
			foreach (UIEventListener btn in m_button_start)
			{
				if (btn != null)
				{
					btn.onClick = OnClicked;
				}
			}
		}

		/// <summary>
		/// Finds the pressed button by instance ID. index counts every slot, null ones included, so
		/// it equals the area index. For example, if areas 0 and 2 are open, clicking the second
		/// cell reports 2.
		/// </summary>
		protected override void OnClicked(UnityEngine.GameObject go)
		{
			int index = 0;
			foreach (UIEventListener btn in m_button_start)
			{
				if (btn != null && go.GetInstanceID() == btn.gameObject.GetInstanceID())
				{
					SeManager.PlaySelect();
					eventReply(MapAreaSelectWindowResponse.Reply.JumpArea, index);

					break;
				}

				++index;
			}
		}
	}

	public MapAreaSelectInfo map_area_info;
	public UnityEngine.GameObject m_grid;
	protected MapAreaSelectWindowResponse m_response = new MapAreaSelectWindowResponse();
	
	private void CreateCell(MapArea[] areas)
	{
		// Sized to all areas; closed areas leave null slots so that button positions line up with
		// area indices.
		map_area_info.m_button_start = new UIEventListener[areas.Length];
		Transform grid_transform = m_grid.transform;
		UnityEngine.GameObject cell_obj = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/area_jump_cell.prefab") as UnityEngine.GameObject;
		for ( int i = 0; i < areas.Length; i++)
		{
			if( areas[i].IsOpen() )
			{
				UnityEngine.GameObject cell = SceneManager.Instantiate(cell_obj) as UnityEngine.GameObject;
				Transform cell_tra = cell.transform;
				cell_tra.parent = grid_transform;
				cell_tra.localPosition = new UnityEngine.Vector3(0,0,0);
				cell_tra.localScale = new UnityEngine.Vector3(1,1,1);

				MapAreaJumpCell jump_cell = cell.GetComponent<MapAreaJumpCell>();
				jump_cell.m_title.text = areas[i].GetTitle();
				jump_cell.m_product_gold.SetTagText("<icon=font_gold_icon_24>" + areas[i].GetProductGold() + "/h");
				jump_cell.m_product_food.SetTagText("<icon=font_food_icon_24>" + areas[i].GetProductFood() + "/h");
				// The quest helpers receive i + 1, a 1-based area number, while SetBG takes the
				// 0-based index.
				jump_cell.m_complete_icon.enabled = QuestUtil.IsAreaComplete(i + 1);
				jump_cell.m_badge.SetActive( QuestUtil.HasNextQuest(i + 1) );
				jump_cell.SetBG(i);
				map_area_info.m_button_start[i] = cell.GetComponent<UIEventListener>();
			}
		}
	}

	/// <summary>
	/// CreateCell must run before Initialize so that the listeners exist when the click handler is
	/// attached.
	/// </summary>
	public void Set( MapArea[] area, Action<MapAreaSelectWindowResponse.Reply, int> selected)
	{
		m_window.TitleText = Localization.Get("MAP_UI_CHANGE_AREA");
		var map_area = map_area_info as MapAreaSelectWindowDetail;
		CreateCell(area);
		map_area.Initialize( selected);
	}

	protected override void OnOpend()
	{
		base.OnOpend();
		m_response.eventOpend();
	}

	/// <summary>
	/// The closed callback runs before the window is destroyed.
	/// </summary>
	protected override void OnClosed()
	{
		base.OnClosed();
		m_response.eventClosed(m_reply);

		DestroyWindow();
	}

	/// <summary>
	/// Callbacks passed as null keep the no-op defaults. Set runs before Open so the cells exist
	/// when the window appears.
	/// </summary>
	public static MapAreaSelectWindow Open( MapArea[] area, Action<MapAreaSelectWindowResponse.Reply, int> selected, Action opend, Action<MapAreaSelectWindowResponse.Reply> closed)
	{
		var window = WindowBase.Create<MapAreaSelectWindow>("Assets/Resources/Prefabs/Interfaces/Common/cell01_scroll_view.prefab",
							PANEL_TYPE.UI_DIALOG, UIAnchor.Side.BottomLeft, null);

		if (opend != null)
		{
			window.m_response.eventOpend = opend;
		}
		if (closed != null)
		{
			window.m_response.eventClosed = closed;
		}

		window.Set(area, selected);
		window.Open();

		return window;
	}

}
