/*
 * In the login-stage preparation, creates a crew on the server from the field values and reloads
 * user data. It then assigns the first crew entry to the first soldier's hero and reloads user
 * data again. Each helper sets a local wait flag in its response callback and yields each frame
 * until the flag clears, so the four requests run one after another. The test phase only waits
 * five seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LinqWrapper;

public class IngameTutorial_37_sim_treat_crew2:IngameTutorialTestBase
{
	/// <summary>
	/// These values are passed in this order to DbgDbgUserCrewRequest.Create by CreateCrew.
	/// </summary>
	private int crew_id = 1;
	private int level = 1;	// 小分けレベル
	private int hp = 100;
	private int atk = 100;
	private int cannon_skill = 0;
	private int cannon_interval = 0;
	public int rarity = 1;
	private int visual_id = 1;
	private int uid_name = 1;
	private int skill1_id = 0;
	private int skill2_id = 0;
	private int skill3_id = 0;

	/// <summary>
	/// One connector is shared by all three request helpers.
	/// </summary>
	private ConnectBase m_connect = new ConnectBase();

	protected override IEnumerator Prepare_FromLoginToAgito()
	{
		yield return StartCoroutine( CreateCrew() );
		// Reloading here fills UserDataManager.Crews from the server before SetCrew reads its
		// first entry.
		yield return StartCoroutine( UpdateUserData() );

		yield return StartCoroutine( SetCrew() );

		yield return StartCoroutine( UpdateUserData() );
	}

	// テスト実施
	protected override IEnumerator PhaseTest()
	{
		yield return new WaitForSeconds( 5.0f );
	}

	// 子分を設定
	private IEnumerator SetCrew()
	{
		bool wait = true;

		// Uses whichever soldier and crew entries First() yields, so the assigned crew is not
		// chosen by id.
		long user_hero_id = UserDataManager.Soldiers.First().Value.hero.user_hero_id;
		#region 子分設定
		
		long[] user_crew_ids = new long[ 1 ];
		user_crew_ids[0] = UserDataManager.Crews.First().Value.user_crew_id;
		#endregion

		m_connect.Request(
			GamePutUserCrewsRequest.Create( user_hero_id, user_crew_ids  ),
			delegate( bool success, ServerWebResponse response ) {
				// A failed request is only logged; wait is cleared either way, so the coroutine
				// also ends on failure.
				if( ! success ) {
					Debug.LogError( "子分を海賊に設定できませんでした！" );
				}

				wait = false;
			}
		);
		
		while( wait ) {
			yield return null;
		}
	}

	private IEnumerator CreateCrew() {
		bool wait = true;
		
		m_connect.Request(
			DbgDbgUserCrewRequest.Create(
				crew_id,
				level,
				hp,
				atk,
				cannon_skill,
				cannon_interval,
				rarity,
				visual_id,
				uid_name,
				skill1_id,
				skill2_id,
				skill3_id,
				"追加" ),
			delegate( bool success, ServerWebResponse resp ) {
				if( ! success ) {
					Debug.LogError( "子分追加　通信失敗" );
				}

				wait = false;
			}
		);
		
		while( wait ) {
			yield return null;
		}
	}
	
	private IEnumerator UpdateUserData() {
		bool wait = true;
		
		m_connect.Request(
			GameGetUserDataRequest.Create(),
			delegate( bool success, ServerWebResponse response ) {
				if( success ) {
					GameGetUserDataResponse res = response as GameGetUserDataResponse;

					UserDataManager.SetUserData( res.user_id, res.friend_code, res.user_data, true );
					
					TimeManager.ServerTime = res.server_time;
				}
				else{
					// Unlike the other two helpers, a failed user-data fetch fails the integration
					// test instead of just logging.
					IntegrationTest.Fail( gameObject , "UserDataが取得できませんでした" );
				}

				wait = false;
			}
		);
		
		while( wait ) {
			yield return null;
		}
	}
}
