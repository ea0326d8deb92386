/*
 * Resets all quests, jumps the map to quest 107 and clicks start in the quest detail for each list
 * slot holding that id; the test phase is inherited unchanged.
 */
using UnityEngine;
using System.Collections;
public class IngameTutorial_27_map_sortie_select_3:IngameTutorialTestBase
{
	private const int QUEST_ID = 107;
	/// <summary>
	/// Whatever tutorial state is requested, this override only resets all quests and waits until
	/// the reset reports isDone.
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
		// The two-second wait lets the jump settle before m_quest_list is read.
		QuestUtil.JumpQuestMap( QUEST_ID, false, DIALOG_KIND.NONE );
		yield return new WaitForSeconds( 2.0f );
		
		MapQuestList list = SingletonBase<MapMain>.Instance.m_map_quest_list;
		SvQuestAllData[] quests = ( SvQuestAllData[] )TestUtil.GetValue<MapQuestList>( list, "m_quest_list" );
		for( int i = 0 ; i < quests.Length ; i++ ){
			if( quests[i].quest_id == QUEST_ID ){
				ButtonClickUtil.OnClickQuestDetailStart( i );
				yield return new WaitForSeconds( 1 );
			}
		}
	}
}
