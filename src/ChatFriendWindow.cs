/*
 * Shows a friend's profile in a centered dialog with buttons to send a friend request, visit, or
 * blacklist that user. CreateAndOpen loads the prefab, then Setup stores the profile and connector
 * that the button handlers later use and fills the labels and icon, and only then is the window
 * opened. Closing always destroys the window. The request and blacklist flows close it from
 * callbacks of follow-up dialogs.
 */
using UnityEngine;

public class ChatFriendWindow : WindowContentBase
{
    //============================================================
    [SerializeField] private UIEventListener m_request_button;
    [SerializeField] private UIEventListener m_visit_button;
    [SerializeField] private UIEventListener m_bracklist_button;
    [SerializeField] private UILabel m_friend_name;
    [SerializeField] private UILabel m_rank_num;
    [SerializeField] private UILabel m_level_num;
    [SerializeField] private Transform m_icon_root;
    [SerializeField] private UISprite m_bg;


    private SvFriendProfileData m_friend_data;
    private ConnectBase m_Connector;

    /// <summary>
    /// Handlers are wired once here; they read m_friend_data and m_Connector, so they depend on
    /// Setup having run before any click.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        m_request_button.onClick = OnClicked_Request;
        m_visit_button.onClick = OnClicked_Visit;
        m_bracklist_button.onClick = OnClicked_BlackList;
    }

    public static ChatFriendWindow CreateAndOpen(SvFriendProfileData friend_data , ConnectBase conn) {
        string prefab_path = "Assets/Resources/Prefabs/Interfaces/Sim/chat_friend_window.prefab";
        ChatFriendWindow win = Create<ChatFriendWindow>(prefab_path, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center );
        win.Setup(friend_data,conn);
        win.Open();
        return win;
    }

    public void Setup(SvFriendProfileData friend_data, ConnectBase conn) {
        m_friend_data = friend_data;
        m_Connector = conn;
        m_friend_name.text = m_friend_data.name;

        int rank_num = m_friend_data.rank;

        // A rank of zero or below shows the RESULT_PVP_RANK_OUTSIDE text. For example, rank 12
        // shows "12" and rank 0 shows the text.
        m_rank_num.text = (rank_num > 0) ? rank_num.ToString() : Localization.Get("RESULT_PVP_RANK_OUTSIDE");
        m_level_num.text = m_friend_data.level.ToString();

        UIButton button = m_request_button.GetComponent<UIButton>();
        // The request button is disabled only when the profile status equals 3; any other status
        // leaves it enabled.
        button.isEnabled = !(m_friend_data.status == 3);

        SetIcon();
    }


    public override void DestroyWindow() {
        base.DestroyWindow();
    }

    protected override void OnClosed()
    {
        base.OnClosed();
        DestroyWindow();
    }

    private void SetIcon() {
        HeroIcon icon = HeroIcon.Create();

        icon.SetFriendHero( m_friend_data, false );
        icon.SetActiveHeroFrame(true);

        SetIconParent(icon);
    }

    /// <summary>
    /// Local position and scale are reset after reparenting, so the icon sits at the root's origin
    /// at unit size; its depth is then set from m_bg.
    /// </summary>
    private void SetIconParent(IconBase icon) {
        icon.gameObject.transform.parent = m_icon_root;
        icon.gameObject.transform.localPosition = Vector3.zero;
        icon.gameObject.transform.localScale = Vector3.one;

        icon.SetDepth(m_bg);
    }


    private void OnClicked_Request(GameObject obj) {
        FriendUtil.CreateRequestFriend( m_Connector, CallbackRequestFriend ).SendRequest( m_friend_data.user_id );
    }

    private void OnClicked_Visit(GameObject obj) {
        FriendUtil.VisitFriend(m_friend_data, m_Connector);
    }

    /// <summary>
    /// On failure nothing happens here. On success, the completion dialog's button closes this
    /// window whatever reply it gives.
    /// </summary>
    private void CallbackRequestFriend( bool success, ServerWebResponse response )
    {
        if (success)
        {
            System.Action<WindowResponse.Reply> onButtonClick = ( WindowResponse.Reply reply ) => {
                Close();
            };
            FriendUtil.OpenRequestedCompleteDialog( m_friend_data.name, null,onButtonClick );
        }
    }

    /// <summary>
    /// Only a RIGHT_BUTTON reply from the confirmation closes this window; other replies leave it
    /// open.
    /// </summary>
    private void OnClicked_BlackList(GameObject obj) {
        System.Action<WindowResponse.Reply> onButtonClick = ( WindowResponse.Reply reply ) => {
            if (reply == WindowResponse.Reply.RIGHT_BUTTON)
            {
                Close();
            }
        };
        ChatViewController.Instance.OpenConfirmBlackListDialog(m_friend_data, null, onButtonClick);
    }
}
