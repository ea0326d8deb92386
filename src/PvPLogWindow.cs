/*
 * Shows PvP battle logs in a two-tab list window, with defence logs on tab 0 and attack logs on
 * tab 1. CreateAndOpen adds this component to a tab-list full window, Load sets up the tabs and
 * their events, and opening the window fires OnOpen, which requests the logs from the server. The
 * response stores both arrays, fills the selected tab and sets the defence tab's new-log badge.
 * Switching tabs rebuilds the list from the stored arrays. Closing sends read marks for new
 * defence logs, refreshes a badge, aborts any pending request and destroys the window object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PvPLogWindow : MonoBehaviour
{
	/// <summary>
	/// This field is public so that PvPLogCell can close the whole window through it.
	/// </summary>
	public ScrollListWithTabWindow m_window;
	private SvPvPBattleAttackLog[] m_logs_attack;
	private SvPvPBattleDefenceLog[] m_logs_defence;
	private GameObject m_log_cell_prefab;
	/// <summary>
	/// The same connector is used for the log fetch and for friend requests, and OnClose aborts it
	/// while a request is running.
	/// </summary>
	private ConnectBase m_Connector = new ConnectBase();

	private int m_defense_new_count;

	/// <summary>
	/// These values are the toggle indexes, in the order that Load sets up the tabs.
	/// </summary>
	private struct TabType
	{
		public const int Defence = 0;
		public const int Attack = 1;
	};

	public static List<long> m_log_read_list = new List<long>();

	public static PvPLogWindow CreateAndOpen()
	{
		var fullWindow = FullWindowBase.CreateContentAndFullWindow(
				"Assets/Resources/Prefabs/Interfaces/Common/common_tab_list.prefab",
				PANEL_TYPE.UI_MAIN
				) as ScrollListWithTabWindow;

		fullWindow.SetDelegate ();

		// The component is added at runtime. Load has to run before Open, because Open and
		// SetActive use the m_window reference that Load assigns.
		var window = fullWindow.gameObject.AddComponent <PvPLogWindow>();
		window.Load ();
		window.SetActive (true);
		window.Open ();
		return window;
	}

	public void Load()
	{
		m_window = GetComponent<ScrollListWithTabWindow>();
		m_window.OpenedDelegate += OnOpen;
		m_window.ClosedDelegate += OnClose;
		m_window.SetDisableDragIfFits(true);
		m_window.SetTabLayout (ScrollListWithTabWindow.TabLayout.Two);
		m_window.SelectToggle (0);
		m_window.SetToggleText (0, Localization.Get ("LOG_TAB_DEFENCE"));	// タブのテキスト
		m_window.SetToggleText (1, Localization.Get ("LOG_TAB_ATTACK"));
		m_window.SetToggleChangeEvent (0, OnClickDefenceLog);		// 防衛ログタブのイベント
		m_window.SetToggleChangeEvent (1, OnClickAttackLog);		// 攻撃ログタブのイベント
		// Both badges show zero until the log response arrives and SetNewMarkNum runs.
		m_window.SetToggleMarkNum (0, 0);
		m_window.SetToggleMarkNum (1, 0);
		m_window.HideCenterLabel ();

		m_log_cell_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/log_cell.prefab") as GameObject;
	}

	public void SetActive(bool is_active)
	{
		m_window.m_full_window.gameObject.SetActive (is_active);
	}

	// ヤメてたら開く
	public void Open()
	{
		SetActive(true);
		m_window.Open();
	}

	// 開いたら
	void OnOpen() 
	{
		// The coroutine only sends the request and ends at once. The results arrive later through
		// CallbackPvPLog.
		StartCoroutine(GetPvPLogRequest());
	}

	// 閉じたら
	void OnClose() 
	{
		// 既読で送信する防衛ログを処理
		if (m_logs_defence != null) {
			// Only non-null entries with is_new equal to 1 are collected, and their ids are sent
			// once when the window closes.
			SvPvPBattleDefenceLog[] log_temp = Array.FindAll(m_logs_defence, i => i != null && i.is_new == 1);	// 新規のログ
			long[] read_ids = Array.ConvertAll(log_temp, i => i.defence_log_id);
			if (0 < read_ids.Length) {
				ReadPvPLogRequest(read_ids);
			}
		}

		//未読バッジ更新
		if(SimNewBadgeManager.Instance != null)
		{
			SimNewBadgeManager.Instance.InvalidateBadge(NewBadgeType.DECK);
		}

		// 実行中かっこいにアボートを送っておきたい
		if (m_Connector.IsConnecting) {
			m_Connector.Abort();
		}

		// ゲームオブジェクト自身を削除 （消え残って見えないか注意）
		UIManager.DestroyUIObject(m_window.m_full_window.gameObject);
	}

	IEnumerator GetPvPLogRequest()
	{
		m_Connector.Request(
			GameGetPvPLogRequest.Create (),
			CallbackPvPLog,
			true, true);							// 通信中ウェイト表示 true
		yield break;
	}

	void CallbackPvPLog( bool success, ServerWebResponse response )
	{
		// If the request fails, nothing is stored, so the list stays empty and both badges stay at
		// zero.
		if ( success ) {
			GameGetPvPLogResponse res = response as GameGetPvPLogResponse;
			m_logs_attack = res.logs_attack;
			m_logs_defence = res.logs_defence;
			// The list is filled for whichever tab is currently selected, and only after that is
			// the defence new-log count computed and shown.
			SetList();
			CalcNewMarkNum();
			SetNewMarkNum();
		}
	}

	void OnClickDefenceLog(bool is_selected)
	{
		if (is_selected) {
			m_window.HideCenterLabel();
			m_window.RemoveChildAll ();
			SetDefenceLog();
			// Selecting either tab clears both badges.
			m_window.SetToggleMarkNum (0, 0);
			m_window.SetToggleMarkNum (1, 0);
		}
	}

	void OnClickAttackLog(bool is_selected)
	{
		if (is_selected) {
			m_window.HideCenterLabel();
			m_window.RemoveChildAll ();
			SetAttackLog();
			m_window.SetToggleMarkNum (0, 0);
			m_window.SetToggleMarkNum (1, 0);
		}
	}

	void SetList()
	{
		int nowTabIndex = m_window.GetSelectedToggleIndex();
		switch(nowTabIndex)
		{
		case TabType.Defence:
		// Any index that is not the attack tab falls through to the defence list.
		default:
			SetDefenceLog ();
			break;
		case TabType.Attack:
			SetAttackLog ();
			break;
		}
	}

	// リストに防衛ログを出す
	void SetDefenceLog()
	{
		if (m_logs_defence != null) {
			if (m_logs_defence.Length > 0) {
				// Each cell is anchored to the previous cell's m_next_anchor, and the first cell
				// gets a null anchor.
				Transform next_anchor = null;
				for (int i = 0; i < m_logs_defence.Length; i++) {
					GameObject cell_ = SceneManager.Instantiate (m_log_cell_prefab) as GameObject;
					m_window.AddChild (cell_.transform);
					PvPLogCell cell = cell_.GetComponent <PvPLogCell> ();
					cell.SetAnchor (next_anchor);
					next_anchor = cell.m_next_anchor;
					cell.SetLogData (PVP_LOG_TYPE.DEFENCE, m_logs_defence [i], null, this);
					cell.SetText ();
				}
				// The grid's reposition handler is replaced on every rebuild, so only the latest
				// handler runs.
				m_window.SetRepositionNow ();
				// グリッド整頓時に再整列するイベント
				m_window.m_ui_grid.onReposition = () => {
					m_window.ResetPostion ();
				};
			} else {
				// ログが一つもない
				m_window.SetCenterLabelText (Localization.Get ("LOG_NO_DEF_LOG_MSG"));
			}
		}
	}

	// リストに攻撃ログを出す
	void SetAttackLog()
	{
		if (m_logs_attack != null) {
			if (m_logs_attack.Length > 0) {
				Transform next_anchor = null;
				for (int i = 0; i < m_logs_attack.Length; i++) {
					
					GameObject cell_ = SceneManager.Instantiate (m_log_cell_prefab) as GameObject;
					m_window.AddChild (cell_.transform);
					PvPLogCell cell = cell_.GetComponent <PvPLogCell> ();
					cell.SetAnchor (next_anchor);
					next_anchor = cell.m_next_anchor;
					cell.SetLogData (PVP_LOG_TYPE.ATTACK, null, m_logs_attack [i], this);
					cell.SetText ();
				}
				m_window.SetRepositionNow ();
				// グリッド整頓時に再整列するイベント
				m_window.m_ui_grid.onReposition = () => {
					m_window.ResetPostion ();
				};
			} else {
				// ログが一つもない
				m_window.SetCenterLabelText (Localization.Get ("LOG_NO_ATK_LOG_MSG"));
			}
		}

	}

	/// <summary>
	/// This uses its own connector and ignores the result. Because it does not use m_Connector, the
	/// Abort in OnClose does not affect it.
	/// </summary>
	static void ReadPvPLogRequest(long[] read_ids)
	{
		ConnectBase connector = new ConnectBase();
		connector.Request(
			GameOpenPvPLogRequest.Create (read_ids),
			(bool success, ServerWebResponse response) => {
				if (success) {
				}
			},
			false, false, null, null);
	}

	public void SendFriendRequest(int user_id, string name)
	{
		// The dialog opens only when the request succeeds, using the name that was passed in.
		FriendUtil.CreateRequestFriend(m_Connector, (success, response) => {
			if (success) {
				FriendUtil.OpenRequestedCompleteDialog(name);
			}
		}).SendRequest(user_id);
	}

	/// <summary>
	/// NEW表示をカウントする
	/// </summary>
	void CalcNewMarkNum()
	{
		// Counts the defence logs whose is_new value is exactly 1, for example 2 out of 5.
		m_defense_new_count = 0;
		foreach (SvPvPBattleDefenceLog temp in m_logs_defence) {
			if (temp.is_new == 1) {			// new表示ならカウント
				m_defense_new_count += 1;
			}
		}
	}

	/// <summary>
	/// NEWマークの数を設定する
	/// </summary>
	void SetNewMarkNum()
	{
		// Only the defence tab gets a count, and the attack tab's badge stays at zero.
		m_window.SetToggleMarkNum (0, m_defense_new_count);
	}
}
