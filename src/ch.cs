/*
 * Defines three chat components. ChatChannelToggle reports its channel number when its toggle is
 * selected. ChatCommData sends chat requests through a ConnectBase and keeps fields from each
 * response, read back through properties once that request's callback has run; errors record
 * res_code and may call ErrorDelegate or FatalErrorDelegate. ChatDummyCommData offers the same
 * properties and request methods but mostly builds rooms and messages locally and calls back one
 * frame later. In ChatCommData, RequestEntry must finish before RequestChatStart, because the
 * start request carries the key that entry stores.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

//=============================================================================
/**
 * チャットのチャンネル切り替え用トグルの管理コンポーネント
 */
public class ChatChannelToggle : MonoBehaviour
{
    [SerializeField] private UIToggle m_toggle;
    [SerializeField] private UILabel m_label;

    /// <summary>
    /// Channel number fixed by Setup and passed to eventClicked; it stays 0 until Setup runs.
    /// </summary>
    private int m_chan;

    //============================================================
    // パブリック
    //============================================================

    // チャンネルのクリック通知
    public event Action<int> eventClicked;

    // セットアップ
    public void Setup(int chan)
    {
        m_chan = chan;
        // Label text comes from ChatUtil.GetChannelText, the same source ChatRoomData uses for
        // channel room names.
        m_label.text = ChatUtil.GetChannelText(m_chan);

    }

    //============================================================
    // プライベート
    //============================================================

    //------------------------------------------------------------
    // 初期化

    void Awake()
    {
        this.eventClicked = null;

        // The lambda reads m_toggle.value when onChange fires rather than capturing a value here.
        EventDelegate.Add(m_toggle.onChange, () => {
            OnSelected(m_toggle.value);
        });
    }

    //------------------------------------------------------------
    // イベント

    void OnSelected(bool is_selected)
    {
        // Only the selected state raises eventClicked, so a change to off reports nothing.
        if(is_selected && this.eventClicked != null) {
            eventClicked(m_chan);
        }
    }
}

//=============================================================================
/**
 * 通信データ
 */
public class ChatCommData : MonoBehaviour
{
    //============================================================
    // メンバ

    // 通信
    private ConnectBase m_Connector = new ConnectBase();

    // レスポンスで得られる情報
    private string m_AuthKey ;
    /// <summary>
    /// Response fields stay null, or 0 for m_Interval, until the callback of the request that fills
    /// them runs; Initialize puts them back.
    /// </summary>
    private SSvChatRoom[] m_RoomList ;
    private SSvChatMessage[] m_MessageList ;
    private SSvChatGroupRoom[] m_GroupRoomList ;
    private int[] m_BlackList ;
    private int m_Interval ;
    private string m_ResponseMessage ;

    // エラーレスポンスコード
    private int m_ErrorResCode ;

    //============================================================

    //============================================================
    // プロパティ

    public string AuthKey {
        get { return m_AuthKey; }
    }
    public SSvChatRoom[] RoomList {
        get { return m_RoomList; }
    }
    public SSvChatMessage[] MessageList {
        get { return m_MessageList; }
    }
    public SSvChatGroupRoom[] GroupRoomList {
        get { return m_GroupRoomList; }
    }
    public int[] BlackList {
        get { return m_BlackList; }
    }
    public int Interval {
        get { return m_Interval; }
    }
    public string ResponseMessage {
        get { return m_ResponseMessage; }
    }
    public int ErrorResCode {
        get { return m_ErrorResCode; }
    }

    // エラー時のデリゲート
    public Action ErrorDelegate { get; set; }

    // 深刻なエラー時のデリゲート
    public Action FatalErrorDelegate { get; set; }

    //============================================================
    // MonoBehaviourステートメント

    // Use this for initialization
    private void Start() {
    }

    //============================================================
    // パブリックメンバ

    /**
     * 初期化
     */
    public void Initialize() {
        // Clears the response fields but leaves m_ErrorResCode and m_ResponseMessage as they are.
        m_AuthKey = string.Empty ;
        m_RoomList = null ;
        m_MessageList = null ;
        m_GroupRoomList = null ;
        m_BlackList = null;
        m_Interval = 0 ;
    }

    /**
     * エントリーリクエスト
     */
    public bool RequestEntry(Action<bool> delg) {
        // Both error handlers here only return true, so entry errors neither update ErrorResCode
        // nor call either error delegate. The returned bool is the connector's Request result,
        // while delg reports the response outcome later.
        bool is_success1 = RequestComm(
            ChatChatEntryRequest.Create(),
            (bool success, ServerWebResponse response ) => {
            // The as cast yields null for any other response type, and res.key is read without
            // checking success.
            ChatChatEntryResponse res = response as ChatChatEntryResponse ;
            m_AuthKey = res.key ;
            if(delg != null) delg(success);
        },(ServerWebResponse response) => { return true; }, (ServerWebResponse response) => { return true; });
        return is_success1;
    }

    /**
     * チャットのスタートのリクエスト
     */
    public bool RequestChatStart(Action<bool> delg) {
        // Sends the m_AuthKey saved by RequestEntry's callback. Called earlier, it sends the empty
        // key set by Initialize, or null if Initialize never ran.
        bool is_success2 = RequestComm(
            ChatStartRequest.Create(m_AuthKey),
            (bool success, ServerWebResponse response ) => {
            ChatStartResponse res = response as ChatStartResponse ;
            // Rooms and blacklist arrive together and replace the previous arrays.
            m_RoomList = res.room ;
            m_BlackList = res.black_list;
            if(delg != null) delg(success);
        },(ServerWebResponse response) => { return true; }, (ServerWebResponse response) => { return true; });
        return is_success2;
    }

    /**
     * グループルームリスト取得のリクエスト
     */
    public bool RequestGroupRoomList(Action<bool> delg) {
        bool is_success2 = RequestComm(
            ChatGroupRoomListRequest.Create(),
            (bool success, ServerWebResponse response ) => {
            ChatGroupRoomListResponse res = response as ChatGroupRoomListResponse ;
            // Replaces the whole cached group room list with the server's array.
            m_GroupRoomList = res.group_room_array;
            if(delg != null) delg(success);
        },(ServerWebResponse response) => { return true; }, (ServerWebResponse response) => { return true; });
        return is_success2;
    }

    /**
     * グループルームの作成
     */
    public bool RequestGroupRoomCreate(int channel, string title,string password , Action<bool> delg) {
        bool is_success = RequestComm(
            ChatGroupRoomCreateRequest.Create(channel, title,password),
            (bool success, ServerWebResponse response ) => {
            ChatGroupRoomCreateResponse res = response as ChatGroupRoomCreateResponse ;
            // Creating a room also returns the group room list, so the cache is refreshed without
            // a separate list request.
            m_GroupRoomList = res.group_room_array;
            m_ResponseMessage = string.Empty ;
            if(delg != null) delg(success);
        },_CreateGroupRoomErrorDelegate, _CreateGroupRoomErrorDelegate );
        return is_success;
    }

    /**
     * グループルームに参加
     */
    public bool RequestGroupRoomJoin(int channel, string password , Action<bool> delg) {
        // The join response is not read, so GroupRoomList is unchanged; both error kinds go to the
        // fatal handler.
        bool is_success = RequestComm(
            ChatGroupRoomJoinRequest.Create(channel, password),
            (bool success, ServerWebResponse response ) => {
                m_ResponseMessage = string.Empty;
                if(delg != null) delg(success);
            },_ChatFatalErrorDelegate , _ChatFatalErrorDelegate);
        return is_success;
    }

    /**
     * チャット登録リクエスト
     */
    public bool RequestChat(string category, int channel, string message,string whisper, Action<bool> delg) {
        bool is_success3 = RequestComm(
            ChatRequest.Create(category, channel, message, whisper, -1, -1),
            (bool success, ServerWebResponse response ) => {
            ChatResponse res = response as ChatResponse ;
            // The message list and interval from the response replace the previous ones rather
            // than being appended.
            m_MessageList = res.chat;
            m_Interval = res.interval;
            if(delg != null) delg(success);
        },_ChatErrorDelegate , _ChatErrorDelegate );
        return is_success3;
    }

    //============================================================
    // プライベートメンバ

    /**
     * 通信
     */
    private bool RequestComm(
        ServerWebRequestFunctions reqFunc,
        Action<bool, ServerWebResponse> procDelg,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler = null,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal = null)
    {
        bool is_success = m_Connector.Request(
            reqFunc, procDelg, false, false, errmsgHandler, errmsgHandlerFatal);
        // ErrorResCode is reset to -1 only when Request returns true; the error handlers below set
        // it to the response's res_code.
        if(is_success) {
            m_ErrorResCode = -1 ;
            m_ResponseMessage = string.Empty ;
        }
        return is_success ;
    }

    // チャットエラー時のデリゲート
    private bool _ChatErrorDelegate(ServerWebResponse response) {
        // Records the code before calling ErrorDelegate, so the delegate can read ErrorResCode.
        m_ErrorResCode = response.res_code;
        if(ErrorDelegate != null) {
            ErrorDelegate();
        }
        return true;
    }

    // チャット致命的エラー時のデリゲート
    private bool _ChatFatalErrorDelegate(ServerWebResponse response) {
        // Records the code first so FatalErrorDelegate can read it; group room join errors of both
        // kinds arrive here.
        m_ErrorResCode = response.res_code;
        if(FatalErrorDelegate != null) {
            FatalErrorDelegate();
        }
        return true;
    }

    /**
     * グループルーム作成エラー時のデリゲート
     */
    private bool _CreateGroupRoomErrorDelegate(ServerWebResponse response) {
        m_ErrorResCode = response.res_code;
        // Code 1803 is only recorded; every other code also calls FatalErrorDelegate.
        if(response.res_code == 1803) {
            return true;
        }
        if(FatalErrorDelegate != null) {
            FatalErrorDelegate();
        }
        return true;
    }
}

//=============================================================================
/**
 * ダミーデータ用チャット通信データ
 */
public class ChatDummyCommData : MonoBehaviour
{
    //============================================================
    // カスタムメンバ

    // レスポンスで得られる情報
    private string m_AuthKey ;
    /// <summary>
    /// Filled locally by the dummy requests, except after a group room create, whose list comes
    /// from the server response.
    /// </summary>
    private SSvChatRoom[] m_RoomList ;
    private SSvChatMessage[] m_MessageList ;
    private SSvChatGroupRoom[] m_GroupRoomList ;
    private int[] m_BlackList ;
    private int m_Interval ;
    private string m_ResponseMessage ;
    // エラーレスポンスコード
    private int m_ErrorResCode ;

    // ダミーユーザーの連番
    private int user;

    //============================================================
    // 通信メンバ

    private ConnectBase m_Connector = new ConnectBase();

    //============================================================
    // プロパティ

    public string AuthKey {
        get { return m_AuthKey;}
    }
    public SSvChatRoom[] RoomList {
        get { return m_RoomList; }
    }
    public SSvChatMessage[] MessageList {
        get { return m_MessageList; }
    }
    public SSvChatGroupRoom[] GroupRoomList {
        get { return m_GroupRoomList; }
    }
    public int[] BlackList {
        get { return m_BlackList; }
    }
    public int Interval {
        get { return m_Interval; }
    }
    public string ResponseMessage {
        get { return m_ResponseMessage; }
    }
    public int ErrorResCode {
        get { return m_ErrorResCode; }
    }

    // エラー時のデリゲート
    public Action ErrorDelegate { get; set; }

    // 深刻なエラー時のデリゲート
    public Action FatalErrorDelegate { get; set; }

    //============================================================
    // MonoBehaviourステートメント

    // Use this for initialization
    private void Start() {
    }

    //============================================================
    // パブリックメンバ

    /**
     * 初期化
     */
    public void Initialize() {
        // Leaves m_ErrorResCode, m_ResponseMessage and the dummy user counter untouched.
        m_AuthKey = string.Empty ;
        m_RoomList = null ;
        m_MessageList = null ;
        m_GroupRoomList = null ;
        m_BlackList = null ;
        m_Interval = 0 ;
    }
    public bool RequestEntry(Action<bool> delg) {
        // The key is set at once but delg runs one frame later; StartCoroutine needs this
        // GameObject to be active.
        m_AuthKey = "ChatDummy" ;
        StartCoroutine(WaitOneFrame(delg));
        return true;
    }

    public bool RequestChatStart(Action<bool> delg)
    {
        // Four fixed rooms; all but the system room have say set to 1.
        m_RoomList = CreateRoomList();
        // An empty blacklist rather than null.
        m_BlackList = new int[0];
        StartCoroutine(WaitOneFrame(delg));
        return true;
    }

    // ダミーのルームリストを作成
    private SSvChatRoom[] CreateRoomList()
    {
        return new SSvChatRoom[]
        {
            new SSvChatRoom() {  cat = ChatCategoryName.SYSTEM, name = "システム" },
            new SSvChatRoom() {  cat = ChatCategoryName.ALL, name = "ワールド", say =1},
            new SSvChatRoom() {  cat = ChatCategoryName.ALLIANCE, name = "勢力", say =1 },
            new SSvChatRoom() {  cat = "wb", name = "初心者", say =1 },
        };
    }

    /**
     * チャット登録リクエスト
     */
    public bool RequestChat(string category, int channel, string message
        , string whisper, Action<bool> delg )
    {
        // A null or empty message yields 0 to 2 random messages, since Random.Range with ints
        // excludes the upper bound. Any other text comes back as a single channel message from the
        // current user.
        if(string.IsNullOrEmpty(message)) {
            m_MessageList = CreateMessageList(UnityEngine.Random.Range(0,3));
        }
        else {
            SSvChatMessage msg = new SSvChatMessage();
            msg.cat = ChatCategoryName.CHANNEL;
            msg.uid = NextUID();
            msg.user_id = UserDataManager.UserID;
            msg.user = UserDataManager.Param.name;
            msg.msg = message;
            msg.world_id = 0;
            m_MessageList = new SSvChatMessage[] { msg };
        }
        // Interval is fixed at 2 for every dummy chat response.
        m_Interval = 2;
        StartCoroutine(WaitOneFrame(delg));
        return true;
    }

    // ダミーのメッセージリストを作成
    private SSvChatMessage[] CreateMessageList(int count) {
        SSvChatMessage[] msg = new SSvChatMessage[count];
        for(int i=0; i<count; i++) {
            SSvChatMessage m = null;

            // Half of the draws from 0 to 9 are even and give a normal message. The rest draw
            // again, so hero and quest messages each come out about a quarter of the time.
            int r = UnityEngine.Random.Range(0, 10);
            if( r%2 == 0 ) {
                m = CreateNormalMessage();
            }
            else {
                r = UnityEngine.Random.Range(0, 10);
                if(r%2 == 0) {
                    m = CreateHeroMessage();
                }
                else {
                    m = CreateQuestMessage();
                }
            }
            msg[i] = m;
        }
        return msg;
    }

    /**
     * 通常会話のダミーメッセージを作成
     */
    private SSvChatMessage CreateNormalMessage()
    {
        int rnd = UnityEngine.Random.Range(0, 10);
        SSvChatMessage msg = new SSvChatMessage();
        // One even/odd draw picks both the category and the matching text, so they always agree.
        msg.cat = (rnd % 2 == 0) ? ChatCategoryName.ALL : ChatCategoryName.CHANNEL;
        msg.uid = NextUID();
        // The counter is per instance and incremented first. After 7 earlier users, the next is
        // user_id 8, named USER_00008.
        msg.user_id = ++user;
        msg.user = string.Format("USER_{0:00000}", user);
        msg.msg = (rnd % 2 == 0) ? "全体チャットメッセージテスト" : "チャンネルメッセージテスト";
        msg.world_id = 0;
        return msg;
    }
    /**
     * ヒーロー会話のダミーメッセージを作成
     */
    private SSvChatMessage CreateHeroMessage()
    {
        SSvChatMessage msg = new SSvChatMessage();
        msg.cat = ChatCategoryName.CHANNEL;
        msg.uid = NextUID();
        // user_id 0 and the name DUMMY are shared by every hero and quest dummy message.
        msg.user_id = 0;
        msg.user = "DUMMY";
        msg.msg = "${h:test_user:10100020_3_1_5_0}$";
        msg.world_id = 0;
        return msg;
    }
    /**
     * クエスト会話のダミーメッセージを作成
     */
    private SSvChatMessage CreateQuestMessage()
    {
        SSvChatMessage msg = new SSvChatMessage();
        msg.cat = ChatCategoryName.CHANNEL;
        msg.uid = NextUID();
        msg.user_id = 0;
        msg.user = "DUMMY";
        msg.msg = "${q:test_user:101}$";
        msg.world_id = 0;
        return msg;
    }

    private System.Collections.IEnumerator WaitOneFrame(Action<bool> delg) {
        // yield null waits one frame; the callback always reports true.
        yield return null;
        if(delg != null) delg(true);
    }

    /// <summary>
    /// uid is ignored; only the one-frame callback runs.
    /// </summary>
    public bool RequestUnfairReport(long uid , Action<bool> delg) {
        StartCoroutine(WaitOneFrame(delg));
        return true;
    }

    //------------------------------------------------------------
    // グループルーム

    //------------------------------------------------------------
    /**
     * グループルームリスト取得のリクエスト
     */
    public bool RequestGroupRoomList(Action<bool> delg) {
        // Always 100 rooms with chan 0 through 99, each titled dummy_room with 10 users.
        m_GroupRoomList = CreateGropuRoomList(100);
        StartCoroutine(WaitOneFrame(delg));
        return true;
    }

    // ダミーのルームリストを作成
    private SSvChatGroupRoom[] CreateGropuRoomList(int count)
    {
        SSvChatGroupRoom[] roomList = new SSvChatGroupRoom[count];

        for (int i = 0; i < count; i++ )
        {
            SSvChatGroupRoom room = new SSvChatGroupRoom();
            room.title = "dummy_room";
            room.chan = i;
            room.user_num = 10;

            roomList[i] = room;
        }

        return roomList;
    }

    /**
     * グループルームの作成
     */
    public bool RequestGroupRoomCreate(int channel, string title, string password, Action<bool> delg)
    {
        // Unlike the other offline calls, this one goes to the real server through m_Connector,
        // which is created along with this component.
        bool is_success = RequestComm(
            ChatGroupRoomCreateRequest.Create(channel, title,password),
            (bool success, ServerWebResponse response ) => {
			ChatGroupRoomCreateResponse res = response as ChatGroupRoomCreateResponse ;
            // The server response replaces the locally built dummy list.
            m_GroupRoomList = res.group_room_array;
            m_ResponseMessage = string.Empty ;
            if(delg != null) delg(success);
        },_ChatErrorDelegate("ChatGroupRoomCreate"), _ChatFatalErrorDelegate("ChatGroupRoomCreate") );
        return is_success;
    }

    /**
     * グループルームに参加
     */
    public bool RequestGroupRoomJoin(int channel, string password , Action<bool> delg)
    {
        // channel and password are ignored; delg gets true a frame later.
        StartCoroutine(WaitOneFrame(delg));
        return true;
    }

    /**
     * 通信
     */
    private bool RequestComm(
        ServerWebRequestFunctions reqFunc,
        Action<bool, ServerWebResponse> procDelg,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandler = null,
        ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal = null)
    {
        bool is_success = m_Connector.Request(
            reqFunc, procDelg, false, false, errmsgHandler, errmsgHandlerFatal);
        // Unlike ChatCommData.RequestComm, only ResponseMessage is reset on a successful send.
        if (is_success) {
            m_ResponseMessage = string.Empty;
        }
        return is_success;
    }

    // チャットエラー時のデリゲート
    private ServerWebAccessManager.ErrorMessageHandler _ChatErrorDelegate(string name)
    {
        // Each call builds a new handler that returns true without recording the response.
        return new ServerWebAccessManager.ErrorMessageHandler((ServerWebResponse response) =>
        {
            return true;
        });
    }

    // チャット致命的エラー時のデリゲート
    private ServerWebAccessManager.ErrorMessageHandler _ChatFatalErrorDelegate(string name)
    {
        // The handler checks FatalErrorDelegate when it runs, so a delegate assigned after the
        // request was sent is still called.
        return new ServerWebAccessManager.ErrorMessageHandler((ServerWebResponse response) =>
        {
            if (FatalErrorDelegate != null)
            {
                FatalErrorDelegate();
            }
            return true;
        });
    }


    //============================================================
    // プライベート

    private static long s_uid;
    /// <summary>
    /// s_uid is static, so ids are unique across all dummy instances; pre-increment makes the first
    /// id 1.
    /// </summary>
    private static long NextUID()
    {
        return ++s_uid;
    }
}
