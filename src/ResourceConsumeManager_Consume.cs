/*
 * Tests ResourceConsumeManager.Consume for gold or food. It waits for the network test helper,
 * logs in through the helper object found by name, then asks to consume the whole held amount plus
 * one. Before the call it prices the one-unit shortfall in gems to get the expected gem total, and
 * it expects the resource to reach zero. A coroutine accepts the first dialog a second later and
 * fails the test if a shop window shows up after another second. OnFinished compares the stored
 * expectations with UserDataManager to pass or fail.
 */
using System.Collections;
using System.IO;
using System.Xml.Serialization;

using UnityEngine;

/* resource_consume.csv、specialinstructiondata.csvの中に記載している、${行番号}＿${ケース名}の形式で動くっ */

public class ResourceConsumeManager_Consume : MonoBehaviour
{
	/// <summary>
	/// Holds one consume request: the amount to ask for, the lowercase type string given to the
	/// debug request, and the exchange kind used for gem pricing.
	/// </summary>
	public class DbgParam
	{
		public int use_amount;
		public string type;
		public ExchangeType exchange;
	}

	[SerializeField]
	TestNetWorkAccessor test_network_accesor;

	public ConsumeType type = ConsumeType.Gold;
	private int extra_resource = 1;

	private int expected_after_gem;
	private int expected_after_resource;

	private IEnumerator Start()
	{
		while ( TestNetWorkAccessor.ReadyToTest == false )
		{
			yield return null;
		}

		GameObject obj = GameObject.Find( "TestNetWorkAccessor" );
		TestNetWorkAccessor test_network_accesor = obj.GetComponent<TestNetWorkAccessor>();
		// Login must finish before Consume reads the balances it builds expectations from.
		yield return StartCoroutine( test_network_accesor.LoginCharenge() );

		Consume( type, extra_resource, out expected_after_gem, out expected_after_resource );
		StartCoroutine( ConfirmUseGem() );
	}


	/// <summary>
	/// Only Gold and Food yield a parameter; Time and every other type return null. The amount is
	/// the current balance plus extra_amount, e.g. 1000 gold with extra 1 gives 1001.
	/// </summary>
	public static DbgParam ConvertParam( ConsumeType type, int extra_amount )
	{
		DbgParam ret = new DbgParam();
		int use_amount;
		if ( type == ConsumeType.Gold )
		{
			ret.exchange = ExchangeType.GOLD;
			ret.type = "gold";
			use_amount = UserDataManager.Param.gold + extra_amount;
		}
		else if ( type == ConsumeType.Food )
		{
			ret.exchange = ExchangeType.FOOD;
			ret.type = "food";
			use_amount = UserDataManager.Param.food + extra_amount;
		}
		else if ( type == ConsumeType.Time )
		{
			return null;
		}
		else
		{
			//リソース指定はないけど、Gemで消費できるやつ。PlayInstructionしか対応しない。
			return null;
		}

		ret.use_amount = use_amount;
		return ret;
	}

	public void Consume( ConsumeType type, int extra_resource, out int expected_after_gem, out int expected_after_resource )
	{
		DbgParam param = ConvertParam( type, extra_resource );
		// Only the extra amount is priced in gems, because the held balance covers the rest. The
		// expected gem total is the current cp_total minus that price.
		int need_gem = ResourceConsumeManager.GetExchangeResult( param.exchange, extra_resource );
		expected_after_gem = UserDataManager.Cp.cp_total - need_gem;
		expected_after_resource = 0;

		ResourceConsumeManager.Consume( type, param.use_amount, OnFinished, true, DbgDbgConsumeResourceRequest.Create( param.use_amount, param.type ), null, null );

	}
	private IEnumerator ConfirmUseGem()
	{
		yield return new WaitForSeconds( 1 );
		DialogBase dialog = FindObjectOfType<DialogBase>();
		dialog.gameObject.SendMessage( "OnReplied", WindowResponse.Reply.Accept );
		StartCoroutine( CallGemShop() );
	}
	IEnumerator CallGemShop()
	{
		yield return new WaitForSeconds( 1 );
		ShopWindow dialog = FindObjectOfType<ShopWindow>();
		// A shop window appearing after the first dialog was accepted counts as failure in this
		// case.
		if ( dialog != null )
		{
			IntegrationTest.Fail( gameObject );
		}
	}

	private void OnFinished( bool consumed )
	{
		int result_resource = 0;
		if ( type == ConsumeType.Gold )
		{
			result_resource = UserDataManager.Param.gold;
		}
		else if ( type == ConsumeType.Food )
		{
			result_resource = UserDataManager.Param.food;
		}

		// Both must hold: the resource at zero and the gem total at the precomputed value.
		if ( result_resource == expected_after_resource && UserDataManager.Cp.cp_total == expected_after_gem )
		{
			IntegrationTest.Pass( gameObject );
		}
		else
		{
			Debug.LogWarning( string.Format( type.ToString() + ": result{0} expected{1}\nGem: result{2} expected{3}"
					, result_resource, expected_after_resource
					, UserDataManager.Cp.cp_total, expected_after_gem ) );
			IntegrationTest.Fail( gameObject, "消費量が想定外" );
		}

	}

	private void OnConnectionEnd( bool success, ServerWebResponse resp )
	{
		if ( success == false )
		{
			IntegrationTest.Fail( gameObject, "通信失敗" );
		}
	}
}
