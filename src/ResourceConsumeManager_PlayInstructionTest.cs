/*
 * Tests ResourceConsumeManager.PlayInstruction for gold. Awake loads base data from a sample JSON
 * and installs user data holding INIT_GOLD gold, and Start asks to consume the consume amount. The
 * coroutine chain accepts two dialogs and closes the shop only when consume exceeds INIT_GOLD.
 * OnFinished passes only if the gold balance still equals INIT_GOLD.
 */
using System.Collections;
using System.Xml.Serialization;

using UnityEngine;

/* resource_consume.csv、specialinstructiondata.csvの中に記載している、${行番号}＿${ケース名}の形式で動くっ */

public class ResourceConsumeManager_PlayInstructionTest : MonoBehaviour
{
	public int consume = 500;
	public int INIT_GOLD = 1000;

	void Awake()
	{
		BaseData baseData = TestUtil.CreateBaseDataFromJSON( "Assets/Editor/TestCase/JSON/BaseData_sample.json" );
		BaseDataManager.SetBaseData( baseData );

		UserData dat = new UserData();
		dat.param = new SvUserParam();
		dat.param.gold = INIT_GOLD;
		dat.cp = new SvUserCP();
		UserDataManager.SetUserData( dat, false );
	}

	void Start()
	{
		ResourceConsumeManager.PlayInstruction( ConsumeType.Gold, consume, OnFinished );
		StartCoroutine( ConfirmUseGem() );

	}
	private IEnumerator ConfirmUseGem()
	{
		yield return new WaitForSeconds( 1 );
		// With the defaults, 500 against 1000, this is false, so no dialog is touched and only the
		// callback decides the test.
		if(INIT_GOLD<consume)
		{
			DialogBase dialog = FindObjectOfType<DialogBase>();
			dialog.gameObject.SendMessage( "OnReplied", WindowResponse.Reply.Accept );
			StartCoroutine( CallGemShop() );
		}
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
		if(UserDataManager.Param.gold == INIT_GOLD )
		{
			IntegrationTest.Pass( gameObject );
		}
		else
		{
			IntegrationTest.Fail( gameObject );
		}
	}
}
