/*
 * Takes quest 616 up to battle start with skip disabled and quests reset. It then toggles
 * DEBUG_EN_DEAD_ATK, starts the battle, and answers Yes to the yes/no dialog fifteen seconds
 * later.
 */
using UnityEngine;
using System.Collections;
public class IngameTutorial_35_rts_lose:IngameTutorialTestBase
{
	private const int QUEST_ID = 616;
	
	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return StartCoroutine( CloseLoginBouns() );
		
		// マップにクエストデータを用意
		GameFunction.SetFunctionEnable( GameFunction.Type.SKIP , false );
		{
			TestQuestDataChangeUtil util = gameObject.AddComponent<TestQuestDataChangeUtil>();
			util.CrearAllQuest();
			
			while( !util.isDone ){
				yield return null;
			}
		}
		
		QuestUtil.JumpQuestMap( QUEST_ID, false, DIALOG_KIND.NONE );
		yield return new WaitForSeconds( 2.0f );
		
		MapQuestList list = SingletonBase<MapMain>.Instance.m_map_quest_list;
		SvQuestAllData[] quests = ( SvQuestAllData[] )TestUtil.GetValue<MapQuestList>( list, "m_quest_list" );
		// There is no break, so each list slot with id QUEST_ID runs the sequence up to battle
		// start.
		for( int i = 0 ; i < quests.Length ; i++ ){
			if( quests[i].quest_id == QUEST_ID ){
				yield return StartCoroutine( ExecRtsFromStart_ToRtsStart( i, true ) );
			}
		}
		
		// 味方船全滅コードに修正
		BtlDebugParam.DBGPRM.DEBUG_EN_DEAD_ATK = !BtlDebugParam.DBGPRM.DEBUG_EN_DEAD_ATK;
		// The debug flag was toggled, not set, and nothing here restores it; a run that begins
		// with it already on turns it off.
		ButtonClickUtil.OnClickBattleStart();

		
		yield return new WaitForSeconds( 15.0f );
		ButtonClickUtil.OnClickYesNoDialogYes();
	}
}
