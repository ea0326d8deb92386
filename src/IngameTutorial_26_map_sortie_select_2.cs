/*
 * Resets all quests, jumps the map to quest 105 and clicks start in the quest detail for its list
 * slot. The test phase waits two seconds and closes the explanation.
 */
using UnityEngine;
using System.Collections;
public class IngameTutorial_26_map_sortie_select_2:IngameTutorialTestBase
{
	private const int QUEST_ID = 105;
	/// <summary>
	/// Replaces the base user-data setup with a plain quest reset that waits until isDone; the
	/// requested tutorial state passed in is ignored.
	/// </summary>
	protected override IEnumerator CreateUserData_IngameTutorialState( TutorialIngameDef at )
	{
		{
			TestQuestDataChangeUtil util = gameObject.AddComponent<TestQuestDataChangeUtil>();
			util.CrearAllQuest();

			while( !util.isDone ){
				yield return null;
			}
		}
	}
	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return StartCoroutine( CloseLoginBouns() );
		
		// クエストデータ調整
		TestQuestDataChangeUtil util = gameObject.AddComponent<TestQuestDataChangeUtil>();
		util.CrearAllQuest();
		
		while( !util.isDone ){
			yield return null;
		}
		QuestUtil.JumpQuestMap( QUEST_ID, false, DIALOG_KIND.NONE );
		yield return new WaitForSeconds( 2.0f );
		
		MapQuestList list = SingletonBase<MapMain>.Instance.m_map_quest_list;
		SvQuestAllData[] quests = ( SvQuestAllData[] )TestUtil.GetValue<MapQuestList>( list, "m_quest_list" );
		// There is no break, so each slot whose id equals QUEST_ID gets its own start click, one
		// second apart.
		for( int i = 0 ; i < quests.Length ; i++ ){
			if( quests[i].quest_id == QUEST_ID ){
				ButtonClickUtil.OnClickQuestDetailStart( i );
				yield return new WaitForSeconds( 1 );
			}
		}
	}
	
	// テスト実施
	protected override IEnumerator PhaseTest()
	{
		yield return new WaitForSeconds( 2.0f );
		
		yield return StartCoroutine( CloseTutorialExplanation() );
	}
}
