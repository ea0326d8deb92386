/*
 * Polls each frame for a MapQuestClearDirection; once one exists, it waits a second, sends Close
 * to it and ends.
 */
using UnityEngine;
using System.Collections;

public class TutorialMap2Test : TutorialTestBase
{
	protected override IEnumerator PhaseTest(){
		while(true){
			MapQuestClearDirection mqcd = FindObjectOfType<MapQuestClearDirection>();
			if( mqcd == null ){
				yield return null;
			}else{
				yield return new WaitForSeconds( 1.0f );
				mqcd.gameObject.SendMessage( "Close" , mqcd.gameObject );
				break;
			}
		}
	}
}
