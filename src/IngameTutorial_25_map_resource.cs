/*
 * Gets the game ready for the resource tutorial. It closes the login bonus, turns skip off and
 * sets user data to the MAP_EarnResource tutorial state. It then opens quest 103 on the map, plays
 * it from start to its result, and clicks through the result, friend and drama screens. The test
 * phase waits five seconds and closes the explanation.
 */
using UnityEngine;
using System.Collections;
public class IngameTutorial_25_map_resource:IngameTutorialTestBase
{
	private const int QUEST_ID = 103;

	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return StartCoroutine( CloseLoginBouns() );
		
		// ここにテスト開始前の準備を記述
		GameFunction.SetFunctionEnable( GameFunction.Type.SKIP , false );
		
		// ユーザーデータをここまでのチュートリアル完了にあわせて調整
		yield return StartCoroutine( CreateUserData_IngameTutorialState( TutorialIngameDef.MAP_EarnResource ) );
		
		ButtonClickUtil.OnClickSim2Map();
		yield return new WaitForSeconds( 2.0f );
		
		yield return new WaitForSeconds( 2.0f );
		{
			QuestUtil.JumpQuestMap( QUEST_ID, false, DIALOG_KIND.NONE );
			yield return new WaitForSeconds( 2.0f );
			
			// The battle is started by list slot, not by quest id, so the quest list's
			// m_quest_list array is read to find the slot holding QUEST_ID; if no entry matches,
			// no battle runs.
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
		
		
		
		// A second Next click is sent only when the battle's m_ui_result is still non-null after
		// the first click.
		UIResult ui_result = ( UIResult )TestUtil.GetValue<BtlMain>( BtlMain.GetBtlMain(), "m_ui_result" );
		if( ui_result != null ){
			ButtonClickUtil.OnClickBattleResultNext();
			yield return new WaitForSeconds( 1 );
		}
		
		ButtonClickUtil.OnClickBattleResultFriendNo();
		yield return new WaitForSeconds( 3.0f );
		
		ButtonClickUtil.OnClickDramaSkip();
	}

	// テスト実施
	protected override IEnumerator PhaseTest()
	{
		yield return new WaitForSeconds( 5.0f );

		yield return StartCoroutine( CloseTutorialExplanation() );
	}
}
