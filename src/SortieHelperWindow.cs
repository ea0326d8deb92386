/*
 * Dialog for picking one helper from a friend list. Open loads the prefab, builds one
 * SortieHelperCell per friend, registers the optional callback and resets the choice to -1; a cell
 * tap stores that cell's index and calls Close, which reports the index to the callback before
 * closing the frame. OnClosed then destroys the window, and DestroyWindow drops the callback.
 */
using UnityEngine;

public class SortieHelperWindow : WindowContentBase
{
	[SerializeField] protected Transform	m_list_root;

	public event System.Action<int> eventWindowResponce;

	/// <summary>
	/// Position in the friends array passed to Open, or -1 while nothing has been picked, so
	/// closing without a tap reports -1.
	/// </summary>
	int		m_selected;

	protected override void Awake()
	{
		base.Awake();
	}
	protected override void OnOpend()
	{
		base.OnOpend();
	}

	/// <summary>
	/// 閉じられた時
	/// </summary>
	protected override void OnClosed()
	{
		base.OnClosed();
		DestroyWindow();
	}

	/// <summary>
	/// エリかな
	/// ここで処理するのは不適切かも
	/// </summary>
	public override void DestroyWindow()
	{
		base.DestroyWindow();
		// Clearing the event stops the destroyed window from keeping the caller's callback alive.
		eventWindowResponce = null;
	}

	public static SortieHelperWindow Open(SvFriendProfileData[] friends, int current, System.Action<int> closed = null)
	{
		SortieHelperWindow window = WindowBase.Create<SortieHelperWindow>("Assets/Resources/Prefabs/Interfaces/Common/sortie_helper_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
		window.SetupInfo(friends, current);
		if (closed != null)
		{
			window.eventWindowResponce = closed;
		}
		window.m_selected = -1;
		window.Open();
		return window;
	}

	/// <summary>
	/// The callback, if one was passed, runs before the frame closes.
	/// </summary>
	public override void Close()
	{
		if (eventWindowResponce != null)
		{
			eventWindowResponce(m_selected);
		}
		m_window.Close();
	}

	public void SetupInfo(SvFriendProfileData[] friends, int current)
	{
		// キャプション設定
		m_window.TitleText = Localization.Get("SORTIE_SELECT_CAPTION_HELPER_SELECT");

		// ボタンを生成して設定していく
		GameObject cell_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Common/sortie_helper_button_cell.prefab") as GameObject;

		// IconExtend_TouchInfoFrame は放置すると上から来る
		UIPanel cwin = NGUITools.FindInParents<UIPanel>(m_window.gameObject);
		// Info frames opened from icons in this list get a panel depth one above the window's own
		// panel.
		IconExtend_TouchInfoFrame.SetPanelDepth(cwin.depth + 1);

		int idx = 0;
		foreach (SvFriendProfileData friend in friends)
		{
			GameObject insobj = SceneManager.Instantiate(cell_prefab) as GameObject;
			SortieHelperCell insobj_item = insobj.GetComponent<SortieHelperCell>();
			// idx follows the array order, so the index OnClickFriend later reports maps straight
			// back to friends[idx].
			insobj_item.SetData(friend, idx, false, OnClickFriend);

			Transform ti = insobj.transform;
			ti.parent = m_list_root;
			ti.localPosition = Vector3.zero;
			ti.localRotation = Quaternion.identity;
			ti.localScale = Vector3.one;

			++idx;
		}

		UIGrid grid = m_list_root.GetComponent<UIGrid>();
		// Repositioning is requested once, after every cell is parented, so the grid lays them out
		// together.
		grid.repositionNow = true;
	}

	// 選択した
	void OnClickFriend(GameObject go)
	{
		var item_cell = go.GetComponent<SortieHelperCell>();
		m_selected = item_cell.m_index;

		SeManager.PlaySelect();
		Close();
	}
}
