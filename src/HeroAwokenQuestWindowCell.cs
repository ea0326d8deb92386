/*
 * Fills one row of the awakening list with a title, an info line and one of three state objects:
 * not cleared, go or cleared. SetupDrama uses fixed texts and picks cleared or not cleared from a
 * single flag. SetupQuest builds the info line from the quest's area and map hub, then picks the
 * state from the user's quest records. Only the go state gets a click handler, and that handler
 * jumps to the quest map.
 */
using UnityEngine;

public class HeroAwokenQuestWindowCell : MonoBehaviour
{
    [SerializeField] 
	private UILabel m_title;
    [SerializeField] 
	private UILabel m_info;

	//覚醒リスト横ボタン
    [SerializeField] 
	private GameObject m_none_obj;
	[SerializeField] 
	private UILabel m_none_label;
    [SerializeField] 
	private GameObject m_opened_obj;
	[SerializeField] 
	private UILabel m_opened_label;
    [SerializeField] 
	private GameObject m_cleared_obj;
    [SerializeField] 
	private UILabel m_cleared_label;

	/// <summary>
	/// 覚醒リスト内のセル初期設定を行います。
	/// </summary>
	private void Awake()
	{
		// All three state objects start hidden, so a state appears only when a Setup call
		// activates it through SetClearedButton, SetNoneButton or SetOpenedButton.
		m_none_obj.SetActive(false);
		m_opened_obj.SetActive(false);
		m_cleared_obj.SetActive(false);
	}
    /// <summary>
	/// 覚醒演出の状況に基づいたセルを構成します。
	/// </summary>
    /// <param name="is_drama_played">覚醒シネマ演出が再生済みかどうか</param>
    public void SetupDrama(bool is_drama_played)
    {
        m_title.text = Localization.Get("AWOKEN_QUEST_DIALOG_INTRO_DRAMA");
        m_info.text  = Localization.Get("AWOKEN_QUEST_DIALOG_AGITO");

        if ( is_drama_played )
        {
            SetClearedButton();
        }
        else
        {
            SetNoneButton();
        }
    }
    /// <summary>
    /// QuestDataからセルを構成します。
    /// </summary>
    /// <param name="quest_data"></param>
    public void SetupQuest( SvQuestData quest_data ) {
        SetText( quest_data );
        SetButton( quest_data );
    }
    /// <summary>
    /// テキストを入れます
    /// </summary>
    /// <param name="quest_data"></param>
    private void SetText( SvQuestData quest_data ){
        m_title.text = quest_data.title_text;

        // string.Format fills this localized format with the area title as argument 0 and the map
        // hub position title as argument 1.
        string format_string   = Localization.Get( "AWOKEN_QUEST_DIALOG_AREA_POSITION" );

        MapArea area           = DataTableManager.GetData<MapArea>(quest_data.area_id);
        string  area_text      = area.GetTitle();
        
        SvMapHubData mapData   = BaseDataManager.GetMapHubData( quest_data.area_id, quest_data.position_id );
        string position_text   = mapData.title_text;

        m_info.text = string.Format( format_string, area_text, position_text );
    }
    /// <summary>
    /// バナーボタンの文字列、アクションを設定します。
    /// </summary>
    /// <param name="quest_data"></param>
    private void SetButton( SvQuestData quest_data ) {
		// The checks run in this order: no user record for the quest gives not cleared; a record
		// with is_cleared equal to 1 gives cleared; otherwise the go state appears only when
		// QuestUtil.CanPlayQuest allows play, and not cleared is used again when it does not.
		if ( UserDataManager.Quests.ContainsKey(quest_data.id) == false )
		{
			SetNoneButton();
			return;
		}

        SvQuestAllData svQuestAllData = UserDataManager.Quests[quest_data.id];
        if ( svQuestAllData.is_cleared == 1 ) {
            SetClearedButton();
            return;
        }

        if ( QuestUtil.CanPlayQuest( quest_data.id ) ) {
            SetOpenedButton();
            // The handler reads the area title when the click happens and passes it as the
            // dialog's context format string before jumping, for the QUEST_JUMP_SKILL_CONFIRM
            // dialog that the jump opens.
            UIEventListener.Get(m_opened_obj).onClick = delegate( GameObject go ) {
                MapArea area      = DataTableManager.GetData<MapArea>(quest_data.area_id);
                string  area_text = area.GetTitle();
                DialogBase.SetContextFormatStrings( new string[] {
                    area_text
                } );
                QuestUtil.JumpQuestMap( quest_data.id, true, DIALOG_KIND.QUEST_JUMP_SKILL_CONFIRM );
            };
        }
        else {
            SetNoneButton();
            return;
        }
    }
    /// <summary>
    /// クリア済み状態のセルにします。
    /// </summary>
    private void SetClearedButton() {
        m_cleared_obj.SetActive(true);
        m_cleared_label.text = Localization.Get( "AWOKEN_QUEST_DIALOG_CLEARED" );
    }
    /// <summary>
    /// 未クリア状態のセルにします。
    /// </summary>
    private void SetNoneButton() {
        m_none_obj.SetActive(true);
        m_none_label.text = Localization.Get( "AWOKEN_QUEST_DIALOG_NOT_CLEARED" );
    }
    /// <summary>
    /// クエストの進行方向ボタンを設定します。
    /// </summary>
    private void SetOpenedButton() {
        m_opened_obj.SetActive(true);
        m_opened_label.text = Localization.Get( "AWOKEN_QUEST_DIALOG_GO" );
    }
}
