/*
 * Tests a gold or food consume whose 1000-unit shortfall is covered by buying gems in the shop. It
 * first sends a debug request with the current cp total and "cp". On success it builds the consume
 * with ConvertParam, expecting the gem total to end at 50 minus the shortfall's gem price and the
 * resource at zero. Coroutines then accept two dialogs, click a hand-built item in the shop window
 * and accept its purchase dialog, one second apart. OnFinished compares the expectations with
 * UserDataManager.
 */
using System.Collections;
using UnityEngine;

/* resource_consume.csv、specialinstructiondata.csvの中に記載している、${行番号}＿${ケース名}の形式で動くっ */

public class ResourceConsumeManager_Consume_GemShop : MonoBehaviour
{
	public ConsumeType type = ConsumeType.Gold;
	private int extra_resource = 1000;

	private int expected_after_gem;
	private int expected_after_resource;
	/// <summary>
	/// Added in the expectation as 0 + shop_gem_num - need_gem, e.g. a price of 30 gems gives an
	/// expected total of 20.
	/// </summary>
	private int shop_gem_num = 50;
	private ConnectBase m_connect = new ConnectBase();

	private IEnumerator Start()
	{
		while ( TestNetWorkAccessor.ReadyToTest == false )
		{
			yield return null;
		}
		//resource_consume.csvは実cpをつかっているので、実cpにあわせて初期化。
		m_connect.Request( DbgDbgConsumeResourceRequest.Create( UserDataManager.Cp.cp_total, "cp" ), ( bool success, ServerWebResponse resp ) =>
		{
			// The consume starts only inside this success branch, so both expectations are set
			// before any result can arrive.
			if ( success )
			{
				ResourceConsumeManager_Consume.DbgParam param = ResourceConsumeManager_Consume.ConvertParam( type, extra_resource );
				int need_gem = ResourceConsumeManager.GetExchangeResult( param.exchange, extra_resource );
				expected_after_gem = 0 + shop_gem_num - need_gem;
				Debug.Log( "need_gem:" + need_gem );
				expected_after_resource = 0;

				ResourceConsumeManager.Consume( type, param.use_amount, OnFinished, true, DbgDbgConsumeResourceRequest.Create( param.use_amount, param.type ), null, null );
				StartCoroutine( ConfirmUseGem() );
			}
			else
			{
				IntegrationTest.Fail( gameObject, "通信失敗" );
			}
		}, false, true );
	}

	private IEnumerator ConfirmUseGem()
	{
		yield return new WaitForSeconds( 1 );
		DialogBase dialog = FindObjectOfType<DialogBase>();
		dialog.gameObject.SendMessage( "OnReplied", WindowResponse.Reply.Accept );
		StartCoroutine( ConfirmCallGemShop() );
	}
	private IEnumerator ConfirmCallGemShop()
	{
		yield return new WaitForSeconds( 1 );
		DialogBase dialog = FindObjectOfType<DialogBase>();
		dialog.gameObject.SendMessage( "OnReplied", WindowResponse.Reply.Accept );
		StartCoroutine( OnCallGemShop() );
	}
	IEnumerator OnCallGemShop()
	{
		yield return new WaitForSeconds( 1 );
		ShopWindow dialog = FindObjectOfType<ShopWindow>();
		if ( dialog != null )
		{
			// A hand-built item, price "100" with no free count, is sent to the window's
			// OnItemClicked handler in place of a listed entry.
			Shop.ShopItem item = new Shop.ShopItem();
			item.price = "100";
			item.num_free = 0;
			item.name = "aa";
			dialog.gameObject.SendMessage( "OnItemClicked", item );
			StartCoroutine( OnShopItemBuyConfirmDialogOpend() );
		}
		else
		{
			// Without a shop window the purchase step cannot run, so the test fails here.
			IntegrationTest.Fail( gameObject, "ショップウィンドウが開いてない" );
		}
	}
	private IEnumerator OnShopItemBuyConfirmDialogOpend()
	{
		yield return new WaitForSeconds( 1 );
		DialogBase dialog = FindObjectOfType<DialogBase>();
		dialog.gameObject.SendMessage( "OnReplied", WindowResponse.Reply.Accept );
	}

	void OnShopClosed( ShopWindow.Reply rep )
	{
		if ( rep == ShopWindow.Reply.OK )
		{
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

		// Passes only when the resource is zero and the gem total equals the value computed in
		// Start.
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
