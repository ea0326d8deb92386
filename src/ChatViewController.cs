using System;
using System.Collections;
using System.Collections.Generic;
using LinqWrapper;
using UnityEngine;

public class ChatViewController : MonoBehaviour
{
	[SerializeField]
	private GameObject[] m_cell_prefabs;
	private ConnectBase m_Connector = new ConnectBase();

	private ChatOneLineMessage m_one_line_message;

	// 表示カテゴリ
	private static string s_select_category = null;
	// 表示カテゴリのチャンネル
	private static int s_select_channel = -1;

	private static Dictionary<string, ChatRoomData> s_room_defines = new Dictionary<string, ChatRoomData> {
		{ ChatCategoryName.SYSTEM,
			new ChatRoomData {
			name_key = string.Empty,
			tab_index = -1,
			color = ColorType.InstMessage_Accept,
			disp_cats = new string[] { ChatCategoryName.SYSTEM }
			}
		},
		{ ChatCategoryName.CHANNEL,
			new ChatRoomData {
			cat_type = ChatCategory.Channel,
			name_key = "CHAT_CHANNEL_TAB",
			color = ColorType.Chat_All,
			disp_cats = new string[] { ChatCategoryName.SYSTEM, ChatCategoryName.CHANNEL, ChatCategoryName.ALL }
			}
		},
		{ ChatCategoryName.ALL,
			new ChatRoomData {
			cat_type = ChatCategory.All,
			name_key = "CHAT_ALL_TAB",
			tab_index = 1,
			color = ColorType.Chat_All,
			disp_cats = new string[] { ChatCategoryName.SYSTEM, ChatCategoryName.ALL }
			}
		},
		{ ChatCategoryName.ALLIANCE,
			new ChatRoomData {
			cat_type = ChatCategory.Alliance,
			name_key = "CHAT_ALLIANCE_TAB",
			tab_index = 2,
			color = ColorType.Chat_Alliance,
			disp_cats = new string[] { ChatCategoryName.SYSTEM, ChatCategoryName.ALLIANCE }
			}
		},
	};

	private static ChatUserCasheHolder s_user_cache = new ChatUserCasheHolder(30);

	public static ChatViewController Instance { get; private set; }
	/// <summary> 表示中カテゴリ </summary>
	public static string SelectCategory { get { return s_select_category; } }
	/// <summary> 表示中カテゴリのチャンネル </summary>
	public static int SelectChannel { get { return s_select_channel; } }

	// カテゴリを変更
	public static void ChangeCategory(string category)
	{
		s_select_category = category;
	}

	// 表示出来るなら true
	public static bool IsDispOK(SSvChatMessage msg)
	{
		// ブラックリストの人の発言を除外
		bool is_hit = SingletonBase<ChatManager>.Instance.BlackList.Contains(msg.user_id);
		// Hidden players are dropped before the category check, whatever tab is selected.
		if (is_hit) {
			return false;
		}
		// An unknown or null category key yields null data, so nothing is shown rather than
		// throwing.
		var data = GetChatRoomData(SelectCategory);
		return data != null ? data.IsDispOK(msg.cat) : false;
	}
	public static ChatRoomData[] GetChatRoomDataAll()
	{
		return s_room_defines.Values.ToArray();
	}
	public static ChatRoomData GetChatRoomData(string cat)
	{
		// Null cat would throw here from the dictionary, so callers must pass a key.
		if (!s_room_defines.ContainsKey(cat)) {
			return null;
		}
		return s_room_defines[cat];
	}

	public static bool IsOpenWindow { get { return Instance.m_open_window; } }

	private static void ChooseChannel()
	{
		var data = BaseDataManager.GetSvChatData();
		// Falls back to 20 channels when server chat data is absent; Random.Range with ints
		// excludes the upper bound, so 20 gives 0 to 19.
		int chanel_num = data != null ? data.channel_range : 20;
		// チャンネルランダム初期化
		s_select_channel = UnityEngine.Random.Range(0, chanel_num);
	}
	private static void LoadChannel()
	{
		s_select_channel = SystemFunction.LoadLocalInt("chat_channel_key", 0);
	}
	private static void SaveChannel()
	{
		// Clamped so the unset marker -1 is never persisted; it is stored as 0.
		SystemFunction.SaveLocalInt("chat_channel_key", Mathf.Max(SelectChannel, 0));
	}

	public bool m_open_window {get;private set;}

	private void Awake()
	{
		Instance = this;
	}
	private void OnDestroy()
	{
		if(SingletonBase<ChatManager>.Instance!=null){
			SingletonBase<ChatManager>.Instance.OnMessageUpdated = null;
			SingletonBase<ChatManager>.Instance.IsBackGroundMode = true;
		}
	}
	private void OnAppicationQuit()
	{
	}

	public void Load()
	{
		// 初期状態： ワールドチャット
		if (s_select_category == null) {
			// Only the first load sets a default; later loads keep the tab the player last picked,
			// since the field is static.
			s_select_category = "wg";
		}
		// 初期状態： ワールドチャンネルからランダムに選ぶ
		if (s_select_channel == -1 && SingletonBase<ChatManager>.Instance.Enable) {
			ChooseChannel();
			JoinGroupRoom(SelectChannel);
		}

		m_one_line_message = SimMain.GetSimMain().GetSimUI.m_sim_main_ui.ChatOneLineMessage;

		// Cleared here and set back to true in OnDestroy, so the manager knows whether this view
		// is alive.
		SingletonBase<ChatManager>.Instance.IsBackGroundMode = false;
	}
	public void Init()
	{
		m_open_window = false;
		// メッセージを更新してセットアップ
		m_one_line_message.Setup();
	}
	public ChatLogWindow OpenChatLogWindow()
	{
		m_open_window = true;
		var wnd = ChatLogWindow.CreateAndOpen();
		wnd.m_window.CloseButtonDelegate = delegate(GameObject obj) {
			m_open_window = false;
			m_one_line_message.Setup();
		};
		return wnd;
	}

	/// <summary>
	/// Cell生成インデックス
	/// </summary>
	public GameObject InstatiateCell(int index)
	{
		// Index must be within the serialized prefab array or this throws.
		return Instantiate(Instance.m_cell_prefabs[index]) as GameObject;
	}

	public void SubmitMessage(string message)
	{
		// Only the channel tab sends a channel number; other categories always post on channel 0.
		var chan = SelectCategory == ChatCategoryName.CHANNEL ? SelectChannel : 0;
		SingletonBase<ChatManager>.Instance.SubmitMessage(SelectCategory, chan, message);
	}

	public void JoinGroupRoom(int chan, Action delg = null)
	{
		// StopCoroutine with a fresh iterator does not match the running one, so an earlier join
		// may still be in flight.
		StopCoroutine( _JoinGroupRoom(chan, delg) );
		StartCoroutine( _JoinGroupRoom(chan, delg) );
	}
	private IEnumerator _JoinGroupRoom(int chan, Action delg)
	{
		while (SingletonBase<ChatManager>.Instance.GroupRoomList.Count < 1) yield return null;
		if (SingletonBase<ChatManager>.Instance.IsCreatedGroupRomm(chan)) {
			RequestGroupRoomJoin(chan, delg);
		}
		else {
			RequestGroupRoomCreate(chan, delg);
		}
	}

	private void RetryJoinGroupRoom(int chan, Action delg, float wait = 1.0f)
	{
		StopCoroutine( _RetryJoinGroupRoom(chan, delg, wait) );
		StartCoroutine( _RetryJoinGroupRoom(chan, delg, wait) );
	}
	private IEnumerator _RetryJoinGroupRoom(int chan, Action delg, float wait)
	{
		yield return new WaitForSeconds(wait);
		JoinGroupRoom(chan, delg);
	}

	private void RequestGroupRoomJoin(int chan, Action delg)
	{
		SingletonBase<ChatManager>.Instance.RequestGroupRoomJoin(chan, string.Empty,
			(is_success) => {
			if (is_success) {
				EnterGroupRoom(ChatCategoryName.CHANNEL, chan, delg);
			}
		});
	}

	private void RequestGroupRoomCreate(int chan, Action delg)
	{
		SingletonBase<ChatManager>.Instance.RequestGroupRoomCreate(chan, ChatUtil.GetChannelText(chan), string.Empty,
			(is_success) => {
			if (is_success) {
				EnterGroupRoom(ChatCategoryName.CHANNEL, chan, delg);
			}
			// 既に作られていた場合
			else if (SingletonBase<ChatManager>.Instance.ErrorResCode == 1803) {
				SingletonBase<ChatManager>.Instance.GetGroupRoom(chan).title = ChatUtil.GetChannelText(chan);
				RetryJoinGroupRoom(chan, delg, 1.0f);
			}
		});
	}

	private void EnterGroupRoom(string cat, int chan, Action delg)
	{
		// Selection changes only after the server confirms, so a failed join leaves the old tab
		// and channel.
		s_select_category = cat;
		s_select_channel = chan;
		if (delg != null) {
			delg();
		}
		SingletonBase<ChatManager>.Instance.SetCategoryAndChannel(SelectCategory, SelectChannel);
	}

	public void OpenFriendDialog(int user_id)
	{
		// Non-positive ids and the player's own id open no profile.
		if (user_id <= 0) {
			return;
		}
		if (user_id == UserDataManager.UserID) {
			return;
		}
		// Cached profiles open immediately; others are fetched and cached on success, with a
		// failed request showing nothing.
		if (s_user_cache.Has(user_id)) {
			// 開く
			ChatFriendWindow.CreateAndOpen(s_user_cache.GetSvFriendProfileData(user_id), m_Connector);
		}
		else {
			// リクエスト
			GetProfileRequest(user_id);
		}
	}

	private void GetProfileRequest(int user_id)
	{
		m_Connector.Request(
			GameGetProfileRequest.Create(user_id),
			new Action<bool, ServerWebResponse>(CallbackGetProfile),
			false,
			true);
	}

	private void CallbackGetProfile(bool success, ServerWebResponse response)
	{
		if (success) {
			GameGetProfileResponse req_response = (GameGetProfileResponse)response;

			var friend_profile = req_response.user;
			s_user_cache.Add(friend_profile.user_id, friend_profile);
			// 開く
			ChatFriendWindow.CreateAndOpen(friend_profile, m_Connector);
		}
	}

	/// <summary>
	/// ブラックリストへ移動確認ダイアログ
	/// </summary>
	public void OpenConfirmBlackListDialog(SvFriendProfileData friend_data, Action opened = null, Action<WindowResponse.Reply> closed = null)
	{
		UIDialogData dlg_data =
			new UIDialogData(
				null,
				string.Format("{0}さん\r\nの発言を非表示にしますか?", friend_data.name),
				DialogBase.Type.Confirm,
				Localization.Get("FRIEND_RELEASE_DIALOG_OK_BTN"),
				null
				);

		// Adding to closed keeps any caller handler, and the player is hidden only on a Yes reply.
		closed += (WindowResponse.Reply reply) => {
			if( reply == WindowResponse.Reply.Yes ){
				AddBlackList(friend_data.user_id);
			}
		};

		DialogMessage.Open(dlg_data, opened, closed);
	}

 	private void AddBlackList(int user_id)
 	{
		SingletonBase<ChatManager>.Instance.BlackList.Add(user_id);
		// Invoked without a null check, so a handler must be set; OnDestroy clears it.
		SingletonBase<ChatManager>.Instance.OnMessageUpdated();
 	}
}
