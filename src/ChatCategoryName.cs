/*
 * Maps chat categories to short category strings by using a ChatCategory value's integer as an
 * index into one four-entry array, which both the named static fields and TypeToName read.
 */
using UnityEngine;

/**
 * チャットメッセージの表示名
 */
public static class ChatCategoryName {

    // メッセージの大本
    private static readonly string[] NAMES = {"s", "wg", "w", "wn"};

    // システムメッセージのカテゴリー
    public static readonly string SYSTEM = NAMES[(int)ChatCategory.System];

    // チャンネルのカテゴリー
    public static readonly string CHANNEL = NAMES[(int)ChatCategory.Channel];

    // 全体メッセージのカテゴリー
    public static readonly string ALL = NAMES[(int)ChatCategory.All];

    // 同盟メッセージのカテゴリー
    public static readonly string ALLIANCE = NAMES[(int)ChatCategory.Alliance];

    public static string TypeToName(ChatCategory type) {
        return NAMES[(int)type];
    }
}
