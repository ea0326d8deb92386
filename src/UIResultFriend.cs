using UnityEngine;

/// <summary>
/// After a quest battle with a helper, offers a friend request to the helper (result_friend). Either
/// button closes the screen; a sent request first shows the requested dialog.
/// </summary>
public class UIResultFriend : MonoBehaviour
{
	[SerializeField]
	private UILabel m_name_label;
	[SerializeField]
	private UIEventListener m_request_button;
	[SerializeField]
	private UIEventListener m_cancel_button;

	private ConnectBase m_connector = new ConnectBase();
	private SvFriendProfileData m_helper;

	private void Awake()
	{
		m_request_button.onClick = OnClicked_Request;
		m_cancel_button.onClick = OnClicked_Cancel;
	}

	private void Start()
	{
		BtlStartData start = GameWork.s_btl_start_data;
		m_helper = (start != null && start.player_data[0] != null) ? start.player_data[0].helper_data : null;
		// Nothing to offer without a helper.
		if (m_helper == null)
		{
			Close();
			return;
		}
		if (m_name_label != null) { m_name_label.text = m_helper.name; }
	}

	private void OnClicked_Request(GameObject go)
	{
		m_request_button.enabled = false;
		FriendUtil.CreateRequestFriend(m_connector, CallbackRequestFriend).SendRequest(m_helper.user_id);
	}

	private void OnClicked_Cancel(GameObject go)
	{
		Close();
	}

	private void CallbackRequestFriend(bool success, ServerWebResponse response)
	{
		if (!success)
		{
			Close();
			return;
		}
		FriendUtil.OpenRequestedCompleteDialog(m_helper.name, null, (WindowResponse.Reply reply) => Close());
	}

	private void Close()
	{
		Destroy(gameObject);
	}
}
