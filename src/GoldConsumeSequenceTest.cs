/*
 * Drives a gold-consumption test. It waits until the network test helper reports ready, installs
 * user data with 1000 gold, and asks GoldConsume to spend one more gold than is held. Coroutine
 * steps one second apart then accept two dialogs and close the shop window. The test passes from
 * the consume callback whatever its result.
 */
using System.Collections;
using UnityEngine;

public class GoldConsumeSequenceTest : MonoBehaviour
{
	private GoldConsume gold;
	private CpConsume cp;
	private GameObject go_test_network_accessor;

	// Use this for initialization
	void Awake()
	{
		gold = new GoldConsume();
	}

	private IEnumerator Start()
	{
		// Any leftover helper object with this name is destroyed before a fresh helper component
		// is added to this object.
		GameObject go = GameObject.Find( "test_network_accessor" );
		if ( go != null )
		{
			Object.Destroy( go );
		}
		gameObject.AddComponent<TestNetWorkAccessor>();
		while ( TestNetWorkAccessor.ReadyToTest == false )
		{
			yield return null;
		}

		yield return new WaitForSeconds( 2 );
		UserData dat = new UserData();
		dat.param = new SvUserParam();
		dat.param.level = 1;
		dat.param.gold = 1000;
		dat.cp = new SvUserCP();
		UserDataManager.SetUserData( dat, false );
		// Requests one more than the 1000 gold just installed (1001), so the amount exceeds the
		// balance.
		gold.Consume( UserDataManager.Param.gold + 1, OnFinished );
		StartCoroutine( ConfirmUseGem() );
	}

	private IEnumerator ConfirmUseGem()
	{
		yield return new WaitForSeconds( 1 );
		DialogBase dialog = FindObjectOfType<DialogBase>();
		// If no dialog is found, the chain stops here and only the consume callback ends the test.
		if ( dialog != null )
		{
			dialog.gameObject.SendMessage( "OnReplied", WindowResponse.Reply.Accept );
			StartCoroutine( CallGemShop() );
		}
	}


	private IEnumerator CallGemShop()
	{
		yield return new WaitForSeconds( 1 );
		DialogBase dialog = FindObjectOfType<DialogBase>();
		if ( dialog != null )
		{
			dialog.gameObject.SendMessage( "OnReplied", WindowResponse.Reply.Accept );
			StartCoroutine( CloseGemShop() );
		}
	}

	private IEnumerator CloseGemShop()
	{
		yield return new WaitForSeconds( 1 );
		ShopWindow dialog = FindObjectOfType<ShopWindow>();
		dialog.Close();
	}

	private void OnFinished( bool resp )
	{
		IntegrationTest.Pass( gameObject );
	}

}
