/*
 * After the battle scene has run for five seconds, kills every living ship and hero on the DEFENSE
 * side through debug calls. It then waits for result_window to appear and clicks Next on the
 * result two seconds later.
 */
using UnityEngine;
using System.Collections;

public class TutorialRTS2Test : TutorialTestBase
{
	protected override IEnumerator PhaseTest()
	{
		while( !SceneManager.IsCurrentScene( "battle" ) ) {
			yield return null;
		}
		yield return new WaitForSeconds( 5.0f );

		// Only living units are touched, so units that are already dead get no second kill call.
		foreach( var ship in BtlMain.GetBtlMain().GetBtlPlayerAD(AD_TYPE.DEFENSE).m_ship ){
			if( ship.IsLive() ){
				ship.DebugDead();
			}
		}
		foreach( var player in BtlMain.GetBtlMain().GetBtlPlayerAD(AD_TYPE.DEFENSE).m_hero ){
			if( player.IsLive() ){
				player.SetDead( 0.1f );
			}
		}
		
		
		GameObject go_result_window = null;
		bool result_window_exist = false;

		while( result_window_exist == false ){
			go_result_window = GameObject.Find( "result_window" );

			if( go_result_window != null ){
				result_window_exist = true;
			}else{
				yield return null;
			}
		}
		yield return new WaitForSeconds( 2.0f );

		ButtonClickUtil.OnClickBattleResultNext();
	}
}
