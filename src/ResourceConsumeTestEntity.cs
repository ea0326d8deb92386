/*
 * Base class for resource consume tests. It holds the chosen type, the amount and the expected gem
 * and resource values. Subclasses run init_resource_gem or init_resource as coroutines to set
 * server data, call setting_test_param to pick the exchange kind and debug type string, and use
 * check_resource to record or compare expectations against UserDataManager.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
public class ResourceConsumeTestEntity : MonoBehaviour {
	public ConsumeType consume_type = ConsumeType.Gold;
	public int use_amount;
	private ConnectBase m_connect = new ConnectBase();
	public int expected_gem;
	public int expected_resource;
	protected ExchangeType exchange_type;
	protected string dbg_param_type;

	public IEnumerator init_resource_gem(int set_gem=0)
	{
		//resource_consume.csvは実cpをつかっているので、実cpにあわせて初期化。
		m_connect.Request( DbgDbgConsumeResourceRequest.Create(UserDataManager.Cp.cp_total, "cp"), ( bool success, ServerWebResponse resp ) =>
		{
		}, false, true );
		// The cp request's callback is empty, so this fixed two-second wait is all that orders it
		// before the gem add.
		yield return new WaitForSeconds(2);

		// A set_gem of 0 skips the gem add, leaving only the cp request.
		if (set_gem != 0)
		{
			TestUserDataUpdateUtil update_data = this.gameObject.AddComponent<TestUserDataUpdateUtil>();
			update_data.AddGem( set_gem );
			while ( update_data.isDone == false )
			{
				yield return null;
			}
			yield return new WaitForSeconds( 2 );
		}
	}

	public IEnumerator init_resource( TestDbgUserDataRequest.col_type type, int set_value )
	{
		TestUserDataUpdateUtil update_data = this.gameObject.AddComponent<TestUserDataUpdateUtil>();
		update_data.UpdateUserData( type, set_value );
		while ( update_data.isDone == false )
		{
			yield return null;
		}
		yield return new WaitForSeconds( 1 );
	}

	public void setting_test_param()
	{
		// Time, like any type not listed, leaves exchange_type and dbg_param_type unchanged.
		if (consume_type == ConsumeType.Gold)
		{
			exchange_type = ExchangeType.GOLD;
			dbg_param_type = "gold";
		}
		else if ( consume_type == ConsumeType.Food )
		{
			exchange_type = ExchangeType.FOOD;
			dbg_param_type = "food";
		}
		else if ( consume_type ==   ConsumeType.Time )
		{
		}
	}
	/// <summary>
	/// Overwrites the stored expectations before comparing, so later argument-free calls reuse
	/// these values.
	/// </summary>
	public bool check_resource( int expected_gem, int expected_resource )
	{
		this.expected_gem = expected_gem;
		this.expected_resource = expected_resource;

		return check_resource();
	}
	public bool check_resource()
	{
		if ( UserDataManager.Cp.cp_total != expected_gem )
		{
			return false;
		}

		if ( get_resource() != expected_resource )
		{
			return false;
		}
		return true;
	}

	protected int get_resource()
	{
		int ret = 0;
		// Time and any other type read as 0.
		switch ( consume_type )
		{
			case ConsumeType.Gold:
				ret = UserDataManager.Param.gold;
				break;
			case ConsumeType.Food:
				ret = UserDataManager.Param.food;
				break;
			case ConsumeType.Time:
				break;
			default:
				break;
		}
		return ret;
	}

}
