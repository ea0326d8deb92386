/*
 * Dialog that shows a landmark building's name with an icon tag. Open builds it from a prefab,
 * fills the title and name, stores an optional reply callback and opens it; the OK button and
 * Close both report through that callback before the window closes.
 */
using UnityEngine;
using System;

/// <summary>
/// ランドマークを手に入れたときに表示する用
/// </summary>
public class MapLandmarkGotWindow : WindowContentBase
{
	public event Action<WindowResponse.Reply> eventWindowResponce;

    [SerializeField] protected UICustomLabel m_landmark_name;

    [SerializeField] protected UIEventListener m_ok_button;


	protected override void Awake()
	{
		// Assignment replaces any existing click handler and happens before the base setup runs.
		m_ok_button.onClick = OnClickOK;
		base.Awake();
	}

	protected override void OnOpend()
	{
		base.OnOpend();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		// The window is destroyed on close, which also clears the callback so it cannot fire
		// afterwards.
		DestroyWindow();
	}

	public override void DestroyWindow()
	{
		base.DestroyWindow();
		eventWindowResponce = null;
	}

	public static MapLandmarkGotWindow Open(int landmark_id, Action<WindowResponse.Reply> closed)
	{
		const string PREFAB_PATH = "Assets/Resources/Prefabs/Interfaces/Map/questclear_landmark_window.prefab";
		MapLandmarkGotWindow window = Create<MapLandmarkGotWindow>(PREFAB_PATH, PANEL_TYPE.UI_DIALOG);

		window.m_window.TitleText = Localization.Get("QUEST_GOT_LANDMARK_DETAIL_TITLE");

		window.SetupInfo(landmark_id);

		if(closed != null)
		{
			window.eventWindowResponce = closed;
		}

		window.Open();

		return window;
	}

	/// <summary>
	/// The callback, if one was passed, runs before the window closes.
	/// </summary>
	public override void Close()
	{
		if(this.eventWindowResponce != null)
		{
			// The callback receives Deny here, including when the window is closed through the OK
			// button.
			this.eventWindowResponce(WindowResponse.Reply.Deny);
		}
		this.m_window.Close();
	}

	public void SetupInfo(int landmark_id)
	{
        m_landmark_name.SetTagText("<icon=font_building_icon_20>" + ItemUtil.GetItemName( ItemTable.eTYPE.BUILDING, landmark_id ));
	}

	private void OnClickOK(GameObject go)
	{
		SeManager.PlaySelect();
		Close();
	}
}
