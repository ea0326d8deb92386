/*
 * Describes one chat room tab: its category, name key, tab index, color and the category strings
 * it shows.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// チャットのルーム情報
/// </summary>
public class ChatRoomData
{
    public ChatCategory cat_type;       // カテゴリータイプ
    public string name_key;             // カテゴリー名
    public int tab_index;
    public ColorType color; // カテゴリーの色

    // カテゴリーの配列
    public string[]       disp_cats;

    // 部屋名を取得する
    public string GetRoomName(int ch = 0) {
        // チャンネルなら専用の名称
        if (cat_type == ChatCategory.Channel) {
            return ChatUtil.GetChannelText(ch);
        }

        return Localization.Get(name_key);
    }

    // 表示カテゴリの判定
    public bool IsDispOK(string catrgory)
    {
        foreach (string disp_cat in disp_cats) {
            // This is a substring match, so a disp_cats entry "wg" accepts category "w", and an
            // empty category matches any entry.
            if (disp_cat.Contains(catrgory)) { // 対応が不確定のため、あいまい検索をいれる
                return true;
            }
        }
        return false;
    }
}
