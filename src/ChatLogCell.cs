/*
 * Holds one chat message for a log cell and hands the whole cell to
 * ChatMessageProcessor.ProcessCell. It relays press, drag and scroll input from a listener to this
 * GameObject. It also turns dialog-open requests into events for subscribers.
 */
using UnityEngine;

/**
 * チャットログ表示用セルの管理コンポーネント
 */
public class ChatLogCell : MonoBehaviour 
{
    [SerializeField] private UICustomLabel m_label;

    private SSvChatMessage m_chat_msg;

    //============================================================
    // プロパティ
    //============================================================
    public UICustomLabel Label { get {return m_label;} }
    public SSvChatMessage ChatMessage { get {return m_chat_msg;} }
    /// <summary>
    /// Reads through ChatMessage, so using it before Setup throws a NullReferenceException.
    /// </summary>
    public long UID { get {return ChatMessage.uid;} }

    //============================================================
    // パブリックメンバ用
    //============================================================

    // 全画面友達ウィンドウの開く通知
    public event System.Action<int ,object[]> eventOpenFriendDialog;
    public event System.Action<int ,object[]> eventOpenHeroDialog;

    // セットアップする
    public void Setup(SSvChatMessage chat_msg) 
    {
        // Stored before ProcessCell, so the cell passed in already carries the new message.
        m_chat_msg = chat_msg;
        ChatMessageProcessor.ProcessCell(this);
    }

    /**
     * セルのスクロールイベントを設定
     */
    public void SetScrollEvent(UIEventListener listener)
    {
        // SendMessage reaches every component on this GameObject; DontRequireReceiver means no
        // error is raised when none handles the message.
        listener.onPress = (GameObject go, bool state) => {
            SendMessage("OnPress", state, SendMessageOptions.DontRequireReceiver);
        };
        listener.onDrag = (GameObject go, Vector2 delta) => {
            SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
        };
        listener.onScroll = (GameObject go, float delta) => {
            SendMessage("OnScroll", delta, SendMessageOptions.DontRequireReceiver);
        };
    }

    // 友達のウィンドウを開く
    public void OpenFriendDialog(int user_id, object[] options)
    {
        if(eventOpenFriendDialog != null) {
            eventOpenFriendDialog(user_id, options);
        }
    }

    // ヒーローウィンドウを表示
    public void OpenHeroDialog(int hero_id, object[] options)
    {
        if (eventOpenHeroDialog != null)
        {
            eventOpenHeroDialog(hero_id,options);
        }
    }
}
