/*
 * Shows popup chat messages one at a time in a single label. OnMessageUpdated copies new entries
 * from ChatManager's pop list into a local queue, ordered by increasing uid, and asks ChatManager
 * to drop the ones it skips. A coroutine then shows each queued message for m_update_interval
 * seconds, removes it from ChatManager, and clears the label when the queue empties or the chat
 * window is open. Awake must run before Setup, because Setup reads the queue and registers the
 * callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChatOneLineMessage : MonoBehaviour
{
    [SerializeField]
    private UICustomLabel m_chat_label;
    [SerializeField]
    private float m_update_interval = 0.5f;

    /// <summary>
    /// Highest uid queued so far. A message is taken only if its uid is larger; after uid 7 is
    /// queued, uids 5 and 7 go to the removal list instead.
    /// </summary>
    private long m_last_pop_uid;

    private Queue<SSvChatMessage> m_pop_msg_queue;
    private List<SSvChatMessage> m_remove_work;

    /// <summary>
    /// True while the coroutine runs, so a new update does not start a second one.
    /// </summary>
    private bool m_update_on;

    public void Setup()
    {
        m_update_on = false;
        ForceUpdateOneLineMessage();

        ChatManager.Instance.OnMessageUpdated = OnMessageUpdated;
    }

    private void Awake()
    {
        m_last_pop_uid = 0;
        m_pop_msg_queue = new Queue<SSvChatMessage>();
        m_remove_work = new List<SSvChatMessage>();

        SetOneLineMessage(string.Empty);

        m_update_on = false;
    }

    private void OnDestroy()
    {
        StopUpdateOneLineMessage();
    }

    private void OnMessageUpdated()
    {
        foreach (var msg in ChatManager.Instance.PopMessageList)
        {
            if (m_last_pop_uid < msg.uid && m_pop_msg_queue.Contains(msg) == false)
            {
                m_pop_msg_queue.Enqueue(msg);
                m_last_pop_uid = msg.uid;
            }
            else
            {
                m_remove_work.Add(msg);
            }
        }

        foreach (var remove_msg in m_remove_work)
        {
            ChatManager.Instance.RemovePopupMessage(remove_msg);
        }

        if (m_update_on == false && m_pop_msg_queue.Count > 0)
        {
            StartUpdateOneLineMessage();
        }
    }

    private void SetOneLineMessage(string msg)
    {
        m_chat_label.SetTagText(msg);
    }

    private void ForceUpdateOneLineMessage()
    {
        OnMessageUpdated();
    }

    private void StopUpdateOneLineMessage()
    {
        StopCoroutine(UpdateOneLineMessage());
    }

    private void StartUpdateOneLineMessage()
    {
        StartCoroutine(UpdateOneLineMessage());
    }

    IEnumerator UpdateOneLineMessage()
    {
        m_update_on = true;

        while (m_pop_msg_queue.Count > 0)
        {
            // When the chat window is open, the loop stops, the remaining messages stay queued and
            // the label is cleared.
            if (ChatViewController.IsOpenWindow)
            {
                break;
            }

            var chat_msg = m_pop_msg_queue.Dequeue();
            SetOneLineMessage(ChatMessageProcessor.GetOneLineMessage(chat_msg));
            ChatManager.Instance.RemovePopupMessage(chat_msg);

            yield return new WaitForSeconds(m_update_interval);
        }

        SetOneLineMessage(string.Empty);

        m_update_on = false;
    }
}
