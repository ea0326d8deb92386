/*
 * Chat helpers: a size-limited cache of friend profiles keyed by user id, and static functions
 * that build timeline entries and chat strings. The timeline checks do nothing until the intro
 * tutorial is done. After that, they add one ChatTimeLineData to ChatManager for each qualifying
 * hero or quest, tagged with the selected channel, and then call CheckTimeLineData once. The
 * connection error is built as a system message carrying the largest possible uid.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChatUserCasheHolder
{
    private class CacheData
    {
        public CacheData(int index, SvFriendProfileData friend_data)
        {
            this.index = index;
            this.friend_data = friend_data;
        }

        public int index { get; private set; }
        public SvFriendProfileData friend_data { get; private set; }
    }

    private Dictionary<int, CacheData> m_cache_dict;

    private int m_cashe_max;
    /// <summary>
    /// Insertion counter. Each added entry takes the next value, so the smallest index marks the
    /// oldest entry.
    /// </summary>
    private int m_current_index;

    public ChatUserCasheHolder(int cashe_max)
    {
        m_cashe_max = cashe_max;
        m_current_index = 0;
        m_cache_dict = new Dictionary<int, CacheData>(m_cashe_max);
    }

    public void Add(int user_id, SvFriendProfileData friend_data)
    {
        // Dictionary.Add throws ArgumentException for a user_id that is already present; Has
        // reports whether it is.
        m_cache_dict.Add(user_id, new CacheData(m_current_index, friend_data));
        m_current_index++;
        CheckCacheCount();
    }

    public bool Has(int user_id)
    {
        return m_cache_dict.ContainsKey(user_id);
    }

    public void ClearAll()
    {
        m_current_index = 0;
        m_cache_dict.Clear();
    }

    public SvFriendProfileData GetSvFriendProfileData(int user_id)
    {
        return m_cache_dict[user_id].friend_data;
    }

    private void CheckCacheCount()
    {
        // Evicts the entry with the lowest insertion index once the count passes the limit. With a
        // limit of 2, adding users A, B and C removes A.
        if (m_cache_dict.Count > m_cashe_max)
        {
            var min_element = m_cache_dict.OrderBy(n => n.Value.index).First();
            m_cache_dict.Remove(min_element.Key);
        }
    }
}

public class ChatUtil
{
    public static void CheckTimeLine(params SvUserHeroData[] heroes)
    {
        if (TutorialManager.IsIntroDone == false)
        {
            return;
        }

        foreach (SvUserHeroData hero in heroes)
        {
            // Null entries are skipped; each hero at or above the rarity threshold adds one entry.
            if (hero != null && hero.rarity >= ChatDef.TIMELINE_COND_HERO_RARITY)
            {
                ChatManager.Instance.AddTimeLineData(CreateTimeLineData(
                    ChatCategoryName.CHANNEL,
                    ChatViewController.SelectChannel,
                    CreateTimeLineMessage(hero)
                ));
            }
        }

        ChatManager.Instance.CheckTimeLineData();
    }

    public static void CheckTimeLine(SvQuestAllData[] quests)
    {
        if (TutorialManager.IsIntroDone == false)
        {
            return;
        }

        int FLOP_FREE_TIME = Mathf.FloorToInt(BaseDataManager.GetDefineData(DefineDataType.SHARE_QUEST_APPEAR_TIME));
        // The define value is multiplied by 60 and reduced by 30. A value of 10 gives 570, so only
        // quests with time_left of at least 570 qualify.
        int check_time = (FLOP_FREE_TIME * 60) - 30;

        foreach (SvQuestAllData quest_all_data in quests)
        {
            SvQuestData base_data = QuestUtil.GetBaseQuestByID(quest_all_data.quest_id);
            if (base_data.type == 8 && quest_all_data.time_left >= check_time)
            {
                ChatManager.Instance.AddTimeLineData(CreateTimeLineData(
                    ChatCategoryName.CHANNEL,
                    ChatViewController.SelectChannel,
                    CreateTimeLineMessage(quest_all_data)
                ));
            }
        }

        ChatManager.Instance.CheckTimeLineData();
    }

    private static ChatTimeLineData CreateTimeLineData(string category, int channel, string message)
    {
        return new ChatTimeLineData(category, channel, message);
    }

    // メッセージ内容
    private static string CreateTimeLineMessage(SvUserHeroData hero)
    {
        return ChatMessageProcessor.CreateHeroTag(hero.hero_id, new object[] { hero.level, hero.evolve_count, hero.rarity, hero.awakening_type });
    }

    private static string CreateTimeLineMessage(SvQuestAllData quest)
    {
        return ChatMessageProcessor.CreateQuestTag(quest.quest_id, new object[0]);
    }

    public static string GetUserNameText(string user_name)
    {
        // Puts square brackets inside the [u] tags, so abc becomes [u][abc][/u].
        return string.Format("[u][{0}][/u]", user_name);
    }

    public static string GetChannelText(int ch)
    {
        // The localized CHAT_CHANNEL_TAB text serves as the format string, with the channel number
        // as {0}.
        return string.Format(Localization.Get("CHAT_CHANNEL_TAB"), ch);
    }

    public static SSvChatMessage GetConnetErrorMessage()
    {
        // With long.MaxValue as the uid, no other uid can exceed it. The user id and world id are
        // both -1.
        return CreateSSvChatMessage(
            long.MaxValue,
            ChatCategoryName.SYSTEM,
            -1,
            "SYSTEM",
            Localization.Get("CHAT_MSG_CONNECT_ERROR"),
            -1
        );
    }

    private static SSvChatMessage CreateSSvChatMessage(long arg_uid, string arg_cat, int arg_user_id, string arg_user, string arg_msg, int arg_world_id = -1)
    {
        return new SSvChatMessage()
        {
            uid = arg_uid,
            cat = arg_cat,
            user_id = arg_user_id,
            user = arg_user,
            msg = arg_msg,
            world_id = arg_world_id
        };
    }
}
