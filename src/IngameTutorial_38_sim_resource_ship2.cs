/*
 * In the login-stage preparation, adds ship 40010000 at level 1 through DbgDbgUserShipRequest. It
 * yields each frame until the callback clears wait; a failure is only logged.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_38_sim_resource_ship2 : IngameTutorialTestBase
{
	protected override IEnumerator Prepare_FromLoginToAgito()
	{
		string ship_id = "40010000";	// 船種「ゴールド船」
		string ship_level = "1";

		bool wait = true;

		ConnectBase m_Connector= new ConnectBase();
		m_Connector.Request(
			DbgDbgUserShipRequest.Create(
				ship_id,		// ship_id
				ship_level,	// level
				"true",		// rare_flag
				"0",		// exp
				"0",		// luck
				"追加" ),		// execType
			delegate( bool success, ServerWebResponse response ) {
				if( ! success ) {
					Debug.LogError( "ゴールド船建造できませんでした" );
				}
				
				wait = false;
			}
		);
		while( wait ) {
			yield return null;
		}
	}
}
