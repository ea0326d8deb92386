/*
 * Tests that closing the gem shop without buying leaves gems and the resource unchanged. Start
 * sets gems through the base class, records the starting values as expectations, then requests an
 * amount of 100000000 so the balance cannot cover it. For gold the chain begins at the shop-call
 * dialog, while other types first accept the use-gem dialog. The shop window is closed after it
 * opens, and OnFinished fails on a reported consume or on changed values.
 */
using System.Collections;
using UnityEngine;

/* resource_consume.csv、specialinstructiondata.csvの中に記載している、${行番号}＿${ケース名}の形式で動くっ */

public class ResourceConsumeManager_Consume_GemShop_Cancel : ResourceConsumeTestEntity
{
	private IEnumerator Start()
	{
		while ( TestNetWorkAccessor.ReadyToTest == false )
		{
			yield return null;
		}

		int crnt_gem = 10;
		yield return StartCoroutine( init_resource_gem(crnt_gem) );

		setting_test_param();
		
		// Records 10 gems and the current resource as the expectations that the argument-free
		// check_resource() compares against later.
		check_resource(crnt_gem,get_resource());
		use_amount = 100000000;
		ResourceConsumeManager.Consume( consume_type, use_amount, OnFinished, false, DbgDbgConsumeResourceRequest.Create( use_amount, dbg_param_type ), null, null );

		if(consume_type == ConsumeType.Gold)
		{
			// For gold the chain enters at ConfirmCallGemShop, skipping the use-gem dialog that
			// other types accept first.
			StartCoroutine( ConfirmCallGemShop() );
		}
		else//ジェムは子の処理から。
		{
			StartCoroutine( ConfirmUseGem() );
		}
	}

	public IEnumerator ConfirmUseGem()
	{
		yield return new WaitForSeconds( 1 );
		DialogBase dialog = FindObjectOfType<DialogBase>();
		dialog.gameObject.SendMessage( "OnReplied", WindowResponse.Reply.Accept );
		StartCoroutine( ConfirmCallGemShop() );
	}
	IEnumerator ConfirmCallGemShop()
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
			// Waits one more second with the shop open before closing it.
			yield return new WaitForSeconds( 1 );
			dialog.Close();
		}
		else
		{
			IntegrationTest.Fail( gameObject, "ジェムショップが開いていない" );
		}
	}

	private void OnFinished( bool used )
	{
		// A true result counts as failure even when the balances would match.
		if ( used )
		{
			IntegrationTest.Fail( gameObject, string.Format("ジェムショップ利用せず閉じたのに、ジェムorリソースが消費がされている\n"
															+"ジェム想定値{0} ジェム結果値{1}\nリソースタイプ:{2} 想定値{3} 結果値:{4}"
															 , expected_gem, UserDataManager.Cp.cp_total,consume_type, expected_resource, get_resource()) );
			
			return;
		}

		if ( check_resource() )
		{
			IntegrationTest.Pass( gameObject);
			
		}
		else
		{
			IntegrationTest.Fail( gameObject,string.Format("ジェムショップ利用せず閉じたのに、ジェムorリソースが消費がされている\n"
															+"ジェム想定値{0} ジェム結果値{1}\nリソースタイプ:{2} 想定値{3} 結果値:{4}"
															 , expected_gem, UserDataManager.Cp.cp_total, consume_type, expected_resource, get_resource()) );
		}

	}
}
