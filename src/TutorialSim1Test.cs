/*
 * Waits for the gacha scene and skips the premium gacha direction once it is playing. It then
 * waits for the 2D hero direction to start and finish, taps it, and closes the hero info window
 * that appears.
 */
using UnityEngine;
using System.Collections;

public class TutorialSim1Test : TutorialTestBase
{
	protected override IEnumerator PhaseTest()
	{
		while( !SceneManager.IsCurrentScene( "gacha" ) ) {
			yield return null;
		}
		yield return new WaitForSeconds( 3.0f );

		GachaDirection_Premium direction = null;
		while( true ){
			direction = FindObjectOfType<GachaDirection_Premium>();
			if( direction == null ){
				yield return null;
			}else{
				yield return new WaitForSeconds( 3.0f ); // SKIP ボタンが出てくるのを待つ

				// If the direction is not playing after three seconds, the loop finds it again and
				// waits another three seconds before rechecking.
				if( direction.IsPlaying ){
					direction.gameObject.SendMessage( "OnClick_Skip", base.gameObject );
					break;
				}
			}
		}

		HeroGetDirection dir_2d = ( HeroGetDirection )TestUtil.GetValue<GachaDirection_Premium>( direction, "m_2d_direction" );
		// Waiting for the start first keeps the next loop from exiting before the 2D direction has
		// begun.
		while( !dir_2d.IsPlaying ){
			yield return null;
		}
		while( dir_2d.IsPlaying ){
			yield return null;
		}

		// 2d演出、タッチから入る詳細ウィンドウをClose
		dir_2d.gameObject.SendMessage( "OnClick" );

		while( HeroInfoWindow.Instance == null ){
			yield return null;
		}

		yield return new WaitForSeconds( 1.5f );
		HeroInfoWindow.Instance.m_full_window.m_close_button.gameObject.SendMessage( "OnClick" );
	}
}
