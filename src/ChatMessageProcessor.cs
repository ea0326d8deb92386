using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Chat tags: links to a hero or a quest inside a chat message, written {hero:ID:level:evolve:rarity:awaken}
/// and {quest:ID}. A tag with a backslash before it is escaped and shows as plain text, which is how
/// InputValidator keeps players from typing tags.
/// </summary>
public static class ChatMessageProcessor
{
	const string TAG_HERO = "hero";
	const string TAG_QUEST = "quest";

	/// <summary>
	/// An unescaped tag; the escape string is a backslash (InputValidator's ESCAPE_STR).
	/// </summary>
	static readonly Regex s_tag_regex = new Regex(@"(?<!\\)\{(?<tag>hero|quest):(?<id>-?\d+)(?<opt>(:-?\d+)*)\}");
	static readonly Regex s_escaped_regex = new Regex(@"\\(\{(hero|quest):-?\d+(:-?\d+)*\})");

	public static string CreateHeroTag(int hero_id, object[] options)
	{
		return CreateTag(TAG_HERO, hero_id, options);
	}

	public static string CreateQuestTag(int quest_id, object[] options)
	{
		return CreateTag(TAG_QUEST, quest_id, options);
	}

	static string CreateTag(string tag, int id, object[] options)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append('{').Append(tag).Append(':').Append(id);
		foreach (object option in options)
		{
			sb.Append(':').Append(System.Convert.ToInt32(option));
		}
		return sb.Append('}').ToString();
	}

	public static bool ContainsChatTag(string text)
	{
		return !string.IsNullOrEmpty(text) && s_tag_regex.IsMatch(text);
	}

	/// <summary>
	/// Puts esc_str before every unescaped tag.
	/// </summary>
	public static string Escape(string text, string esc_str)
	{
		return s_tag_regex.Replace(text, m => esc_str + m.Value);
	}

	/// <summary>
	/// Fills a chat log cell: the sender's name (none for system messages) and the message with its
	/// tags shown as underlined names. Tapping the text opens the first hero of the message, or else
	/// the sender's profile.
	/// </summary>
	public static void ProcessCell(ChatLogCell cell)
	{
		SSvChatMessage msg = cell.ChatMessage;
		string head = (msg.cat == ChatCategoryName.SYSTEM) ? string.Empty : ChatUtil.GetUserNameText(msg.user) + " ";
		cell.Label.SetTagText(head + Translate(msg.msg, true));

		Match hero = FindTag(msg.msg, TAG_HERO);
		UIEventListener.Get(cell.Label.gameObject).onClick = (GameObject go) => {
			if (hero != null)
			{
				cell.OpenHeroDialog(int.Parse(hero.Groups["id"].Value), GetOptions(hero));
			}
			else
			{
				cell.OpenFriendDialog(msg.user_id, new object[0]);
			}
		};
	}

	/// <summary>
	/// The message as one plain line, "name : text", for the ticker.
	/// </summary>
	public static string GetOneLineMessage(SSvChatMessage msg)
	{
		string text = Translate(msg.msg, false);
		return (msg.cat == ChatCategoryName.SYSTEM) ? text : string.Format("{0} : {1}", msg.user, text);
	}

	static string Translate(string text, bool link)
	{
		if (string.IsNullOrEmpty(text)) { return string.Empty; }
		text = s_tag_regex.Replace(text, m => {
			string name = GetName(m.Groups["tag"].Value, int.Parse(m.Groups["id"].Value));
			return link ? "[u]" + name + "[/u]" : name;
		});
		return s_escaped_regex.Replace(text, "$1");
	}

	static string GetName(string tag, int id)
	{
		if (tag == TAG_HERO)
		{
			return HeroUtil.GetName(id) ?? string.Empty;
		}
		SvQuestData quest = QuestUtil.GetBaseQuestByID(id);
		return (quest != null) ? quest.title_text : string.Empty;
	}

	static Match FindTag(string text, string tag)
	{
		if (string.IsNullOrEmpty(text)) { return null; }
		for (Match m = s_tag_regex.Match(text); m.Success; m = m.NextMatch())
		{
			if (m.Groups["tag"].Value == tag) { return m; }
		}
		return null;
	}

	/// <summary>
	/// The numbers after the id, boxed, as the tag was created with.
	/// </summary>
	static object[] GetOptions(Match m)
	{
		string[] parts = m.Groups["opt"].Value.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
		object[] options = new object[parts.Length];
		for (int i = 0; i < parts.Length; ++i)
		{
			options[i] = int.Parse(parts[i]);
		}
		return options;
	}
}
