/*
 * Tests TimeConsume on a span of 61 minutes 1 second. Awake loads sample base data and installs
 * user data with 1000 gold before creating the consumer. Start requests the consume, then
 * coroutines one second apart accept two dialogs and close the shop window. OnFinished passes
 * whatever result it receives.
 */
using System.Collections;
using System.Xml.Serialization;

using System;
using UnityEngine;

public class TimeConsumeSequenceTest : MonoBehaviour
{
	private TimeConsume time;
	private CpConsume cp;
	void Awake()
	{
		BaseData baseData = TestUtil.CreateBaseDataFromJSON( "Assets/Editor/TestCase/JSON/BaseData_sample.json" );
		BaseDataManager.SetBaseData( baseData );

		UserData dat = new UserData();
		dat.param = new SvUserParam();
		dat.param.gold = 1000;
		dat.cp = new SvUserCP();
		UserDataManager.SetUserData( dat, false );
		time = new TimeConsume();
	}

	void Start()
	{
		// The span is passed in milliseconds: 61*60000 + 1000 = 3661000, cast to int.
		time.Consume((int)new TimeSpan(0, 61, 1).TotalMilliseconds, OnFinished );
		StartCoroutine( ConfirmUseGem() );
	}
	private IEnumerator ConfirmUseGem()
	{
		yield return new WaitForSeconds( 1 );
		DialogBase dialog = FindObjectOfType<DialogBase>();
		dialog.gameObject.SendMessage( "OnReplied", WindowResponse.Reply.Accept );
		StartCoroutine( CallGemShop() );
	}
	private IEnumerator CallGemShop()
	{
		yield return new WaitForSeconds( 1 );
		DialogBase dialog = FindObjectOfType<DialogBase>();
		dialog.gameObject.SendMessage( "OnReplied", WindowResponse.Reply.Accept );
		StartCoroutine( CloseGemShop() );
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
