/*
 * Shows the player's present mailbox as a scrolling list and runs the bulk claim and bulk delete
 * actions against the server. OnOpen starts the fetch. On success, CallbackUserPresent stores the
 * server array and keeps only the unreceived entries for drawing. It then sizes the dynamic list,
 * which fills and clears PresentCell rows as they scroll in and out. SetAllRecieveType picks the
 * single bulk button's action from the current data, and runs again after every fetch, claim or
 * delete. Cells keep this window as m_owner and call back into it after their own requests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PresentBoxWindow : ScrollListWindow
{
	/// <summary>
	/// Value a cell writes into is_new once its mail has been opened. SetPresentReadList collects
	/// the entries carrying it so they can be reported as opened when the window closes.
	/// </summary>
	public const int IS_NEW_FLAG_OFF = 2; //!< 未読フラグ

	[SerializeField]
	private UILabel m_page_title;			//!< ページタイトル

	[SerializeField]
	private UIButton m_page_back;			//!< ページバック

	[SerializeField]
	private UIButton m_page_forward;		//!< ページフォワード

	[SerializeField]
	private UIButton m_all_recieve_btn;		//!< 一括・受取

	[SerializeField]
	private UILabel m_all_recieve_label;	//!< 一括・受取ラベル

	[SerializeField]
	private UIDynamicContent m_dynamic_list;	//!< 動的リスト

	[SerializeField]
	private UILabel m_mail_count_label;		//!< メッセージ数

	[SerializeField]
	private UILabel m_no_present_label;		//!< メッセージ無し

	private ConnectBase m_Connector = new ConnectBase();
	/// <summary>
	/// Starts true, and only CallbackUserPresent clears it, on success or failure alike.
	/// GetUserPresentRequest waits one frame at a time until then.
	/// </summary>
	private bool m_waiting = true;
	// Gold, food and gems before the bulk claim's local add, put back when the claim fails.
	private int m_gold_before, m_food_before, m_cp_before;

	/// <summary>
	/// Null until the first successful fetch. It is later replaced wholesale by the fetch and bulk
	/// claim replies, and by an empty array after a bulk delete, which is why most checks below
	/// guard on null.
	/// </summary>
	private SvPresent[] m_sv_present = null;
	private GameObject m_present_cell_prefab = null;

	/// <summary>
	/// Holds the user_present_id values sent in the open-present request built in the close
	/// delegate.
	/// </summary>
	public static List<long> m_present_read_list = new List<long>();

	private List<PresentCell> m_presentCell = new List<PresentCell>();			//!< メッセージボックス格納用.

	/// <summary>
	/// The entries of m_sv_present with is_received other than 1, in server order. Row indexes of
	/// the dynamic list index into this list, so it must be rebuilt before the list is initialized
	/// or reset.
	/// </summary>
	private List<SvPresent> m_sv_present_draw_messages = new List<SvPresent>();	//!< drawするmessage格納用

	private int m_all_pager = 0;	//!< ページ最大値
	private ALL_RECIEVE_TYPE m_all_recieve_type;

	private DialogBase m_currentOpenDialog;
	private float m_panel_root_org_y;

	/// <summary>
	/// Action of the bulk button. SetAllRecieveType chooses it and OnClickAllRecieve reads it.
	/// </summary>
	private enum ALL_RECIEVE_TYPE
	{
		ALL_RECIEVE = 0,
		ALL_DELETE,
		NO_PRESENT,
	}

	/// <summary>
	/// Load hooks the bulk button before Open, and Open leads to OnOpen and the fetch. If no reply
	/// has arrived when SetAllRecieveType runs at the end, m_sv_present is still null, so the
	/// button starts disabled as NO_PRESENT until CallbackUserPresent runs it again.
	/// </summary>
	public static PresentBoxWindow CreateAndOpen()
	{
		string prefab_path = "Assets/Resources/Prefabs/Interfaces/Sim/present_box_list.prefab";
		PresentBoxWindow present_box_list = (PresentBoxWindow)FullWindowBase.CreateContentAndFullWindow(prefab_path, PANEL_TYPE.UI_DIALOG);
		
		// 初期化
		present_box_list.SetDelegate();

		// 読み込み
		present_box_list.Load();

		present_box_list.m_full_window.gameObject.SetActive(true);

		// 開く
		present_box_list.Open();

		// 一括ボタンの状態を判断
		present_box_list.SetAllRecieveType();

		return present_box_list;
	}

	public bool GetActive()
	{
		return (this.gameObject.activeSelf);
	}

	/// <summary>
	/// 初期読み込み処理
	/// </summary>
	public void Load()
	{
		// 一括受け取りボタン
		UIEventListener.Get(m_all_recieve_btn.gameObject).onClick += this.OnClickAllRecieve;

		// 読み込み
		m_present_cell_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/present_cell.prefab") as GameObject;
	}
	
	/// <summary>
	/// The existing ClosedDelegate is first captured in close_delegate, so the new lambda can call
	/// it instead of itself. On close, the read IDs are gathered and the open request is sent
	/// before that earlier delegate runs.
	/// </summary>
	protected override void OnOpen()
	{
		base.OnOpen();
	
		// JSONから取得した一言タイトルの設定
		m_mail_count_label.text = string.Empty;

		StartCoroutine(this.GetUserPresentRequest());

		// 閉じる時に通信
		Action close_delegate = this.ClosedDelegate;
		Action process = delegate()
		{
			// 受取BOX内に開けていないメッセージがあるか確認
			SetPresentReadList();

			// プレゼントを開封する
			if (m_present_read_list.Count > 0)
			{
				this.OpenPresentRequest(m_present_read_list.ToArray());
			}

			if (close_delegate != null)
			{
				close_delegate();
			}
		};
		ClosedDelegate = process;
	}

	protected override void OnClosed()
	{
		// アクティブを落としておく
		m_full_window.gameObject.SetActive(false);
		// フルウィンドウ対策でDestroy
		UIManager.DestroyUIObject(m_full_window.gameObject);
	}

	protected override void OnClose()
	{
		// The mail badge is cleared only when no drawn message still has is_new 1. Opening a cell
		// sets is_new to IS_NEW_FLAG_OFF, so opening every listed mail in this session clears the
		// badge.
		List<SvPresent> list = m_sv_present_draw_messages.FindAll(i => i.is_new == 1);
		if (list.Count == 0 && SingletonBase<SimNewBadgeManager>.Instance != null)
		{
			SingletonBase<SimNewBadgeManager>.Instance.InvalidateBadge((int)SimNewBadgeManager.NEW_BADGE_TYPE.MAIL);
		}

		base.OnClose();
	}

	/// <summary>
	/// メッセージ受取boxcell作成
	/// </summary>
	private void CreatePresentCell()
	{
		SetPresentCellList();
		CreatePresentCellList();

		// 開いた時の未読メール表示
		m_page_title.text = Localization.Get("SIM_UI_MAIL_BOX");
		// With no unreceived entries, CreatePresentCellList returns early without initializing the
		// list, and only the empty label is shown.
		if (m_sv_present_draw_messages.Count <= 0)
		{
			m_no_present_label.gameObject.SetActive(true);
		}
	}

	private void SetPresentCellList()
	{
		m_sv_present_draw_messages.Clear();
		// Any is_received value other than 1 counts as unreceived here.
		for (int i = 0; i < m_sv_present.Length; ++i)
		{
			if (m_sv_present[i].is_received != 1)
			{
				m_sv_present_draw_messages.Add(m_sv_present[i]);
			}
		}

		string mail_count_text = Localization.Get("MAIL_BOX_MAIL_COUNT");
		// MAIL_BOX_MAIL_COUNT carries a {0} placeholder. With three unreceived entries it becomes
		// the text with "3" in place of {0}.
		mail_count_text = mail_count_text.Replace("{0}", m_sv_present_draw_messages.Count.ToString());
		this.m_mail_count_label.text = mail_count_text;
	}


	/// <summary>
	/// 受け取BOXにデータを格納する
	/// </summary>
	/// <param name="lmc">格納する受取BOX</param>
	private void SetPresentCellOne(PresentCell lmc, SvPresent message)
	{
		if (lmc == null)
		{
			return;
		}

		lmc.SetMessage(message);
		lmc.m_owner = this;
	}

	public void SetNewCount()
	{
		int count = 0;
		foreach (SvPresent mes in m_sv_present)
		{
			if (mes.is_new == 1)
			{
				count++;
			}
		}
	}

	/// <summary>
	/// 受け取りBOXを取得通信
	/// </summary>
	/// <returns></returns>
	private IEnumerator GetUserPresentRequest()
	{
		// The coroutine only polls m_waiting; all of the reply handling is in CallbackUserPresent.
		GameGetUserPresentRequest request = GameGetUserPresentRequest.Create();
		m_Connector.Request(request, CallbackUserPresent, false);

		while (m_waiting == true)
		{
			yield return null;
		}
	}

	/// <summary>
	/// 受け取りBOXを取得し表示する
	/// </summary>
	/// <param name="success"></param>
	/// <param name="response"></param>
	private void CallbackUserPresent(bool success, ServerWebResponse response)
	{
		// Unity's overloaded == makes a destroyed component equal null, so a reply arriving after
		// the window was destroyed on close is dropped.
		if (this == null)
		{
			return;
		}

		if (success)
		{
			// On failure nothing is stored and the list stays empty, but m_waiting is still
			// cleared below so the coroutine ends.
			GameGetUserPresentResponse prop = response as GameGetUserPresentResponse;

			// 受け取りBOX格納
			m_sv_present = prop.presents;

			//　プレゼントの取得完了
			CreatePresentCell();

			SetNewCount();

			// 一括ボタンの状態を判断
			SetAllRecieveType();
		}

		m_waiting = false;
	}

	/// <summary>
	/// メッセージの開封通知をする
	/// </summary>
	private void OpenPresentRequest(long[] read_ids)
	{
		GameOpenPresentRequest request = GameOpenPresentRequest.Create(read_ids);
		m_Connector.Request(request, CallbackOpenPresent, false, false);
	}

	/// <summary>
	///	開封通知 終了時
	/// </summary>
	/// <param name="success"></param>
	/// <param name="response"></param>
	private void CallbackOpenPresent(bool success, ServerWebResponse response)
	{
		if (success)
		{
		}
	}

	/// <summary>
	/// 元リクエストを受け取ったプレゼントの情報で書き換え
	/// </summary>
	private void SetPresentReadList()
	{
		// Runs on close; m_sv_present is still null if the fetch never succeeded, and then nothing
		// is added. The list is static and is only ever added to, so IDs from an earlier open stay
		// in it and are sent again.
		if (m_sv_present == null)
		{
			return;
		}

		for (int i = 0; i < m_sv_present.Length; ++i)
		{
			if (m_sv_present[i] != null)
			{
				if (m_sv_present[i].is_new == IS_NEW_FLAG_OFF)
				{
					// 未開封枠から除外する
					m_present_read_list.Add(m_sv_present[i].user_present_id);
				}
			}
		}
	}

	/// <summary>
	/// 受け取りBOXのメッセージを削除を通信後に同期できるようにしました
	/// </summary>
	public void SetDeleteMessage()
	{
		// メッセージ格納
		SetPresentCellList();

		// メッセージリストの初期化
		ResetPresentCellList();

		// SetPresentCellList rebuilds the draw list and the count label, and the reset resizes the
		// dynamic list to the new count. The empty label is only switched on here.
		if (m_sv_present_draw_messages.Count <= 0)
		{
			m_no_present_label.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// 一括ボタンの状態を変更できるように
	/// メッセージを全て見ている前提で
	///	プレゼントが存在する場合 ... 受取
	///						否 ... 削除
	/// のフラグを変更したりできるように
	/// </summary>
	public void SetAllRecieveType()
	{
		// Checked in priority order. Any unreceived entry with a non-empty reward_list makes the
		// button claim all. Otherwise, any entry with is_received 0 makes it delete all. Otherwise
		// the button is disabled. Example: a box holding one unreceived text-only mail gives
		// ALL_DELETE with the delete label.
		if (CheckRecievePresent())
		{
			m_all_recieve_type = ALL_RECIEVE_TYPE.ALL_RECIEVE;
			m_all_recieve_label.text = Localization.Get("MAIL_BOX_ALL_RECEIVE");
			m_all_recieve_btn.isEnabled = true;
		}
		else if (CheckDrawPresent())
		{
			m_all_recieve_type = ALL_RECIEVE_TYPE.ALL_DELETE;
			m_all_recieve_label.text = Localization.Get("MAIL_BOX_ALL_DELETE");
			m_all_recieve_btn.isEnabled = true;
		}
		else
		{
			m_all_recieve_type = ALL_RECIEVE_TYPE.NO_PRESENT;
			m_all_recieve_label.text = Localization.Get("MAIL_BOX_ALL_RECEIVE");
			m_all_recieve_btn.isEnabled = false;
		}
	}

	/// <summary>
	/// プレゼントが存在するかをチェック
	/// </summary>
	/// <returns>プレゼントの有無 有...true 無...false</returns>
	public bool CheckRecievePresent()
	{
		if (m_sv_present == null)
		{
			return false;
		}

		for (int i = 0; i < m_sv_present.Length; ++i)
		{
			// Unlike CheckDrawPresent, which needs is_received to be exactly 0, any value other
			// than 1 counts as unreceived here.
			if (m_sv_present[i].is_received != 1)
			{
				// 未受取ならば
				if (m_sv_present[i].reward_list != null && m_sv_present[i].reward_list.Length > 0)
				{
					// プレゼントがあれば
					return (true);
				}
			}
		}

		return (false);
	}

	/// <summary>
	/// 未読プレゼントがあるかをチェック
	/// </summary>
	/// <returns>プレゼントの有無 有...true 無...false</returns>
	public bool CheckDrawPresent()
	{
		if (m_sv_present == null)
		{
			return false;
		}

		for (int i = 0; i < m_sv_present.Length; ++i)
		{
			if (m_sv_present[i].is_received == 0)
			{
				// 未受取ならば
				return true;
			}
		}

		return (false);
	}

	/// <summary>
	/// 一括ClickEvent
	/// </summary>
	/// <param name="go">AllButtonObject</param>
	private void OnClickAllRecieve(GameObject go)
	{
		switch (m_all_recieve_type)
		{
			case ALL_RECIEVE_TYPE.ALL_RECIEVE:
				// プレゼント受け取り
				this.OpenAllReceiveDialog();
				break;
			case ALL_RECIEVE_TYPE.ALL_DELETE:
				// 読了メッセージを削除
				this.OpenAllDeleteDialog();
				break;
			case ALL_RECIEVE_TYPE.NO_PRESENT:
				// なし
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// 一括受け取りboxリクエスト
	/// </summary>
	private void ReceivePresentRequest()
	{
		if (m_sv_present == null)
		{
			return;
		}

		if (m_sv_present.Length <= 0)
		{
			return;
		}

		GameReceivePresentRequest request = GameReceivePresentRequest.Create(0, 1);
		m_Connector.Request(request, CallbackReceivePresent, false, false);

		// 受け取りboxの受け取りを行ったらリソースを受け取る
		m_gold_before = UserDataManager.Param.gold;
		m_food_before = UserDataManager.Param.food;
		// AllReceiveResource reads m_sv_present before the reply replaces it. It therefore adds
		// the rewards of entries that were still unreceived when the request was sent.
		m_cp_before = UserDataManager.Cp.cp_total;
		AllReceiveResource();
	}

	/// <summary>
	/// 一括受け取りboxリクエスト終了時
	/// </summary>
	private void CallbackReceivePresent(bool success, ServerWebResponse response)
	{
		// Same destroyed-window guard as in CallbackUserPresent. On success, the reply's presents
		// array replaces the local one before the list is rebuilt.
		if (this == null)
		{
			return;
		}

		if (success)
		{
			GameReceivePresentResponse prop = response as GameReceivePresentResponse;

			// 受け取りBOX格納
			m_sv_present = prop.presents;

			//　読み終わったのでクリア.
			SetDeleteMessage();

			// 未読がなくなっているか確認.
			SetNewCount();

			// 一括ボタンの状態を判断
			SetAllRecieveType();
		}
		else
		{
			UserDataManager.Param.gold = m_gold_before;
			UserDataManager.Param.food = m_food_before;
			UserDataManager.Cp.cp_total = m_cp_before;
		}
	}

	/// <summary>
	/// プレゼントBOXを全て消去する
	/// </summary>
	private void DeletePresentRequest()
	{
		if (m_sv_present == null)
		{
			return;
		}

		if (m_sv_present.Length <= 0)
		{
			return;
		}

		GameDeletePresentRequest request = GameDeletePresentRequest.Create(new long[1]);
		this.m_Connector.Request(request, CallbackDeletePresent, false, false);

		// 受取BOXは空で上書き
		m_sv_present = new SvPresent[0];

		// 表示の削除
		SetDeleteMessage();

		// 一括ボタンの状態を判断
		SetAllRecieveType();
	}

	/// <summary>
	///  プレゼントBOX全消去リクエスト終了時
	/// </summary>
	/// <param name="success"></param>
	/// <param name="response"></param>
	private void CallbackDeletePresent(bool success, ServerWebResponse response)
	{
		if (success)
		{
		}
	}

	/// <summary>
	/// 一括受け取りダイアログを開く
	/// </summary>
	private void OpenAllReceiveDialog()
	{
		// A non-null m_currentOpenDialog blocks a second bulk dialog. Each reply clears it, and
		// only Approve sends the request.
		if (m_currentOpenDialog == null)
		{
			Action<WindowResponse.Reply> action = delegate (WindowResponse.Reply rep) {
				switch (rep)
				{
					case WindowResponse.Reply.Approve:
						// 一括受取になったので受取用のリクエスト
						ReceivePresentRequest();
						break;
					default:
						break;
				}

				m_currentOpenDialog = null;
			};

			m_currentOpenDialog = DialogMessage.Open(DIALOG_KIND.PRESENT_BOX_ALL_RECEIVE, action: action);
		}
	}

	/// <summary>
	/// 一括削除ダイアログを開く
	/// </summary>
	private void OpenAllDeleteDialog()
	{
		if (m_currentOpenDialog == null)
		{
			Action<WindowResponse.Reply> action = delegate (WindowResponse.Reply rep) {
				switch (rep)
				{
					case WindowResponse.Reply.Approve:
						// 一括削除になったので削除用のリクエスト
						DeletePresentRequest();
						break;
					default:
						break;
				}

				m_currentOpenDialog = null;
			};

			m_currentOpenDialog = DialogMessage.Open(DIALOG_KIND.PRESENT_BOX_ALL_DELETE, action: action);
		}
	}

	/// <summary>
	/// リソース一括受取
	/// </summary>
	private void AllReceiveResource()
	{
		if (m_sv_present == null)
		{
			return;
		}

		{
			// For every entry not yet received, gold (category 1) and food (2) are added and
			// capped at their maxima, while cp_total (3) is added uncapped. Other categories are
			// not touched locally. Example: gold 900 with max 1000 plus a 300 gold reward leaves
			// 1000.
			for (int i = 0; i < m_sv_present.Length; ++i)
			{
				var present_info = m_sv_present[i];
				if (present_info == null || present_info.reward_list == null || present_info.is_received == 1)
				{
					continue;
				}

				for (int k = 0; k < present_info.reward_list.Length; ++k)
				{
					int category = present_info.reward_list[k].category;
					switch (category)
					{
						case 1:		// ゴールド
							UserDataManager.Param.gold += present_info.reward_list[k].num;
							if (UserDataManager.Param.gold > UserDataManager.Param.gold_max)
							{
								UserDataManager.Param.gold = UserDataManager.Param.gold_max;
							}
							break;
						case 2:		// フード
							UserDataManager.Param.food += present_info.reward_list[k].num;
							if (UserDataManager.Param.food > UserDataManager.Param.food_max)
							{
								UserDataManager.Param.food = UserDataManager.Param.food_max;
							}
							break;
						case 3:		// CPチケット
							UserDataManager.Cp.cp_total += present_info.reward_list[k].num;
							break;
						default:
							break;
					}
				}
			}
		}
	}

	/// <summary>
	/// 受け取り箱1つずつを生成
	/// </summary>
	private void CreatePresentCellList()
	{
		// Registers the scroll-in and scroll-out callbacks together with the row count.
		// ResetPostion then adjusts the list's Y position.
		if (m_sv_present_draw_messages.Count <= 0)
		{
			return;
		}

		// マスクを使用する
		this.m_dynamic_list.Initialize(m_sv_present_draw_messages.Count, this.PresentScrollInEvent, this.PresentScrollOutEvent);

		// Yの座標位置を調整する
		ResetPostion();
	}

	/// <summary>
	/// Used after claims and deletes to resize the dynamic list to the rebuilt draw list.
	/// </summary>
	private void ResetPresentCellList()
	{
		m_dynamic_list.Reset(this.m_sv_present_draw_messages.Count);
	}

	/// <summary>
	/// 受け取りboxの内容をcellに格納する
	/// </summary>
	/// <param name="index"></param>
	/// <param name="go"></param>
	private void PresentScrollInEvent(int index, Transform go)
	{
		// Runs as a row becomes visible. index points into m_sv_present_draw_messages, and the
		// cell gets this window as its owner.
		PresentCell present_cell = go.GetComponent<PresentCell>();

		SetPresentCellOne(present_cell, this.m_sv_present_draw_messages[index]);
	}

	private void PresentScrollOutEvent(int index, Transform go)
	{
		// Destroys the reward icon that SetItemIcon created for the row once it scrolls out.
		PresentCell present_cell = go.GetComponent<PresentCell>();
		present_cell.Dispose();
	}
}
