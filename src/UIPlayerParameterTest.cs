/*
 * Integration test for the player parameter UI. After the network accessor is ready, it switches
 * to the map and sim scenes and checks that UIPlayerParameter is active in each. It then raises
 * gold and food in turn and checks that only the matching gauge animation starts. Any failed check
 * clears test_result; once TestMethod sets test_finish, Update stops the coroutine and asserts
 * test_result.
 */
using UnityEngine;
using System.Collections;

public class UIPlayerParameterTest : MonoBehaviour
{
	private bool test_finish = false;
	private bool test_result = true;

	private GameObject go_test_network_accessor = null;
	
	private void	Start()
	{
		StartCoroutine( "TestMethod" );
	}

	private void	Update()
	{
		if( test_finish ){
			Debug.Log( "TEST FINISH!" );
			// The assert runs again on every frame after test_finish is set, since nothing clears
			// the flag.
			StopCoroutine( "TestMethod" );
			
			IntegrationTest.Assert( gameObject, test_result, "Test is fails. check debug log. " );
		}
	}

	private IEnumerator TestMethod()
	{
		gameObject.AddComponent<TestNetWorkAccessor>();
		while( ! TestNetWorkAccessor.ReadyToTest ) {
			yield return new WaitForSeconds( 0.2f );
		}
		yield return new WaitForSeconds( 2.0f );
		
		// 各シーンで setDisplay されているかどうか
		string[] scene = new string[]{
			"map", "sim",
		};
		for( int i = 0 ; i < scene.Length ; i++ ){
			yield return StartCoroutine( CheckPlayerParameter( scene[i] ) );
		}
		
		// ゲージアニメーションの動作チェック
		yield return StartCoroutine( CheckGold() );
		yield return StartCoroutine( CheckFood() );
		
		// テスト終了
		yield return new WaitForSeconds( 3.0f );
		test_finish = true;
	}

	private IEnumerator CheckPlayerParameter( string scene_name )
	{
		SceneManager.ChangeScene( scene_name );
		yield return new WaitForSeconds( 2.0f );

		if( ! SingletonBase<UIPlayerParameter>.Instance.gameObject.activeSelf ){
			test_result = false;
		}
	}
	private IEnumerator CheckGold()
	{
		// Setting gold to 50000 of a 100000 maximum should start the gold gauge animation on the
		// next frame while the food gauge stays idle.
		UserDataManager.Param.gold_max = 100000;
		UserDataManager.Param.gold = 50000;

		yield return null;	// 次のフレームから調査

		UIPlayerParameter upp = SingletonBase<UIPlayerParameter>.Instance;
		GaugeAnimation gold_anim = ( GaugeAnimation )TestUtil.GetValue<UIPlayerParameter>( upp, "m_gold_anim" );
		GaugeAnimation food_anim = ( GaugeAnimation )TestUtil.GetValue<UIPlayerParameter>( upp, "m_food_anim" );
		if( gold_anim.IsPlaying && ! food_anim.IsPlaying ){
			// first succeeded
		}else{
			test_result = false;
		}

		// Both gauges must settle before CheckFood runs, otherwise a still-running gold animation
		// would fail its check.
		while( gold_anim.IsPlaying || food_anim.IsPlaying ){
			yield return null;
		}
	}

	private IEnumerator CheckFood()
	{
		UserDataManager.Param.food_max = 100000;
		UserDataManager.Param.food = 50000;

		yield return null;	// 次のフレームから調査
		
		UIPlayerParameter upp = SingletonBase<UIPlayerParameter>.Instance;
		GaugeAnimation gold_anim = ( GaugeAnimation )TestUtil.GetValue<UIPlayerParameter>( upp, "m_gold_anim" );
		GaugeAnimation food_anim = ( GaugeAnimation )TestUtil.GetValue<UIPlayerParameter>( upp, "m_food_anim" );
		// Unlike CheckGold, this does not wait for the animations to end; TestMethod waits three
		// seconds before finishing.
		if( food_anim.IsPlaying && ! gold_anim.IsPlaying ){
			// first succeeded
		}else{
			test_result = false;
		}
	}
}
