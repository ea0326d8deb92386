/*
 * Shows the ships gained from a quest one at a time. Open creates the dialog, stores the ids,
 * shows the first ship and disables the close button. It then points every close button at
 * OnClickOK, as the OK button already is, so each press goes to Close and moves to the next ship.
 * After the last ship, Close either requests the resource ship tutorial for START_RESOURCE_00 or
 * reports Deny and closes. Instance refers to the live window for the static accessors. OnOpend
 * starts a tutorial or a drama chosen by the last quest id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapShipGotWindow : WindowContentBase
{
	public static MapShipGotWindow Instance;
	public event Action<WindowResponse.Reply> eventWindowResponce;

	private int m_ship_num;
	private int m_current_ship;

	private int[] m_ship_ids;

	[SerializeField]
	protected UILabel m_ship_name;
	[SerializeField]
	protected UIEventListener m_ok_button;

	[SerializeField]
	protected AsyncTexture m_ship_texture;

	/// <summary>
	/// Maps a quest id to the drama that OnOpend loads when this window opens after that quest.
	/// </summary>
	private Dictionary<int, string> m_drama = new Dictionary<int, string> {
		{ (int)QuestId.SCOUT_0, "Tutorial/ingame/map_05" },
		{ (int)QuestId.SORTTIE_SELECT_3, "Tutorial/ingame/map_06" },
		{ (int)QuestId.RESOURCE_0, "Tutorial/ingame/map_07" },
		{ (int)QuestId.BATTLE_8, "Tutorial/ingame/map_08" },
		{ (int)QuestId.BATTLE_14, "Tutorial/ingame/map_09" },
		{ (int)QuestId.BATLLE_27, "Tutorial/ingame/map_10" },
		{ (int)QuestId.RESOURCE_21, "Tutorial/ingame/map_11" },
		{ (int)QuestId.BATTLE_19, "Tutorial/ingame/map_12" },
		{ (int)QuestId.BATTLE_31, "Tutorial/ingame/map_13" },
		{ (int)QuestId.BOSS_16, "Tutorial/ingame/map_14" },
		{ (int)QuestId.SORTTIE_SELECT_9, "Tutorial/ingame/map_15" },
		{ (int)QuestId.RESUPPLY_19, "Tutorial/ingame/map_23" }
	};

	public static GameObject GetOkButton()
	{
		// Valid only while Instance is set, which is from Awake until OnDestroy.
		return Instance.m_ok_button.gameObject;
	}

	public static void SetOpenedDelegate(Action opened)
	{
		Instance.m_window.OpenedDelegate += opened;
	}

	protected override void Awake()
	{
		Instance = this;
		m_ok_button.onClick = OnClickOK;
		base.Awake();
	}

	void OnDestroy()
	{
		Instance = null;
	}

	protected override void OnOpend()
	{
		// The SCOUT_1 branch leaves the close button state unchanged, while the other two branches
		// enable it.
		if (QuestUtil.GetLastQuestId() == (int)QuestId.SCOUT_1)
		{
			TutorialManager.RequestTutorial_Ingame(new TutorialIngameDef[] { TutorialIngameDef.MAP_Scout });
		}
		else if(m_drama.ContainsKey(QuestUtil.GetLastQuestId()))
		{
			DramaDataManager.Instance.Load(m_drama[QuestUtil.GetLastQuestId()], true);
			m_window.EnableCloseButton = true;
		}
		else
		{
			m_window.EnableCloseButton = true;
		}
		base.OnOpend();
	}

	protected override void OnClosed()
	{

		base.OnClosed();

		DestroyWindow();
	}

	public override void DestroyWindow()
	{
		base.DestroyWindow();
		// The callback is dropped on destroy, so a later Close cannot report through it.
		eventWindowResponce = null;
	}

	public static MapShipGotWindow Open(int[] ship_ids, Action<WindowResponse.Reply> closed)
	{
		MapShipGotWindow win = WindowBase.Create<MapShipGotWindow>
			("Assets/Resources/Prefabs/Interfaces/Map/questclear_ship_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);

		win.m_window.TitleText = Localization.Get("QUEST_GOT_SHIP_DETAIL_TITLE");


		win.m_ship_ids = ship_ids;
		// ship_ids must not be empty, because element 0 is shown immediately.
		win.m_ship_num = ship_ids.Length;
		win.m_current_ship = 0;

		win.SetupInfo(ship_ids[win.m_current_ship]);

		if (closed != null)
		{
			win.eventWindowResponce = closed;
		}

		win.Open();
		win.m_window.EnableCloseButton = false;

		if (win.m_window.m_CloseButtons != null)
		{
			foreach (UIEventListener btn in win.m_window.m_CloseButtons)
			{
				if (btn != null)
				{
					btn.onClick = win.OnClickOK;
				}
			}
		}
		return win;
	}

	public override void Close()
	{
		// Each press advances by one. With 3 ships, the first two presses show ships 2 and 3, and
		// the third finishes.
		m_current_ship++;

		if (m_current_ship < m_ship_num)
		{
			SetupInfo(m_ship_ids[m_current_ship]);
		}
		else
		{
			// On the tutorial branch the window stays open and no reply is sent.
			if (QuestUtil.GetLastQuestId() == (int)QuestId.START_RESOURCE_00 && TutorialManager.IsIngameTutorialDone(TutorialIngameDef.MAP_ResourceShip) == false)
			{
				TutorialManager.RequestTutorial_Ingame(new TutorialIngameDef[] { TutorialIngameDef.MAP_ResourceShip });
			}
			else
			{
				// The window is closed here only when a callback was supplied;
				// CloseWithoutCallback closes it without a reply.
				if (eventWindowResponce != null)
				{
					eventWindowResponce(WindowResponse.Reply.Deny);
					m_window.Close();
				}
			}
		}
	}

	public void CloseWithoutCallback()
	{
		m_window.Close();
	}

	public void SetupInfo(int ship_id)
	{
		m_ship_name.text = ItemUtil.GetItemName((int)eSpItemKind.eShip, ship_id);

		m_ship_texture.SetTexture(ShipBase.GetShipTexturePath(ship_id,1));
	}

	private void OnClickOK(GameObject go)
	{
		SeManager.PlaySelect();
		Close();
	}
}
