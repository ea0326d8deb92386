/*
 * Gathers static helpers that compare a gacha pack's two cost slots, state_1 and state_2, with the
 * player's held resources. IsGachaTicketRequire decides which slot applies, and UseGachaType2 and
 * GetPrimaryTicket_BetweenG1G2 rely on it. GetPlayableNumPerResource turns a cost into a number of
 * affordable plays, used for the free badge, draw counts and the check before a draw.
 */
using UnityEngine;

public static class GachaUtil
{
	private const int MULTI_MAX_NUM = 10;
	
	// Value of a lineup entry's is_pickup / is_semi_pickup flag.
	public enum HeroPickup { None, Pickup }
	
	//G1のポイントとG2のポイントのICON指す
	public static int GetPrimaryTicket_BetweenG1G2 (SvGachaPack pack ){
		if( UseGachaType2( pack ) )
		{
			return pack.state_2.ticket_id;
		}
		return pack.state_1.ticket_id;
		
	}
	
	/*
	 *まとめガチャの数
	 */
	public static int GetMatomeNum(SvGachaPack pack)
	{
		// state_1 affordability is clamped to 0 or 1. A pack with has_matome 1 and a state_2
		// multi_num above 1 returns that count instead: 3 affordable plays give 1, but multi_num
		// 10 gives 10 regardless of points.
		int num = GetPlayableNumPerResource( pack.state_1.ticket_id, pack.state_1.point );
		num = Mathf.Clamp( num, 0, 1 );
		if (pack.has_matome==1 && 1 < pack.state_2.multi_num)
		{
			num = pack.state_2.multi_num;
		}
		return num;
	}
	
	/*
	 *ガチャを引く回数　表示用
	 */
	public static int GetGachaNum(SvGachaPack pack)
	{
		int num = 0;
		// A pack paid with held tickets always counts as one draw; otherwise pack.num is capped at
		// MULTI_MAX_NUM, so 11 becomes 10.
		if (IsGachaTicketRequire(pack))
		{
			num = 1;
		}
		else
		{
			num = Mathf.Min(pack.num, MULTI_MAX_NUM);
		}
		return num;
	}
	
	/*
	 * 外部から指定されたTIKETリソース１の有無
	 * （現在は、COIN,FOOD,CP,とICON{ticket_id}のみ
	 */
	public static int GetPlayableNumPerResource( int ticket_id, int point) {
		
		// Divides the held amount by the per-draw cost with integer division and clamps at 0, so
		// 350 food at cost 100 gives 3. point must not be 0, as int division by zero throws.
		// Ticket kinds not listed here give 0.
		int value = 0;
		if (ticket_id == (int)PointKind.FOOD)
		{
			int food = UserDataManager.Param.food;
			value = Mathf.Max(food / (int)point, 0);
		}
		else if (ticket_id == (int)PointKind.COIN)
		{
			int coin = UserDataManager.Param.gold;
			value = Mathf.Max(coin / (int)point, 0);
		}
		else if (ticket_id == (int)PointKind.CP)
		{
			int cp = UserDataManager.Cp.cp_total;
			value = Mathf.Max(cp / (int)point, 0);
		}
		else if (ticket_id == (int)PointKind.FREE_GACHA_TICKET)
		{
			int num = UserDataManager.Param.free_gacha_point;
			value = Mathf.Max(num / point, 0);
		}
		else if (ticket_id == (int)PointKind.MULTI_GACHA_TICKET)
		{
			SvItemData item_data = UserDataManager.GetItemData(ItemDetail.CATEGORY_MULTI_GACHA_TICKET, 0);
			// A missing item record counts as zero tickets.
			if (item_data == null)
			{
				value = 0;
			}
			else
			{
				int num = item_data.num;
				value = Mathf.Max(num / point, 0);
			}
		}
		
		return value;
	}
	
	/*
	 * 表示する予定のガチャ対価(COIN,FOOD,CP,とICON{ticket_id}
	 */
	public static int GetPrice(SvGachaPack pack)
	{
		int point = 0;
		if (UseGachaType2(pack))
		{
			point = pack.state_2.discounted_point;
		}
		else
		{
			point = pack.state_1.discounted_point;
		}
		
		return point;
	}
	
	/*
	 * 単発スロットでまとめガチャが走るかどうか（単発スロットでのみ利用）
	 */
	public static bool IsMatomeGacha(SvGachaPack pack)
	{
		if (pack.has_matome == 1)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/*
	 * G2スロットを利用する状態かどうか
	 * （ただし優先度はG2の方が優位となります）
	 */
	public static bool UseGachaType2(SvGachaPack pack)
	{
		//所持チケット数を超える枚数の場合は G1
		//所持チケット数以下の場合は G2
		return (IsGachaTicketRequire(pack));
	}
	
	/*
	 * 所持チケットを消費するガチャかどうか
	 * （対象はG2スロット　G2スロットがCP,COIN,FOODの場合は該当しない)
	 */
	public static bool IsGachaTicketRequire(SvGachaPack pack)
	{
		// Only a pack costing food in state_1 and multi gacha tickets in state_2 qualifies, and
		// only while the held tickets cover state_2.point. With a cost of 1, holding 1 gives true
		// and holding 0 gives false.
		if (   pack.state_1.point_type == (int)PointKind.FOOD
			&& pack.state_2.point_type ==  (int)PointKind.MULTI_GACHA_TICKET
			&& pack.state_2.ticket_id == (int)PointKind.MULTI_GACHA_TICKET)
		{
			SvItemData data = UserDataManager.GetItemData(ItemDetail.CATEGORY_MULTI_GACHA_TICKET, 0);
			if (data != null && 0 < data.num)
			{
				if (pack.state_2.point <= data.num)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	
	/*
	 * ガチャ開始できるかどうかのポイント不足のエラーダイアログ表示
	 */
	public static bool CanGacha(SvGachaPack pack, int count)
	{
		// A positive count passes straight through. At zero or below, only free-ticket and CP
		// costs block the draw: the first opens a shortage dialog, the second shows the CP
		// instruction at the displayed price. Other kinds still return true.
		if (count <= 0)
		{
			int ticket_id = GetPrimaryTicket_BetweenG1G2(pack);
			//FREEチケットポイント不足
			if ( ticket_id == (int)PointKind.FREE_GACHA_TICKET)
			{
				DialogMessage.Open(DIALOG_KIND.GACHA_NORMAL_POINT_SHORTAGE);
				return false;
			}
			if ( ticket_id == (int)PointKind.CP)
			{
				int price = GetPrice(pack);
				ResourceConsumeManager.PlayInstruction(ConsumeType.CP, price);
				return false;
			}
		}
		return true;
	}
}
