/*
 * Cycles through tips, showing a new title and body every five seconds or on a tap. Start loads
 * the title and text tables into id-keyed dictionaries, restores the saved index from PlayerPrefs
 * and shows a tip at once. SetTips reads the entries at 90000 + index and 95000 + index, advances
 * the index and saves it, so the sequence resumes in the next session. A missing title at the
 * current index wraps the sequence to 0.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class Tips : MonoBehaviour
{
    /// <summary>
    /// Tipsのタイトルが振ってあるIDの始まり
    /// </summary>
    private const Int32 TIPS_TITLE_START_ID = 90000;

    /// <summary>
    /// Tipsの本文が振ってあるIDの始まり
    /// </summary>
    private const Int32 TIPS_TEXT_START_ID = 95000;

    /// <summary>
    /// Tipsを切り替えるまでの時間
    /// </summary>
    private const Single TIPS_TIMEOUT = 5.0f;

    /// <summary>
    /// Tipsのタイトルを表示するラベル
    /// </summary>
    public UILabel m_title;

    /// <summary>
    /// Tipsの本文を表示するラベル
    /// </summary>
    public UICustomLabel m_tips;

    /// <summary>
    /// Tipsをタッチしたらランダムにチップスを切り替えるボタン
    /// </summary>
    public UIEventListener m_listener;

    /// <summary>
    /// Tipsを切り替えるタイマー
    /// </summary>
    private Single m_timer;

    /// <summary>
    /// 最後に表示したTipsのインデックス
    /// </summary>
    private Int32 m_last_index;

    /// <summary>
    /// Tipsのタイトルを格納しているディクショナリ
    /// </summary>
    private Dictionary<IPrimaryKey, object> m_title_dictionary;

    /// <summary>
    /// Tipsの本文を格納しているディクショナリ
    /// </summary>
    private Dictionary<IPrimaryKey, object> m_text_dictionary;

    private void Start()
    {
        m_listener.onClick += new UIEventListener.VoidDelegate(OnClickTips);

        TextAsset title = ResourceLoader.Load("Assets/Resources/tips_title_data.txt") as TextAsset;
        TextAsset text = ResourceLoader.Load("Assets/Resources/tips_text_data.txt") as TextAsset;

        m_title_dictionary = DataTextLoader.CreateTextDictionary("tips_title_data", title.text);
        m_text_dictionary = DataTextLoader.CreateTextDictionary("tips_text_data", text.text);

        // The saved value is the next tip to show, because SetTips increments before saving.
        m_last_index = PlayerPrefs.GetInt("TIPS_INDEX", 0);

        SetTips();
    }

    private void Update()
    {
        // Tipsを切り替えるタイマーが回っていたら
        m_timer += Time.deltaTime;

        // タイマーが指定時間を超えたら
        if (m_timer > TIPS_TIMEOUT)
        {
            SetTips();

            // タイマーを初期化
            m_timer = 0.0f;
        }
    }

    private void SetTips()
    {
        // Tipsのタイトル文字列が格納されているデータがない場合
        IdKey title_key = new IdKey(TIPS_TITLE_START_ID + m_last_index);
        // Example: with titles 90000–90004 and index 5, key 90005 is missing, so the index wraps
        // to 0 and shows 90000 with 95000.
        if (m_title_dictionary.ContainsKey(title_key) == false)
        {
            // Tipsのタイトルを0番から表示する
            m_last_index = 0;
        }

        title_key = new IdKey(TIPS_TITLE_START_ID + m_last_index);
        IdKey tips_text_key = new IdKey(TIPS_TEXT_START_ID + m_last_index);

        // Only the title key is checked, so the body table must hold an entry at every index that
        // has a title.
        m_title.text = (String)m_title_dictionary[title_key];
        m_tips.SetTagText((String)m_text_dictionary[tips_text_key]);

        m_last_index++;

        // Saved after the increment, so a restart continues with the tip after the one just shown.
        PlayerPrefs.SetInt("TIPS_INDEX", m_last_index);
    }

    private void OnClickTips(GameObject go)
    {
        SetTips();
        // Restarts the five-second countdown after a manual switch.
        m_timer = 0.0f;
    }
}
