/*
 * Plays quest 103 with quest skip toggled on, then plays quest 104 from start to its result. It
 * then clicks through the result, friend and drama screens, and taps the clear direction five
 * seconds later.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_32_map_scout : IngameTutorialTestBase
{
	private const int QUEST_ID = 104;
	
	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return StartCoroutine( CloseLoginBouns() );
		
		// マップにクエストデータを用意
		QuestUtil.JumpQuestMap( 103, false, DIALOG_KIND.NONE );
		yield return new WaitForSeconds( 2.0f );
		
		// m_quest_skip is flipped rather than set and is flipped back after the start click, so
		// its earlier value is restored.
		SingletonBase<MapMain>.Instance.m_quest_skip = !SingletonBase<MapMain>.Instance.m_quest_skip;
		MapQuestList skip_list = SingletonBase<MapMain>.Instance.m_map_quest_list;
		SvQuestAllData[] skip_quests = ( SvQuestAllData[] )TestUtil.GetValue<MapQuestList>( skip_list, "m_quest_list" );
		// Quest 103 is started by its list slot; if no entry matches, the click is skipped, but
		// the flag is still flipped back.
		for( int i = 0 ; i < skip_quests.Length ; i++ ){
			if( skip_quests[i].quest_id == 103 ){
				ButtonClickUtil.OnClickQuestDetailStart( i );
				yield return new WaitForSeconds( 1 );
				break;
			}
		}
		SingletonBase<MapMain>.Instance.m_quest_skip = !SingletonBase<MapMain>.Instance.m_quest_skip;
		yield return new WaitForSeconds( 2.0f );
		{
			QuestUtil.JumpQuestMap( QUEST_ID, false, DIALOG_KIND.NONE );
			yield return new WaitForSeconds( 2.0f );
			
			MapQuestList list = SingletonBase<MapMain>.Instance.m_map_quest_list;
			SvQuestAllData[] quests = ( SvQuestAllData[] )TestUtil.GetValue<MapQuestList>( list, "m_quest_list" );
			for( int i = 0 ; i < quests.Length ; i++ ){
				if( quests[i].quest_id == QUEST_ID ){
					yield return StartCoroutine( ExecRtsFromStart_ToRtsResult( i, true ) );
					break;
				}
			}
			
		}
		ButtonClickUtil.OnClickBattleResultNext();
		yield return new WaitForSeconds( 1 );
		
		// Reads the battle's m_ui_result; a second Next click is sent only while it is still
		// non-null.
		UIResult ui_result = ( UIResult )TestUtil.GetValue<BtlMain>( BtlMain.GetBtlMain(), "m_ui_result" );
		if( ui_result != null ){
			ButtonClickUtil.OnClickBattleResultNext();
			yield return new WaitForSeconds( 1 );
		}
		
		ButtonClickUtil.OnClickBattleResultFriendNo();
		yield return new WaitForSeconds( 3.0f );
		
		ButtonClickUtil.OnClickDramaSkip();
		
		yield return new WaitForSeconds( 5.0f );
	
		ButtonClickUtil.OnTapClearDirection();
		
		yield return new WaitForSeconds( 1.0f );
	}
}
