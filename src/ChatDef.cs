// チャット定義用クラス
public class ChatDef {
    // チャット件数
    public const int CASHE_MAX = 30;

    // チャンネルの表示幅
    public const int CHANNEL_RANGE_DEFAULT = 20;

    // チャンネルの初期値
    public const int CHANNEL_DEFAULT = 0;

    // カテゴリーの初期値
    public const string CATEGORY_DEFAULT = "wg";

    // チャットのチャンネルのキー
    public const string CHAT_CHANNEL_KEY = "chat_channel_key";

    // システムメッセージのユニークID
    public const long SYSTEM_MSG_UID = long.MaxValue;

    /// <summary>
    /// Declared static readonly, unlike the consts above, so other assemblies read this value at
    /// run time rather than compiling in a copy.
    /// </summary>
    public static readonly int TIMELINE_COND_HERO_RARITY  = 5;

    /// <summary>
    /// Also static readonly, so referencing assemblies pick up a changed value without being
    /// rebuilt.
    /// </summary>
    public static readonly int TIMELINE_COND_QUEST_TIME_LEFT = 3540;
}
