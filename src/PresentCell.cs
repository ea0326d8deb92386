/*
 * Shows one mailbox entry as a list row and handles opening it, claiming its rewards and deleting
 * it. SetMessage copies an entry's texts, new flag, times and reward icon into the row. A click
 * builds dialog text with one line per reward, marks the entry opened, and opens a dialog whose
 * reply either claims or deletes. A claim checks the gold/food caps and then the hero/crew caps,
 * adds resources locally, sends the receive request, and restores the snapshot if it fails. After
 * a claim or delete, the owning window rebuilds its list and bulk button.
 */
using System;
using UnityEngine;

public class PresentCell : MonoBehaviour
{
	public string m_title_text;                        // タイトルのテキスト
	public string m_info_text;                     // 詳細のテキスト
	/// <summary>
	/// Holds the same object as the window's arrays, so changes to is_new or is_received made here
	/// are seen by the window's checks.
	/// </summary>
	public SvPresent m_present;                     // プレゼントBOXのひとつ単位のデータ

	[SerializeField]
	private GameObject m_icon_node;				// アイテムアイコンのノード
	[SerializeField]
	private UISprite m_icon;					// 手紙のアイコン

	[SerializeField]
	private UILabel m_title;					// タイトル
	[SerializeField]
	private UILabel m_info;						// 詳細

	[SerializeField]
	private UILabel m_received_time_label;		// 受取日時の表示ラベル

	[SerializeField]
	private UICustomLabel m_new_label;			// 新着が来ていたら表示する "New!"

	[SerializeField]
	private UIEventListener m_open_button;      // 開くボタン

	[SerializeField]
	private UILabel m_limit_label;				// 受取期限

	/// <summary>
	/// Set by the window when the row is filled. Used for the fader check and to refresh the window
	/// after requests.
	/// </summary>
	public PresentBoxWindow m_owner;			// このセルを保有するウィンドウ
	private DialogBase m_currentOpenDialog;     // Confirmダイアログ
	/// <summary>
	/// The two dialog fields each stop their own dialog from opening twice. The over-limit dialogs
	/// use this one so they can open from inside the main dialog's reply.
	/// </summary>
	private DialogBase m_subOpenDialog;			// 一括時または受取後のダイアログ
	private string m_dialog_title;				// ダイアログで表示させるタイトル
	private string m_dialog_info;				// ダイアログで表示させる詳細

	private HeroIcon m_hero_icon = null;
	private ItemIcon m_item_icon = null;

	/// <summary>
	/// -1 means no deadline, and SetMessage then hides the limit label.
	/// </summary>
	public long m_limit_time;		//!< 受取期限

	private ConnectBase m_Connector = new ConnectBase();
	// Gold, food and gems before a claim's local add, put back when the claim fails.
	private int m_gold_before, m_food_before, m_cp_before;

	private void Awake()
	{
		// Hooked once in Awake. A cell refilled with another entry keeps the same handler, which
		// reads m_present at click time.
		m_open_button.onClick += this.OpenOnClick;
	}

	/// <summary>
	/// 新着(new)の状態を変更
	/// 0...新着ではない
	/// 1...新着
	/// 2...新着から変更（未読へ）
	/// </summary>
	/// <param name="is_new">新着かどうかのフラグ</param>
	public void SetNew(int is_new)
	{
		// Writes through to the shared entry. Any value other than 1, including IS_NEW_FLAG_OFF,
		// shows the read tag and the read mail icon.
		m_present.is_new = is_new;
		if (m_present.is_new == 1)
		{
			// 最新メール
			m_new_label.SetTagText(Localization.Get("MAIL_BOX_UNREAD"));

			SetMailIcon(true);
		}
		else
		{
			// 既読メール
			m_new_label.SetTagText(Localization.Get("MAIL_BOX_READ"));

			SetMailIcon(false);
		}
	}

	/// <summary>
	/// メッセージタイトルの変更
	/// </summary>
	/// <param name="title">変更するタイトルの文字列</param>
	public void SetTitle(string title)
	{
		m_title_text = title;
		m_title.text = title;
	}

	/// <summary>
	/// メッセージ詳細の変更
	/// </summary>
	/// <param name="info">変更する文字列</param>
	public void SetInfo(string info)
	{
		m_info_text = info;
		m_info.text = info;
	}

	/// <summary>
	/// メッセージに記載されている内容をセット
	/// </summary>
	/// <param name="message"></param>
	public void SetMessage(SvPresent message)
	{
		// メッセージBOX格納
		m_present = message;

		// メッセージの構成
		SetTitle(m_present.title);
		SetInfo(m_present.body);

		// 既読かどうかの処理
		SetNew(m_present.is_new);

		// 受取日時を表示させる
		SetRecievedTime(m_present.received_time);

		//　受取期限格納
		m_limit_time = m_present.limit_time;

		// 受取期限格納
		if (m_limit_time != -1)
		{
			m_limit_label.gameObject.SetActive(true);
			m_limit_label.text = Localization.Get("LOG_RECIEVE_LIMIT") + TimeUtil.Date2String(TimeUtil.GetDateTime(m_limit_time, true), TimeUtil.DATE_TYPE.DATETIME);
		}
		else
		{
			m_limit_label.gameObject.SetActive(false);
		}

		// アイコンのセットは既読非既読が変わった段階で行われているので
		// 常にアクティブに
		m_icon.gameObject.SetActive(true);

		// For presents, SetItemIcon hides m_icon again right after it is shown above, and puts a
		// reward icon under m_icon_node instead.
		if (IsItemGetPresent())
		{
			// プレゼントが複数の場合はメールアイコン　1個なら実績によって
			SetItemIcon();
		}
	}

	/// <summary>
	/// 受取日時の設定
	/// </summary>
	/// <param name="time"></param>
	public void SetRecievedTime(long time)
	{
		m_received_time_label.text = TimeUtil.Date2String(TimeUtil.GetDateTime(time, true), TimeUtil.DATE_TYPE.DATETIME);
	}

	#region ONCLICK

	/// <summary>
	/// メッセージボックスのボタンを押した時の処理
	/// </summary>
	/// <param name="go"></param>
	private void OpenOnClick(GameObject go)
	{
		// Clicks made while the owner window is fading are ignored.
		if (m_owner.m_full_window.m_fader.IsFading)
		{
			return;
		}

		SeManager.PlaySelect();

		// アイテムがついていたら文章を変更
		m_dialog_title = m_title.text;
		m_dialog_info = m_info.text;

		if (IsItemGetPresent())
		{
			// Each reward appends a line built by ActiveResources, and then the MAIL_BOX_RECEIVED
			// text is added after all of them.
			for(int i = 0; i < m_present.reward_list.Length; ++i)
			{
				m_dialog_info += ActiveResources(m_present.reward_list[i].category, m_present.reward_list[i].id, m_present.reward_list[i].num); 
			}

			// 受け取り済みか
			m_dialog_info += Localization.Get("MAIL_BOX_RECEIVED");
		}

		// 新着なら既読に変える
		if (m_present.is_new == 1)
		{
			// The entry is marked before the dialog opens, so it is reported as opened on close
			// even if the dialog is dismissed.
			SetNew(PresentBoxWindow.IS_NEW_FLAG_OFF);
			m_owner.SetNewCount();
		}

		// メール表示ダイアログを表示(土台の変更)
		OpenPresentCell(m_dialog_title, m_dialog_info);
	}

	/// <summary>
	/// メッセージ選択 ダイアログを開く
	/// </summary>
	/// <param name="title">表示するダイアログタイトル文章</param>
	/// <param name="info">表示するダイアログ文章</param>
	public void OpenPresentCell(string title, string info)
	{
		if (m_currentOpenDialog == null)
		{
			// Approve claims only for an unreceived present, and only when neither cap check
			// trips. Deny deletes the entry; Approve on a notice or an already claimed present
			// only closes the dialog.
			Action<WindowResponse.Reply> action = delegate (WindowResponse.Reply rep) {
				switch (rep)
				{
					case WindowResponse.Reply.Approve:
						// プレゼント付きであればリソースは受け取っておく
						if (IsItemGetPresent())
						{	// 未受取の状況か判定して受取　未受取のリソースが溢れてしまうためここにて処理
							// The resource caps are checked first. If both gold or food and heroes
							// or crew would overflow, only the resource dialog is shown.
							if (m_present.is_received == 0)
							{
								// 受取情報だったら受取後にマックスのダイアログを表示させる
								if (CheckResourceOver())
								{
									OpenResourceOverDialog();
								}
								else if (CheckCharaOver())
								{
									OpenHeroOverDialog();
								}
								else
								{
									// 正常な受取なのでリソースを受け取る
									GetResourceOnClick(1);
								}
							}
						}

						break;

					case WindowResponse.Reply.Deny:
						// ユーザーによるキャンセル
						// メッセージを削除するためのキャンセル
						// メッセージ削除
						DeleteMessageOnClick();
						break;
				}

				m_currentOpenDialog = null;
			};

			// 受取が残っているかどうか
			if (IsItemGetPresent())
			{
				// A present already received gets the same OK/delete dialog as a plain notice. An
				// unreceived one gets a single-button confirm that leads to claiming.
				if (m_present.is_received == 1)
				{	// 既に受け取っている場合
					m_currentOpenDialog = DialogMessage.Open(DIALOG_KIND.LOG_MAIL_BOX_INFO, action: action);
					m_currentOpenDialog.SetTexts(DialogBase.Type.NoYes, info, title, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_LOG_MAIL_BOX_BTN_DELETE"), NGUIText.Alignment.Left);
				}
				else
				{	// 受取残っている場合
					m_currentOpenDialog = DialogMessage.Open(DIALOG_KIND.LOG_MAIL_BOX_PRESENT, action: action);
					m_currentOpenDialog.SetTexts(DialogBase.Type.Confirm, info, title, Localization.Get("DIALOG_LOG_MAIL_BOX_BTN_PRESENT_YES"), string.Empty, NGUIText.Alignment.Left);
				}
			}
			else
			{	// お知らせの場合
				m_currentOpenDialog = DialogMessage.Open(DIALOG_KIND.LOG_MAIL_BOX_INFO, action: action);
				m_currentOpenDialog.SetTexts(DialogBase.Type.NoYes, info, title, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_LOG_MAIL_BOX_BTN_DELETE"), NGUIText.Alignment.Left);
			}
		}
	}

	#endregion ONCLICK

	/// <summary>
	/// プレゼントがあるかどうか
	/// </summary>
	/// <returns>有...true 無...false</returns>
	public bool IsItemGetPresent()
	{
		if (m_present.reward_list != null &&
			m_present.reward_list.Length > 0)
		{
			return true;
		}

		return (false);
	}

	/// <summary>
	/// ダイアログを閉じる
	/// </summary>
	public void CloseDlialog()
	{
		// Only the main dialog is closed; an over-limit dialog held in m_subOpenDialog stays open.
		if (m_currentOpenDialog != null)
		{
			m_currentOpenDialog.Close();
		}
	}

	/// <summary>
	/// リソースの取得情報を返します
	/// </summary>
	/// <param name="category">報酬のカテゴリ</param>
	/// <param name="id">報酬のid</param>
	/// <param name="num">報酬の所持数</param>
	/// <returns>表示文</returns>
	public string ActiveResources(int category, int id, int num)
	{
		// The result starts and ends with a newline, so reward lines appended to the dialog text
		// stack one per reward. Categories 1 to 3 show an icon tag and the count. Others fill the
		// {0} name and {1} count placeholders of MAIL_BOX_ITEM; a reward of 5 puts "5" in place of
		// {1}.
		string text = "\n";
		switch (category)
		{
			case 1:            // ゲーム内通貨
			case 2:                // ゲーム内通貨
			case 3:                // ゲーム内通貨
				text += IconTagDef.Get_24(category) + num + "\n";
				break;
			default:
				string item_text = Localization.Get("MAIL_BOX_ITEM");                   // {0}という{1}を贈●
				string item_name = ItemUtil.GetItemName(category, id);                                       // ●品といった報酬の名前
				item_text = item_text.Replace("{0}", item_name);                             // {0}の置換 ●品という
				item_text = item_text.Replace("{1}", num.ToString());                // {1}の置換 ●品という{1}の
				text = text + item_text + "\n";
				break;
		}

		return (text);
	}

	/// <summary>
	/// 受け取りリソースの上長で処理を変更
	/// </summary>
	/// <returns>報酬 強制 ture その他 false</returns>
	private bool CheckCharaOver()
	{
		if (m_present.reward_list == null)
		{
			return (false);
		}

		// Hero rewards (category 6) are added to the owned hero count, and crew rewards (7) to the
		// count from CrewUtil.GetUnsetCrewCount. The method returns true if either sum passes its
		// maximum. Example: 48 heroes with max 50 plus a 3-hero reward gives 51, so true.
		int max_caracter = UserDataManager.Param.hero_max;
		int have_character = UserDataManager.Heroes.Count;
		int max_employee = UserDataManager.Param.crew_max;
		int have_employee = CrewUtil.GetUnsetCrewCount();
		for (int i = 0; i < m_present.reward_list.Length; ++i)
		{
			int category = m_present.reward_list[i].category;
			switch (category)
			{
				case 6:		// ヒーロー
					have_character += m_present.reward_list[i].num;
					break;
				case 7:		// クルー
					have_employee += m_present.reward_list[i].num;
					break;
				default:
					break;
			}
		}

		if ((have_character > max_caracter) ||
			(have_employee > max_employee))
		{
			// 上限突破
			return (true);
		}

		return (false);
	}

	/// <summary>
	/// 受け取りリソースの上長で処理を変更
	/// </summary>
	/// <returns>報酬 強制 ture その他 false</returns>
	private bool CheckResourceOver()
	{
		if (m_present.reward_list == null)
		{
			return (false);
		}

		// Only gold (1) and food (2) are summed; cp_total is not checked. Example: gold 950 with
		// max 1000 plus a 100 gold reward gives 1050, so true and the resource over-limit dialog
		// opens.
		int max_gold = UserDataManager.Param.gold_max;
		int total_gold = UserDataManager.Param.gold;
		int max_food = UserDataManager.Param.food_max;
		int total_food = UserDataManager.Param.food;
		for (int i = 0; i < m_present.reward_list.Length; ++i)
		{
			int category = m_present.reward_list[i].category;
			switch (category)
			{
				case 1:            // ゲーム内通貨
					total_gold += m_present.reward_list[i].num;
					break;
				case 2:                // ゲーム内通貨
					total_food += m_present.reward_list[i].num;
					break;
				default:
					break;
			}
		}

		if ((total_gold > max_gold) ||
			(total_food > max_food))
		{
			// 上限突破
			return (true);
		}

		return (false);
	}

	/// <summary>
	/// アイテム受け取り処理
	/// </summary>
	/// <param name="is_delete">削除フラグ 0 : 通常取得 1 : 強制取得</param>
	private void GetResourceOnClick(int is_delete)
	{
		if (m_present.reward_list == null)
		{
			return;
		}

		// Rewards are applied locally before the server confirms, and the reply's user data then
		// replaces them; if the request fails, they are taken back and is_received stays 0, so the
		// same mail can be claimed again.
		m_gold_before = UserDataManager.Param.gold;
		m_food_before = UserDataManager.Param.food;
		m_cp_before = UserDataManager.Cp.cp_total;
		// Each add is clamped to its maximum, so a forced claim past the cap keeps only up to the
		// maximum locally. Category 3 is added without a cap.
		for (int i = 0; i < m_present.reward_list.Length; ++i)
		{
			int category = m_present.reward_list[i].category;
			switch (category)
			{
				case 1:            // ゲーム内通貨
					UserDataManager.Param.gold += m_present.reward_list[i].num;
					if (UserDataManager.Param.gold > UserDataManager.Param.gold_max)
					{
						UserDataManager.Param.gold = UserDataManager.Param.gold_max;
					}
					break;
				case 2:                // ゲーム内通貨
					UserDataManager.Param.food += m_present.reward_list[i].num;
					if (UserDataManager.Param.food > UserDataManager.Param.food_max)
					{
						UserDataManager.Param.food = UserDataManager.Param.food_max;
					}
					break;
				case 3:
					UserDataManager.Cp.cp_total += m_present.reward_list[i].num;
					break;
				default:
					break;
			}
		}

		// 受取通信
		ReceivePresentRequest(m_present.user_present_id, is_delete);
	}

	/// <summary>
	/// InfoDialogの削除する処理
	/// </summary>
	private void DeleteMessageOnClick()
	{
		// is_received is set before the request, so the rebuild inside DeletePresentRequest drops
		// this entry from the list at once.
		m_present.is_received = 1;

		DeletePresentRequest(new long[] { m_present.user_present_id });

		// 全て既読が終わったら
		m_owner.SetAllRecieveType();
	}

	/// <summary>
	/// リソース受け取りリクエスト
	/// </summary>
	/// <param name="read_id"></param>
	private void ReceivePresentRequest(long read_id, int is_delete)
	{
		GameReceivePresentRequest request = GameReceivePresentRequest.Create(read_id, is_delete);
		m_Connector.Request( request, CallbackReceivePresentRequest, false, false );
	}

	/// <summary>
	/// リソース受け取り終了時
	/// </summary>
	/// <param name="success"></param>
	/// <param name="response"></param>
	private void CallbackReceivePresentRequest(bool success, ServerWebResponse response)
	{
		// Only a successful claim marks the entry received. The window then rebuilds its list
		// without it and recomputes the bulk button.
		if (success)
		{
			// 受取完了情報を入れる
			m_present.is_received = 1;

			// メッセージボックスのメッセージを消す
			m_owner.SetDeleteMessage();

			// 全て既読が終わったら
			m_owner.SetAllRecieveType();
		}
		else
		{
			UserDataManager.Param.gold = m_gold_before;
			UserDataManager.Param.food = m_food_before;
			UserDataManager.Cp.cp_total = m_cp_before;
		}
	}
	
	/// <summary>
	/// 受け取りメッセージ削除リクエスト
	/// </summary>
	/// <param name="delete_ids"></param>
	private void DeletePresentRequest(long[] delete_ids)
	{
		GameDeletePresentRequest request = GameDeletePresentRequest.Create(delete_ids);
		// 通信中にダイアログを閉じられるとエラーが起こるので blocked に設定
		m_Connector.Request(request, CallbackDeletePresentRequest, true, false);
		// The list is rebuilt right after the request is sent, using the is_received flag the
		// caller has already set.
		m_owner.SetDeleteMessage();
	}

	/// <summary>
	/// 受け取りメッセージ削除リクエスト終了時
	/// </summary>
	/// <param name="success"></param>
	/// <param name="response"></param>
	private void CallbackDeletePresentRequest(bool success, ServerWebResponse response)
	{
	}

	/// <summary>
	/// メールのアイコンを切り替える
	/// </summary>
	/// <param name="new_flag"></param>
	private void SetMailIcon(bool new_flag)
	{
		if(new_flag)
		{
			m_icon.spriteName = "item_icon_mail";
		}
		else
		{
			m_icon.spriteName = "item_icon_mail_read";
		}
	}

	/// <summary>
	/// プレゼント時にアイコンを切り替える
	/// </summary>
	private void SetItemIcon()
	{
		if (m_present.reward_list == null)
		{
			m_icon.gameObject.SetActive(true);
			return;
		}

		if (m_present.reward_list.Length <= 0)
		{
			m_icon.gameObject.SetActive(true);
			return;
		}

		m_icon.gameObject.SetActive(false);
		// More than two rewards show a blank item icon. One or two rewards show an icon for the
		// first reward only: a hero icon when its category is 6, an item icon with its count
		// otherwise.
		if (m_present.reward_list.Length > 2)
		{
			m_item_icon = IconBase.Create<ItemIcon>(IconType.Item);
			m_item_icon.SetItem(0, 0, 0);
			m_item_icon.SetButtonStyle(false);
			m_item_icon.SetNoneNumFlag(false);
			m_item_icon.gameObject.transform.parent = m_icon_node.transform;
			m_item_icon.gameObject.transform.localScale = Vector3.one;
			m_item_icon.gameObject.transform.localPosition = Vector3.zero;
		}
		else
		{
			if (m_present.reward_list[0].category == 6)
			{
				m_hero_icon = HeroIcon.Create();
				m_hero_icon.SetHero(
					 m_present.reward_list[0].id
					, 0
					, HeroUtil.IsAwoken(m_present.reward_list[0].id)
					, false);
				m_hero_icon.SetActiveHeroLevel(false);
				m_hero_icon.gameObject.transform.parent = m_icon_node.transform;
				m_hero_icon.gameObject.transform.localScale = Vector3.one;
				m_hero_icon.gameObject.transform.localPosition = Vector3.zero;
				m_hero_icon.SetDepth(5);
			}
			else
			{
				m_item_icon = IconBase.Create<ItemIcon>(IconType.Item);
				m_item_icon.SetItem(m_present.reward_list[0].category, m_present.reward_list[0].id, m_present.reward_list[0].num);
				m_item_icon.SetButtonStyle(false);
				m_item_icon.gameObject.transform.parent = m_icon_node.transform;
				m_item_icon.gameObject.transform.localScale = Vector3.one;
				m_item_icon.gameObject.transform.localPosition = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// OverDialogを開く
	/// </summary>
	private void OpenHeroOverDialog()
	{     
		if (m_subOpenDialog == null)
		{
			// The hero over-limit dialog claims nothing on any reply; it only clears
			// m_subOpenDialog.
			Action<WindowResponse.Reply> action = delegate (WindowResponse.Reply rep) {
				switch (rep)
				{
					case WindowResponse.Reply.Approve:
						break;

					default:
						break;
				}

				m_subOpenDialog = null;
			};

			m_subOpenDialog = DialogMessage.Open(DIALOG_KIND.PRESENT_BOX_RECEIVE_OVER_HERO, action: action);
		}
	}

	/// <summary>
	/// OverDialogを開く
	/// </summary>
	private void OpenResourceOverDialog()
	{
		if (m_subOpenDialog == null)
		{
			Action<WindowResponse.Reply> action = delegate (WindowResponse.Reply rep) {
				switch (rep)
				{
					case WindowResponse.Reply.Approve:
						// リソース強制受け取り
						GetResourceOnClick(1);
						break;

					case WindowResponse.Reply.Deny:
						//	プレゼント無視
						break;
				}

				m_subOpenDialog = null;
			};

			m_subOpenDialog = DialogMessage.Open(DIALOG_KIND.PRESENT_BOX_RECEIVE_OVER_RESOURCE, action: action);
		}
	}

	/// <summary>
	/// 削除
	/// </summary>
	public void Dispose()
	{
		// Only the icons created by SetItemIcon are destroyed. The texts and m_present stay until
		// the next SetMessage.
		if (m_item_icon != null)
		{
			Destroy(m_item_icon.gameObject);
		}

		if (m_hero_icon != null)
		{
			Destroy(m_hero_icon.gameObject);
		}
	}
}
