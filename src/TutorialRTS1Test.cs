/*
 * Waits for the battle scene plus three seconds. It then polls each frame until an object named
 * tutorial_explanation exists, and finishes one second later without touching it.
 */
using UnityEngine;
using System.Collections;

public class TutorialRTS1Test : TutorialTestBase
{
	protected override IEnumerator PhaseTest()
	{
		while( !SceneManager.IsCurrentScene( "battle" ) ) {
			yield return null;
		}
		yield return new WaitForSeconds( 3.0f );
		
		bool explanation_exist_flag = false;
		GameObject go_explanation = null;
		while( explanation_exist_flag == false ){
			go_explanation = GameObject.Find( "tutorial_explanation" );
			if( go_explanation != null ){
				explanation_exist_flag = true;
			}else{
				yield return null;
			}
		}
		
		yield return new WaitForSeconds( 1.0f );
	}
}
