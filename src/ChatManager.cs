/*
 * Runs a chat client as a per-frame step machine: Update hands each frame to m_Proc, whose Func is
 * set to the current step. Each network step (GetKey, ChatStart, GetGroupRommList, GetMessage)
 * sends a request through ChatCommData, parks on an empty wait step, and lets the request's
 * callback choose the next step or schedule a retry through ChangeFuncTimer. Polled messages are
 * filtered against the block list, merged by uid and capped, and listeners hear about changes
 * through OnMessageUpdated. OnError and OnFatalError escalate from delayed retries to a full Init
 * after m_RetryMax failures.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LinqWrapper;
using UnityEngine;

public class ChatManager : SingletonBase<ChatManager>
{
    /// <summary>
    /// Pairs a message uid with a callback; UnfairReport keeps at most one entry per uid.
    /// </summary>
    public class UnfairReportItem
    {
        public long uid;
        public Action<long> callback;
    }

    /// <summary>
    /// Declaration order matters: the group-room requests compare against ESTABLISH with &lt;, so
    /// RETRY, IDLE and AUTHERIZED all reject them.
    /// </summary>
    private enum ConnectState
    {
        RETRY,
        IDLE,
        AUTHERIZED,
        ESTABLISH,
        ACCEPTING
    }

    /// <summary>
    /// Interval values are seconds, because GetMessage compares them with differences of Time.time;
    /// CommInterval picks one per poll.
    /// </summary>
    public float m_CommIntervalMin = 1f;

    public float m_CommIntervalNormal = 20f;

    public float m_CommIntervalBackGround = 60f;

    public float m_CommIntervalIdle = 60f;

    public float m_CommIntervalRetry = 5f;

    public float m_CommIntervalReConnect = 20f;

    /// <summary>
    /// Compared with FingerGestures idle length; at or above it, polling slows to
    /// m_CommIntervalIdle.
    /// </summary>
    public float m_IdleThreshold = 60f;

    /// <summary>
    /// Upper bound on m_MessageList after every merge in RequestChat; m_PopMessageList has no such
    /// cap.
    /// </summary>
    public int m_MessageCapacity = 60;

    /// <summary>
    /// Number of delayed retries OnError allows before it escalates to OnFatalError.
    /// </summary>
    public int m_RetryMax = 3;

    private Procedure m_Proc;

    private ChatCommData m_Comm;

    /// <summary>
    /// Time.time when the last request was issued; GetMessage waits until CommInterval has passed
    /// since this.
    /// </summary>
    private float m_LastAccessTime;

    private bool m_Enable;

    /// <summary>
    /// Makes CommInterval return m_CommIntervalMin; cleared once a chat request is actually issued.
    /// </summary>
    private bool m_ForceGetMessage;

    private List<SSvChatRoom> m_RoomList;

    private List<SSvChatMessage> m_MessageList;

    private List<SSvChatMessage> m_PopMessageList;

    private List<UnfairReportItem> m_UnfairReportList;

    private List<SSvChatGroupRoom> m_GroupRoomList;

    private HashSet<int> m_BlackList;

    private Queue<ChatTimeLineData> m_TimeLineQueue;

    private ConnectState m_ConnState;

    /// <summary>
    /// Pending outgoing category, channel, text and whisper target; RequestChat resets them to
    /// empty and -1 after each issued request.
    /// </summary>
    private string m_SendCategory = string.Empty;

    private int m_SendChannel = -1;

    private string m_SendMessage = string.Empty;

    private string m_SendWhisper = string.Empty;

    /// <summary>
    /// True from issuing a chat request until its callback runs; _RemoveCategoryMessage waits on
    /// it.
    /// </summary>
    private bool m_InRequestChat;

    private int m_RetryCount;

    public bool Enable
    {
        get
        {
            return m_Enable;
        }
        set
        {
            // Acts only on a real change, so setting the same value again does not re-run Init or
            // Uninit.
            if (m_Enable != value)
            {
                if (value)
                {
                    m_Proc.Func = Init;
                }
                else
                {
                    m_Proc.Func = Uninit;
                }
            }
            m_Enable = value;
        }
    }

    public bool IsAvaliable
    {
        get
        {
            // Usable only after at least one successful chat poll has set ACCEPTING.
            return Enable && m_ConnState == ConnectState.ACCEPTING;
        }
    }

    public List<SSvChatRoom> RoomList
    {
        get
        {
            return m_RoomList;
        }
    }

    public List<SSvChatMessage> MessageList
    {
        get
        {
            return m_MessageList;
        }
    }

    public List<SSvChatMessage> PopMessageList
    {
        get
        {
            return m_PopMessageList;
        }
    }

    public List<SSvChatGroupRoom> GroupRoomList
    {
        get
        {
            return m_GroupRoomList;
        }
    }

    public HashSet<int> BlackList
    {
        get
        {
            return m_BlackList;
        }
    }

    public string SelectCategory
    {
        get
        {
            return m_SendCategory;
        }
    }

    public int SelectChannel
    {
        get
        {
            return m_SendChannel;
        }
    }

    public bool IsBackGroundMode { get; set; }

    public int ErrorResCode
    {
        get
        {
            return m_Comm.ErrorResCode;
        }
    }

    private bool IsIdleMode
    {
        get
        {
            return FingerGestures.Instance.IdleLength >= m_IdleThreshold;
        }
    }

    private float CommInterval
    {
        get
        {
            // Priority is forced, then idle, then background, then the server interval. Example:
            // not forced, not idle, foreground, m_Comm.Interval 0 gives 20; Interval 30 gives 30;
            // a forced reload gives 1 even while idle.
            return (!m_ForceGetMessage) ? ((!IsIdleMode) ? ((!IsBackGroundMode) ? ((m_Comm.Interval <= 0) ? m_CommIntervalNormal : ((float)m_Comm.Interval)) : m_CommIntervalBackGround) : m_CommIntervalIdle) : m_CommIntervalMin;
        }
    }

    public Action OnRoomListUpdated { get; set; }

    public Action OnMessageUpdated { get; set; }

    public SSvChatMessage PrevMessage { get; set; }

    public long PrevUID
    {
        get
        {
            // -1 when nothing has been received, so the uid filter in RequestChat accepts every
            // message.
            return (PrevMessage == null) ? (-1) : PrevMessage.uid;
        }
    }

    public string ResponseMessage
    {
        get
        {
            return m_Comm.ResponseMessage;
        }
    }

    /// <summary>
    /// The part before the first yield runs before the first Update, so m_Proc exists by the time
    /// Update calls Execute; m_Comm comes from OnSingletonAwake.
    /// </summary>
    private IEnumerator Start()
    {
        m_Comm.ErrorDelegate = (Action)Delegate.Combine(m_Comm.ErrorDelegate, new Action(OnError));
        m_Comm.FatalErrorDelegate = (Action)Delegate.Combine(m_Comm.FatalErrorDelegate, new Action(OnFatalError));
        m_Proc = new Procedure(null);
        // Chat stays off until boot and the intro tutorial have both finished.
        while ((UnityEngine.Object)SingletonBase<BootMain>.Instance == (UnityEngine.Object)null || !BootMain.IsDone)
        {
            yield return null;
        }
        while ((UnityEngine.Object)SingletonBase<TutorialManager>.Instance == (UnityEngine.Object)null || !TutorialManager.IsIntroDone)
        {
            yield return null;
        }
        if (GameFunction.IsEnabled(GameFunction.EnableType.CHAT))
        {
            Enable = true;
        }
        // Later server flag updates switch chat on or off through Enable.
        GameFunction.eventUpdateSvGameFunctionData += delegate(SvGameFunctionData data)
        {
            Enable = data.enable_chat == 1;
        };
    }

    private void Update()
    {
        m_Proc.Execute();
    }

    /// <summary>
    /// Always returns true; the next GetMessage check uses the minimum interval.
    /// </summary>
    public bool RequestReload()
    {
        m_ForceGetMessage = true;
        return true;
    }

    public void SetCategoryAndChannel(string category, int channel)
    {
        m_SendCategory = category;
        m_SendChannel = channel;
    }

    public void SubmitMessage(string category, int channel, string msg, int whisperWorldID = 0, int whisperUserID = 0)
    {
        SetCategoryAndChannel(category, channel);
        m_SendMessage = msg;
        // A whisper target is set only when both ids are nonzero, e.g. world 3 and user 45 give
        // "w3u45"; otherwise any earlier pending whisper stays.
        if (whisperWorldID != 0 && whisperUserID != 0)
        {
            m_SendWhisper = $"w{whisperWorldID}u{whisperUserID}";
        }
        m_ForceGetMessage = true;
    }

    /// <summary>
    /// Returns -1 when the uid is not in the current list.
    /// </summary>
    public int GetIndex(long uid)
    {
        return m_MessageList.FindIndex((SSvChatMessage m) => m.uid == uid);
    }

    public void UnfairReport(long uid, Action<long> callback)
    {
        // A repeated uid is ignored, so the first callback registered for it is kept.
        UnfairReportItem unfairReportItem = m_UnfairReportList.Find((UnfairReportItem i) => i.uid == uid);
        if (unfairReportItem == null)
        {
            m_UnfairReportList.Add(new UnfairReportItem
            {
                uid = uid,
                callback = callback
            });
        }
    }

    public bool RequestGroupRoomList(Action<bool> delg)
    {
        // Returns false without calling delg when the connection is not yet established.
        if (m_ConnState < ConnectState.ESTABLISH)
        {
            return false;
        }
        return m_Comm.RequestGroupRoomList(delegate(bool success)
        {
            if (success)
            {
                // The local list is replaced only on success; on failure the previous rooms stay.
                m_GroupRoomList.Clear();
                foreach (SSvChatGroupRoom item in m_Comm.GroupRoomList)
                {
                    m_GroupRoomList.Add(item);
                }
            }
            if (delg != null)
            {
                delg(success);
            }
        });
    }

    public bool RequestGroupRoomCreate(int channel, string title, string password, Action<bool> delg)
    {
        if (m_ConnState < ConnectState.ESTABLISH)
        {
            return false;
        }
        return m_Comm.RequestGroupRoomCreate(channel, title, password, delegate(bool success)
        {
            if (success)
            {
                m_GroupRoomList.Clear();
                if (m_Comm.GroupRoomList != null)
                {
                    foreach (SSvChatGroupRoom item in m_Comm.GroupRoomList)
                    {
                        m_GroupRoomList.Add(item);
                    }
                }
            }
            if (delg != null)
            {
                delg(success);
            }
        });
    }

    public bool RequestGroupRoomJoin(int channel, string password, Action<bool> delg, Action<int> anotherRoomDelg = null)
    {
        if (m_ConnState < ConnectState.ESTABLISH)
        {
            return false;
        }
        // Only forwards the success flag; the local group-room list is not refreshed here.
        return m_Comm.RequestGroupRoomJoin(channel, password, delegate(bool success)
        {
            if (delg != null)
            {
                delg(success);
            }
        });
    }

    public SSvChatGroupRoom GetGroupRoom(int chan)
    {
        foreach (SSvChatGroupRoom item in m_GroupRoomList)
        {
            if (item.chan == chan)
            {
                return item;
            }
        }
        return null;
    }

    public bool IsCreatedGroupRomm(int chan)
    {
        SSvChatGroupRoom room = GetGroupRoom(chan);
        return room != null && room.title != string.Empty;
    }

    public void AddTimeLineData(ChatTimeLineData timeline_data)
    {
        m_TimeLineQueue.Enqueue(timeline_data);
    }

    public void CheckTimeLineData()
    {
        // Sends a queued timeline entry only when no user message is pending, so it never
        // overwrites typed text.
        if (m_TimeLineQueue.Count > 0 && string.IsNullOrEmpty(m_SendMessage))
        {
            SubmitTimeLine();
        }
    }

    public void SubmitTimeLine()
    {
        // Precondition: the queue must be non-empty, since Queue.Dequeue throws otherwise. An
        // entry with an empty message is consumed and dropped.
        ChatTimeLineData chatTimeLineData = m_TimeLineQueue.Dequeue();
        string message = chatTimeLineData.Message;
        if (!string.IsNullOrEmpty(message))
        {
            m_SendCategory = chatTimeLineData.Category;
            m_SendChannel = chatTimeLineData.Channel;
            m_SendMessage = message;
            m_ForceGetMessage = true;
        }
    }

    public void RemovePopupMessage(SSvChatMessage msg)
    {
        m_PopMessageList.Remove(msg);
    }

    public void RemoveCategoryMessage(string cat)
    {
        StopCoroutine(_RemoveCategoryMessage(cat));
        StartCoroutine(_RemoveCategoryMessage(cat));
    }

    /// <summary>
    /// Removes every message of one category once any in-flight chat request has completed.
    /// </summary>
    private IEnumerator _RemoveCategoryMessage(string cat)
    {
        // Waiting keeps the removal from interleaving with the response callback that rebuilds
        // m_MessageList.
        while (m_InRequestChat)
        {
            yield return null;
        }
        List<SSvChatMessage> remove_list = m_MessageList.FindAll((SSvChatMessage msg) => msg.cat == cat);
        if (remove_list.Any())
        {
            foreach (SSvChatMessage removed in remove_list)
            {
                m_MessageList.Remove(removed);
            }
            if (OnMessageUpdated != null)
            {
                OnMessageUpdated();
            }
            // Forces a quick poll so the list is refilled soon after removal.
            m_ForceGetMessage = true;
        }
        // Clearing PrevMessage makes the next poll accept every uid again; the merge in
        // RequestChat dedupes by uid.
        PrevMessage = null;
    }

    /// <summary>
    /// Setting false then the current flag forces a transition. If chat is enabled, Func goes to
    /// Uninit and is overwritten by Init in the same frame, so only Init runs; if disabled, Uninit
    /// runs.
    /// </summary>
    public void ReStart()
    {
        Enable = false;
        Enable = GameFunction.IsEnabled(GameFunction.EnableType.CHAT);
    }

    /// <summary>
    /// Collections are created here so that they exist before Start and any public call.
    /// </summary>
    protected override void OnSingletonAwake()
    {
        m_Comm = base.gameObject.AddComponent<ChatCommData>();
        m_RoomList = new List<SSvChatRoom>();
        m_MessageList = new List<SSvChatMessage>();
        m_PopMessageList = new List<SSvChatMessage>();
        m_UnfairReportList = new List<UnfairReportItem>();
        m_GroupRoomList = new List<SSvChatGroupRoom>();
        m_BlackList = new HashSet<int>();
        m_TimeLineQueue = new Queue<ChatTimeLineData>();
    }

    protected override void OnSingletonDestroy()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Callers set Func to null first, so no step runs during the wait.
    /// </summary>
    private IEnumerator ChangeFuncTimer(Action func, float wait)
    {
        yield return new WaitForSeconds(wait);
        m_Proc.Func = func;
    }

    /// <summary>
    /// m_Comm.RequestChat returning true means the request was issued; only then does the loop park
    /// and the pending send fields reset.
    /// </summary>
    private void RequestChat(string category, int channel, string message, string whisper)
    {
        if (m_Comm.RequestChat(category, channel, message, whisper, delegate(bool success)
        {
            if (success)
            {
                if (m_Comm.MessageList.Length > 0)
                {
                    bool changed = false;
                    List<SSvChatMessage> list = new List<SSvChatMessage>(m_Comm.MessageList);
                    // Drops blocked users and anything not newer than PrevUID, then sorts
                    // ascending by uid so trimming keeps the newest.
                    list = list.Where((SSvChatMessage msg) => !BlackList.Contains(msg.user_id)).Where((SSvChatMessage msg) => msg.uid > PrevUID).OrderBy((SSvChatMessage msg) => msg.uid)
                        .ToList();
                    foreach (SSvChatMessage popItem in list)
                    {
                        SSvChatMessage pop = popItem;
                        // Popups get every new message, deduped by uid, before the capacity trim
                        // below.
                        if (m_PopMessageList.Find((SSvChatMessage m) => m.uid == pop.uid) == null)
                        {
                            m_PopMessageList.Add(pop);
                            changed = true;
                        }
                    }
                    if (list.Count > m_MessageCapacity)
                    {
                        // Keeps only the newest entries, e.g. 75 incoming with capacity 60 keeps
                        // indices 15 to 74.
                        list = list.GetRange(list.Count - m_MessageCapacity, m_MessageCapacity);
                        changed = true;
                    }
                    foreach (SSvChatMessage item in list)
                    {
                        SSvChatMessage msg = item;
                        if (m_MessageList.Find((SSvChatMessage m) => m.uid == msg.uid) == null)
                        {
                            m_MessageList.Add(msg);
                            changed = true;
                        }
                    }
                    // Re-sort by uid, then drop the oldest from the front, e.g. 50 stored plus 20
                    // new is 70, so the 10 oldest go.
                    m_MessageList = m_MessageList.OrderBy((SSvChatMessage m) => m.uid).ToList();
                    int excess = m_MessageList.Count - m_MessageCapacity;
                    if (excess > 0)
                    {
                        while (excess > 0)
                        {
                            m_MessageList.RemoveAt(0);
                            excess--;
                            changed = true;
                        }
                    }
                    if (changed)
                    {
                        if (m_MessageList.Count > 0)
                        {
                            // The newest stored message becomes PrevMessage, so the next poll only
                            // accepts later uids.
                            PrevMessage = m_MessageList[m_MessageList.Count - 1];
                        }
                        if (OnMessageUpdated != null)
                        {
                            OnMessageUpdated();
                        }
                    }
                }
                // A successful poll sends the next queued timeline entry, resets the retry count
                // and marks the connection ACCEPTING.
                CheckTimeLineData();
                m_ConnState = ConnectState.ACCEPTING;
                m_RetryCount = 0;
            }
            // Polling resumes only while enabled and accepting; otherwise Func is left for the
            // error handlers or Enable to change.
            if (m_ConnState == ConnectState.ACCEPTING && Enable)
            {
                m_Proc.Func = GetMessage;
            }
            m_InRequestChat = false;
        }))
        {
            // WaitMessageComm does nothing, which parks the loop until the callback runs.
            m_Proc.Func = WaitMessageComm;
            m_LastAccessTime = Time.time;
            m_ForceGetMessage = false;
            m_SendMessage = string.Empty;
            m_SendWhisper = string.Empty;
            m_SendCategory = string.Empty;
            m_SendChannel = -1;
            m_InRequestChat = true;
        }
    }

    /// <summary>
    /// Resets all lists and connection state, then starts the sequence at GetKey.
    /// </summary>
    private void Init()
    {
        m_Comm.Initialize();
        m_RoomList.Clear();
        m_MessageList.Clear();
        m_PopMessageList.Clear();
        m_UnfairReportList.Clear();
        m_GroupRoomList.Clear();
        m_TimeLineQueue.Clear();
        PrevMessage = null;
        m_ConnState = ConnectState.IDLE;
        m_RetryCount = 0;
        m_Proc.FuncExec = GetKey;
    }

    /// <summary>
    /// First step: the entry request. Success moves to ChatStart; failure clears Func and retries
    /// after CommInterval.
    /// </summary>
    private void GetKey()
    {
        if (m_Comm.RequestEntry(delegate (bool success)
        {
            if (success)
            {
                m_ConnState = ConnectState.AUTHERIZED;
                m_Proc.Func = ChatStart;
                
            }
            else
            {
                m_Proc.Func = null;
                StartCoroutine(ChangeFuncTimer(GetKey, CommInterval));
            }
        }))
        {
            // Parks the loop while the entry request is outstanding.
            m_Proc.Func = WaitKeyComm;
        }
    }

    private void WaitKeyComm()
    {
    }

    /// <summary>
    /// Fetches the room list, notifies OnRoomListUpdated, sets ESTABLISH and moves on to the
    /// group-room list; failure retries after CommInterval.
    /// </summary>
    private void ChatStart()
    {
        if (m_Comm.RequestChatStart(delegate(bool success)
        {
            if (success)
            {
                m_RoomList.Clear();
                if (m_Comm.RoomList != null)
                {
                    foreach (SSvChatRoom item in m_Comm.RoomList)
                    {
                        m_RoomList.Add(item);
                    }
                }
                if (OnRoomListUpdated != null)
                {
                    OnRoomListUpdated();
                }
                m_ConnState = ConnectState.ESTABLISH;
                m_Proc.Func = GetGroupRommList;
            }
            else
            {
                m_Proc.Func = null;
                StartCoroutine(ChangeFuncTimer(ChatStart, CommInterval));
            }
        }))
        {
            m_Proc.Func = WaitChatStart;
            m_LastAccessTime = Time.time;
        }
    }

    private void WaitChatStart()
    {
    }

    /// <summary>
    /// Last setup step; success starts the GetMessage polling loop, failure retries after
    /// CommInterval.
    /// </summary>
    private void GetGroupRommList()
    {
        if (m_Comm.RequestGroupRoomList(delegate(bool success)
        {
            if (success)
            {
                m_GroupRoomList.Clear();
                if (m_Comm.GroupRoomList != null)
                {
                    foreach (SSvChatGroupRoom item in m_Comm.GroupRoomList)
                    {
                        m_GroupRoomList.Add(item);
                    }
                }
                m_Proc.Func = GetMessage;
            }
            else
            {
                m_Proc.Func = null;
                StartCoroutine(ChangeFuncTimer(GetGroupRommList, CommInterval));
            }
        }))
        {
            m_Proc.Func = WaitGetGropuRommList;
            m_LastAccessTime = Time.time;
        }
    }

    private void WaitGetGropuRommList()
    {
    }

    /// <summary>
    /// Polls once the interval has elapsed, e.g. last access at 100 s and interval 20 fires when
    /// Time.time passes 120; every send rides on this poll.
    /// </summary>
    private void GetMessage()
    {
        if (Time.time - m_LastAccessTime > CommInterval)
        {
            RequestChat(m_SendCategory, m_SendChannel, m_SendMessage, m_SendWhisper);
        }
    }

    private void WaitMessageComm()
    {
    }

    private void WaitUnfairReportComm()
    {
    }

    /// <summary>
    /// Stopping coroutines cancels pending ChangeFuncTimer and _RemoveCategoryMessage runs; the
    /// lists are kept until the next Init.
    /// </summary>
    private void Uninit() 
    {       
        m_ForceGetMessage = false;
        PrevMessage = null;
        m_Proc.Func = null;
        StopAllCoroutines();
    }

    private void OnPlayerContextUpdated()
    {
    }

    /// <summary>
    /// Ignored while disabled. With m_RetryMax 3, three errors retry GetMessage after 5 s each with
    /// counts 1 to 3, and the fourth escalates; a successful poll resets the count.
    /// </summary>
    private void OnError()
    {
        if (Enable)
        {
            m_ForceGetMessage = false;
            m_Proc.Func = null;
            if (m_RetryCount >= m_RetryMax)
            {
                OnFatalError();
            }
            else
            {
                m_ConnState = ConnectState.RETRY;
                m_RetryCount++;
                UnityEngine.Debug.LogWarning(string.Format("[CHAT]リトライします.リトライ回数:{0}", m_RetryCount));
                StopCoroutine("ChangeFuncTimer");
                StartCoroutine(ChangeFuncTimer(GetMessage, m_CommIntervalRetry));
            }
        }
    }

    private void OnFatalError()
    {
        // Ignored during IDLE and AUTHERIZED, where GetKey and ChatStart schedule their own
        // retries; otherwise re-runs Init after m_CommIntervalReConnect.
        if (m_ConnState != ConnectState.IDLE && m_ConnState != ConnectState.AUTHERIZED)
        {
            if (Enable)
            {
                m_ForceGetMessage = false;
                m_Proc.Func = null;
                UnityEngine.Debug.LogWarning("[CHAT]再接続します.");
                StopCoroutine("ChangeFuncTimer");
                StartCoroutine(ChangeFuncTimer(Init, m_CommIntervalReConnect));
            }
        }
    }
}
