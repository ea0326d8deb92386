/*
 * Shows the ChatManager singleton's messages as cells in a scroll list, with category tabs and a
 * channel picker. Awake wires the tabs, input checks and send button, and Load fills the channel
 * list, runs a first sync and then registers OnMessageUpdated as the manager's update callback.
 * Each sync compares the manager's message list with m_chat_cell_dict, keyed by message uid: cells
 * whose message is gone or no longer displayable are removed, and new displayable messages get
 * cells. Sending arms a one-shot action so the following sync scrolls to the newest message.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ChatLogWindow : WindowContentBase
{
    [SerializeField]
	private ChatLogWindow.Toggle[] m_toggles;

    [SerializeField]
    private ChatLogWindow.ScrollList m_chanel_list;

    [SerializeField]
    private ChatLogWindow.ScrollList m_chat_log_list;

    [SerializeField]
    private UIInput m_input;

    [SerializeField]
    private UIEventListener m_send_button;

    [SerializeField]
    private UILabel m_send_button_label;

    [SerializeField]
    private GameObject m_channel_toggle_prefab;

    [SerializeField]
    private GameObject m_chat_cell_prefab;

    [SerializeField]
    private GameObject m_chat_friend_window;

    [SerializeField]
    private GameObject m_chat_hero_window;

    [SerializeField]
    private UIEventListener m_channel_list_bg;

    /// <summary>
    /// Every cell in the chat log list has one entry here, so cells must be added and removed only
    /// through AddChatMessage and RemoveChatMessage to keep the two in step.
    /// </summary>
    private Dictionary<long, ChatLogCell> m_chat_cell_dict;

    /// <summary>
    /// Reused buffer of uids to drop, because removing from the dictionary while enumerating its
    /// Keys would throw.
    /// </summary>
    private List<long> m_remove_work;

    /// <summary>
    /// Runs once at the end of the next OnMessageUpdated and is then cleared.
    /// </summary>
    private Action OnFinishMessageUpdated;

    private string ChatInputMsg
    {
		get
		{
			// Trimmed before the length check in OnInputChanged, so whitespace-only input leaves
			// the send button disabled.
			return InputValidator.Escape(this.m_input.value.Trim());
		}
	}
    /// <summary>
    /// Slots in m_toggles; ChatRoomData.tab_index is used as the same index.
    /// </summary>
    public struct TabIndex {
		public const int Channel = 0; //チャンネル
		public const int All     = 1;
		public const int Alliance    = 2; //アライアンス
		public const int Empty_01 = 3;
		public const int Empty_02 = 4;
	}

    [Serializable]
	public class Toggle
	{
		[SerializeField]
		private UIToggle m_toggle;
		[SerializeField]
		private UILabel m_label;
		[SerializeField]
		private UIPlayAnimation m_animatin;

        private ChatRoomData m_room_data;

		public void Select()
		{
			this.m_toggle.value = true;

            return;
		}

		public bool IsSelected()
		{
            return this.m_toggle.value;
		}

        public void SetRoomData(ChatRoomData m_room_data)
		{
			this.m_room_data = m_room_data;
        }

		public void SetLabelText(string label_text)
		{
			this.m_label.text = label_text;
        }

		public void SetChangeEvent(Action<bool, ChatRoomData> change_event)
		{
			// The toggle value and room data are read when onChange fires, not now, so a later
			// SetRoomData still applies.
			EventDelegate.Add(this.m_toggle.onChange, delegate()
			{
				change_event(this.m_toggle.value, this.m_room_data);
			});

            return;
		}

        public void PlayAnimation()
		{
			this.m_animatin.Play(true, false);

            return;
		}

        public void SetDisable()
		{
			this.m_toggle.value = false;
			this.m_toggle.collider.enabled = false;
			this.m_toggle.gameObject.SetActive(false);
		}
	}

	[Serializable]
	public class ScrollList
	{
		[SerializeField]
		private UIScrollView m_scroll_view;

		[SerializeField]
		private UIScrollBar m_scroll_bar;

		[SerializeField]
		private UIGrid m_ui_grid;

		/// <summary>
		/// False when the content fits in the view; ScrollToNewMessage then leaves the bar alone.
		/// </summary>
		public bool CanScroll
		{
			get
			{
				return this.m_scroll_view.shouldMoveVertically;
			}
		}

		public void AddChild(Transform child)
		{
			this.m_ui_grid.AddChild(child);
			child.localPosition = Vector3.zero;
			child.localScale = Vector3.one;
			child.localRotation = Quaternion.identity;
            return;
		}

		public void RemoveChild(Transform child)
		{
			this.m_ui_grid.RemoveChild(child);
			GameObject.Destroy(child.gameObject);
            return;
		}

        public void RemoveChildAll()
		{
			foreach(Transform t in this.m_ui_grid.GetChildList())
			{
				this.RemoveChild(t);
			}

            return;
		}


		public void RepostionNow()
		{
			this.m_ui_grid.repositionNow = true;
            return;
		}

		public void ResetPostion()
		{
			this.m_scroll_view.ResetPosition ();
			return;
		}

		public void SetScrollBarValue(float val)
		{
			this.m_scroll_bar.value = val;
			return;
		}

		public void SetDisableDragIfFits(bool is_enable)
		{
			this.m_scroll_view.disableDragIfFits = is_enable;
            return;
		}

		public void SetCustomSort()
		{
			this.m_ui_grid.sorting = UIGrid.Sorting.Custom;
			this.m_ui_grid.onCustomSort = new BetterList<Transform>.CompareFunc (this.SortItem);
		}

		/// <summary>
		/// Sorts by ascending UID, so newer uids go lower in the grid; for uids 7 and 3 this
		/// returns 1 and 3 is placed first.
		/// </summary>
		public int SortItem(Transform a, Transform b)
		{
			ChatLogCell data_a = a.GetComponent<ChatLogCell>();
			ChatLogCell data_b = b.GetComponent<ChatLogCell>();

			if (data_a.UID == data_b.UID)
				return 0;

			return data_a.UID > data_b.UID ? 1 : -1;
		}
	}

    protected override void Awake()
	{
		base.Awake ();

		this.m_chat_cell_dict = new Dictionary<long, ChatLogCell> ();
		this.m_remove_work    = new List<long>();

		this.ClearInputValue ();
		EventDelegate.Add (this.m_input.onChange, new EventDelegate.Callback (this.OnInputChanged));
		this.m_input.onValidate = new UIInput.OnValidate (InputValidator.OnValidate_HasCharacter);

		List<ChatRoomData> room_data_list = new List<ChatRoomData> ();

		// Rooms with no ChatRoomData or a negative tab_index get no tab.
		foreach (var room in SingletonBase<ChatManager>.Instance.RoomList)
		{
			var data = ChatViewController.GetChatRoomData (room.cat);
			if (data != null)
			{
				if (data.tab_index < 0)
					continue;

				room_data_list.Add (data);
			}
		}

		foreach (var room_data in room_data_list)
		{
			// tab_index indexes m_toggles directly, so it must be below the array length.
			this.m_toggles[room_data.tab_index].SetRoomData (room_data);
			this.m_toggles[room_data.tab_index].SetLabelText (room_data.GetRoomName (0));
			this.m_toggles[room_data.tab_index].SetChangeEvent (this.OnClicked_Tab);
		}

		// Slots 2 to 4 are hidden even if a room was assigned to them above, leaving Channel and
		// All usable.
		this.m_toggles [2].SetDisable ();
		this.m_toggles [3].SetDisable ();
		this.m_toggles [4].SetDisable ();

		this.m_send_button.onClick          = this.OnClicked_Send;
		this.m_send_button_label.text       = Localization.Get ("CHAT_SUBMIT_BUTTON");
		this.m_input.activeTextColor = this.m_input.label.color;

		// Done after SetChangeEvent so the tab's handler is already attached.
		this.m_toggles [TabIndex.Channel].Select ();
		this.m_channel_list_bg.onClick = (GameObject obj) => 
		{
			this.CloseChannellist ();
		};

		// Needed so RepostionNow orders cells by uid rather than by creation order.
		this.m_chat_log_list.SetCustomSort ();
	}

	public static ChatLogWindow CreateAndOpen()
	{
		// Load depends on the dictionary and list created in Awake, so it must run after Create
		// and before the window is shown.
		var window = WindowBase.Create<ChatLogWindow> ("Assets/Resources/Prefabs/Interfaces/Sim/chat_log_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		window.Load ();
		window.Open ();

		return window;
	}

    public override void DestroyWindow()
	{
		SingletonBase<ChatManager>.Instance.OnMessageUpdated -= this.OnMessageUpdated;
		base.DestroyWindow ();
		return;
	}

    protected override void OnClosed()
	{
		base.OnClosed ();
		// Every close destroys the window; a new one has to come from CreateAndOpen.
		this.DestroyWindow ();

		return;
	}

    protected override void OnOpend()
	{
		base.OnOpend ();
		TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.SIM_Chat);
		return;
	}

    public void Load()
	{
		this.m_toggles [TabIndex.Channel].SetLabelText (ChatUtil.GetChannelText (ChatViewController.SelectChannel));
		this.CreateChannelToggle ();

		// The first sync runs before registering, and the assignment below replaces any handler
		// already set on the manager.
		this.OnMessageUpdated ();
		this.ScrollToNewMessage ();

		SingletonBase<ChatManager>.Instance.OnMessageUpdated = this.OnMessageUpdated;
		return;
	}

    private void CreateChannelToggle()
	{
		foreach (var group_room in SingletonBase<ChatManager>.Instance.GroupRoomList)
		{
			GameObject obj = (GameObject)GameObject.Instantiate (this.m_channel_toggle_prefab);
			ChatChannelToggle toggle = obj.GetComponent<ChatChannelToggle> ();
			toggle.Setup (group_room.chan);
			toggle.eventClicked += this.OnClicked_Channel;

			this.m_chanel_list.AddChild (obj.transform);
		}
	}

    private void AddChatMessage(SSvChatMessage msg)
	{
		GameObject obj  = (GameObject)GameObject.Instantiate (this.m_chat_cell_prefab);
		ChatLogCell cell = obj.GetComponent<ChatLogCell> ();
		cell.Setup(msg);
		cell.eventOpenFriendDialog += this.OnOpenFriendDialog;
		cell.eventOpenHeroDialog   += this.OnOpenHeroDialog;

		this.m_chat_log_list.AddChild (obj.transform);
		this.m_chat_cell_dict.Add (msg.uid, cell);
	}

    private void RemoveChatMessage(ChatLogCell cell)
	{
		this.m_chat_cell_dict.Remove (cell.UID);
		this.m_chat_log_list.RemoveChild (cell.transform);

		return;
	}

    private void OnMessageUpdated()
	{
		List<SSvChatMessage> msg_list = SingletonBase<ChatManager>.Instance.MessageList;

		if (msg_list == null)
			return;

		this.m_remove_work.Clear();
		// Cells are dropped when IsDispOK rejects their message, for example after a category
		// change, or when no message in msg_list has their uid.
		foreach (long uid in this.m_chat_cell_dict.Keys)
		{
			ChatLogCell cell = this.m_chat_cell_dict [uid];
			if (!ChatViewController.IsDispOK(cell.ChatMessage) || msg_list.Find(item => item.uid == cell.UID) == null)
			{
				this.m_remove_work.Add (uid);
			}
		}

		foreach (long uid in this.m_remove_work)
		{
			this.RemoveChatMessage (this.m_chat_cell_dict [uid]);
		}

		if (msg_list.Count > 0)
		{
			int endIndx = 0;
			endIndx = msg_list.Count - 1;

			// Messages are added in list order and only when no cell holds their uid, so a
			// repeated uid never reaches Dictionary.Add. The break on endIndx stops at the same
			// last index as the loop condition.
			for (int loopCnt = 0; loopCnt < msg_list.Count; loopCnt ++)
			{
				SSvChatMessage msg = msg_list[loopCnt];
				if (!this.m_chat_cell_dict.ContainsKey (msg.uid) && ChatViewController.IsDispOK(msg))
				{
					this.AddChatMessage (msg);
				}

				if (loopCnt >= endIndx)
					break;
			}
		}

		// Reposition applies the uid sort; ResetPostion then refits the scroll view to the new
		// content.
		this.m_chat_log_list.RepostionNow();
		this.m_chat_log_list.ResetPostion();

		if (this.OnFinishMessageUpdated != null)
		{
			this.OnFinishMessageUpdated();
			// Cleared after running so one send causes at most one scroll.
			this.OnFinishMessageUpdated = null;
		}

		return;
	}

    private void ScrollToNewMessage()
	{
		if (this.m_chat_log_list.CanScroll) 
		{
			this.m_chat_log_list.SetScrollBarValue (1.0f);
		}
		return;
	}

    private void ClearInputValue()
	{
		this.m_input.value = string.Empty;
		this.OnInputChanged ();
		return;
	}

    private void OnInputChanged()
	{
		// Enabled only while the chat manager is available and the escaped input is non-empty.
		this.m_send_button.GetComponent<UIButton> ().isEnabled = SingletonBase<ChatManager>.Instance.IsAvaliable && this.ChatInputMsg.Length > 0;
		return;
	}

    // Callback

    private void OnClicked_Send(GameObject obj)
	{
		// Set before submitting so the update that follows the submission scrolls down; if no
		// update arrives, it stays pending for the next one.
		this.OnFinishMessageUpdated = this.ScrollToNewMessage;
		ChatViewController.Instance.SubmitMessage (this.ChatInputMsg);

		this.ClearInputValue ();
		return;
	}

    private void OnClicked_Tab(bool is_selected, ChatRoomData room)
	{
		if (is_selected)
		{
			// Switches the category first so the resync's IsDispOK check filters by the new tab.
			ChatViewController.ChangeCategory (ChatCategoryName.TypeToName (room.cat_type));
			this.OnMessageUpdated ();
			this.ScrollToNewMessage ();
		}

		return;
	}

    private void OnClicked_Channel(int chan)
	{
		// Choosing the current channel only closes the list. Otherwise, once the join completes,
		// old channel messages are removed and the tab shows the new channel.
		if (ChatViewController.SelectChannel != chan)
		{
			ChatViewController.Instance.JoinGroupRoom(chan, delegate()
			{
				SingletonBase<ChatManager>.Instance.RemoveCategoryMessage(ChatCategoryName.CHANNEL);

				this.m_toggles [TabIndex.Channel].SetLabelText (ChatUtil.GetChannelText (chan));
			});
		}

		this.CloseChannellist ();

		return;
	}

    private void CloseChannellist()
	{
		// Also run by clicking the list background, so the tab animation is the only thing that
		// hides the list.
		this.m_toggles [TabIndex.Channel].PlayAnimation ();

		return;
	}

	private void OnOpenFriendDialog(int user_id, object[] options)
	{
		ChatViewController.Instance.OpenFriendDialog (user_id);
		return;
	}

	private void OnOpenHeroDialog(int hero_id, object[] options)
	{
		// options must hold boxed ints in the order level, grade, info id, awakening type; any
		// other type makes the unboxing cast throw.
		int level    = (int)options [0];
		int grade_id = (int)options [1];
		int info_id  = (int)options [2];
		int awaken   = (int)options [3];
		ChatHeroWindow.CreateAndOpen (hero_id, info_id, level, grade_id, HeroUtil.IsAwoken((HeroAwakeningTypeDef)awaken));

		return;
	}
}
