/*
 * Closes the login bonus, disables skip, sets user data to the MAP_EarnResource tutorial state,
 * and switches from sim to the map.
 */
using UnityEngine;
using System.Collections;
public class IngameTutorial_28_map_resource_ship:IngameTutorialTestBase
{
	private const int QUEST_ID = 205;
	/// <summary>
	/// Waits three seconds, then polls each frame until QuestUtil reports 204 as the last quest id.
	/// </summary>
	protected IEnumerator skip_hub()
	{
		yield return new WaitForSeconds( 3.0f );

		while(true){
			if( QuestUtil.GetLastQuestId() == 204 ){
				break;
			}
			yield return null;
		}
	}
	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return StartCoroutine( CloseLoginBouns() );
		
		// ここにテスト開始前の準備を記述
		GameFunction.SetFunctionEnable( GameFunction.Type.SKIP , false );
		
		// ユーザーデータをここまでのチュートリアル完了にあわせて調整
		yield return StartCoroutine( CreateUserData_IngameTutorialState( TutorialIngameDef.MAP_EarnResource ) );
		
		ButtonClickUtil.OnClickSim2Map();
		yield return new WaitForSeconds( 2.0f );
	}
}
