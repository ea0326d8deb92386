/*
 * Spends in-game resources. ResourceConsumeManager creates a consumer for the type, and
 * ResourceConsumeBase.Consume checks the local balance. It either completes the spend or, within
 * capacity, hands the shortage to the subclass; above capacity, food and gold get a dialog naming
 * a producing ship. Gold, food and time shortages are paid with gems through a nested sync
 * CpConsume, stamina and PvP cost through a refill, gems through the shop, and other points only
 * get a notice. Outcomes go through EndInstruction, which notifies once and resets the static
 * ResourceConsumeOption flags, so set them just before the Consume they should affect.
 */
using System;
using UnityEngine;

public static class ResourceConsumeOption
{
	/// <summary>
	/// False in a fresh process until Initialize runs. While true, a consumed spend is subtracted
	/// from the local balance in EndInstruction.
	/// </summary>
	public static bool s_auto_subtract;
	/// <summary>
	/// Forwarded to ConnectBase.Request by BeginConnection.
	/// </summary>
	public static bool s_userdata_pool = false;

	/// <summary>
	/// Called at the end of every sequence by EndInstruction, so options set for one Consume do not
	/// carry over to the next.
	/// </summary>
	public static void Initialize()
	{
		s_userdata_pool = false;
		s_auto_subtract = true;
	}
}

public abstract class ResourceConsumeBase
{
	public abstract ConsumeType Type { get; }

	/// <summary>
	/// 処理終了
	/// </summary>
	public bool IsFinished { get { return !m_is_under_sequence && !IsConnecting; } }
	/// <summary>
	/// 通信中
	/// </summary>
	public bool IsConnecting { get { return m_connecting != null && m_connecting.IsConnecting; } }

	/// <summary>
	/// Set when a gem fill or a stamina refill starts a nested gem spend. GoldConsume checks it to
	/// play its sound only for spends made without gems.
	/// </summary>
	protected CpConsume m_cp_consumer = null;

	protected UIDialogData m_dialog = null;

	/// <summary>
	/// Starts true, so a consumer that was never started does not read as finished.
	/// </summary>
	private bool m_is_under_sequence = true;
	protected System.Action<bool> m_sequence_finished = null;

	protected ConnectBase m_connecting;
	protected ServerWebRequestFunctions m_request;
	protected System.Action<bool, ServerWebResponse> m_responce;
	/// <summary>
	/// When true, the outcome waits for the server reply and the server is taken to have subtracted
	/// the cost. When false, the spend is reported and subtracted locally at once.
	/// </summary>
	private bool m_is_sync;
	private int m_estimate_consume;

	/// <summary>
	/// ダイアログに情報をセット
	/// </summary>
	public void SetDialogContexts(UIDialogData dialog)
	{
		m_dialog = dialog;
	}

	/// <summary>
	/// 通信用関数を設定
	/// </summary>
	public void SetConnection(ServerWebRequestFunctions request, System.Action<bool, ServerWebResponse> responce = null, bool is_sync = false)
	{
		m_request = request;
		m_responce = responce;
		m_is_sync = is_sync;
	}

	/// <summary>
	/// 消費
	/// </summary>
	public void Consume(int value, System.Action<bool> callback)
	{
		// Each call resets the sequence state. CpConsume relies on this when it calls Consume
		// again after the shop.
		m_sequence_finished = callback;
		m_is_under_sequence = true;
		m_estimate_consume = value;

		// 在庫不足
		if (!ResourceConsumeManager.HasEnough(Type, value)) {

			// 総量でまかなえる
			if (ResourceConsumeManager.IsUnderCapacity (Type, value)) {

				// 使用済みであるかどうかで処理を決定
				BeginShortageInstruction (value);
			} else {
				// 施設見に行かせる
				OpenGuidResourceCapacity (Type);
			}

		} else {
			// 通信は相手に同期が入っていたらセットしない
			if (IsConnectionEnable()) {
				// With enough held and a request set, the request is sent in either mode.
				// m_is_sync only decides whether the outcome waits for the reply.
				BeginConnection ();
			} else if (m_is_sync) {
				// A sync spend without a request has no reply to wait for, so it ends as not
				// consumed.
				EndInstruction (false, 0);
			}

			if( !m_is_sync )
			{
				// In non-sync mode the response callback is first given (false, null), and the
				// spend is reported and subtracted before any reply. A request started above
				// reports through OnServerResponce separately.
				OnServerResponce( false, null );
				EndInstruction( true, value );
			}
		}
	}

	/// <summary>
	/// 通信設定が有効かどうか
	/// </summary>
	protected bool IsConnectionEnable()
	{
		return m_request != null;
	}

	protected abstract void BeginShortageInstruction(int value);

	/// <summary>
	/// このシーケンスの終了
	/// </summary>
	protected virtual void EndInstruction(bool consume, int consume_value)
	{
		m_is_under_sequence = false;

		// PlayInstruction and sync replies clear s_auto_subtract, so in those cases only the
		// server changes the balance.
		if (consume && ResourceConsumeOption.s_auto_subtract) {
			ResourceConsumeManager.Subtract (Type, consume_value);
		}

		if (m_sequence_finished != null) {
			m_sequence_finished(consume);
			// Clearing after the call keeps a later EndInstruction from notifying the caller
			// twice.
			m_sequence_finished = null;
		}

		m_dialog = null;
		// Runs after the callback, so a callback still sees this spend's options.
		ResourceConsumeOption.Initialize();
	}

	/// <summary>
	/// 通信開始
	/// </summary>
	protected void BeginConnection()
	{
		m_connecting = new ConnectBase();
		m_connecting.Request(m_request, OnServerResponce, ResourceConsumeOption.s_userdata_pool, m_is_sync);
	}

	private void OnServerResponce(bool success, ServerWebResponse resp)
	{
		if (m_is_sync) {
			ResourceConsumeOption.s_auto_subtract = false;	// Responce側でSubtractされてるので二度するとマイナスになる
			// Ends with the estimated value whatever the reply holds. On failure consume is false,
			// so nothing is subtracted.
			EndInstruction (success, m_estimate_consume);
		}

		if (m_responce != null) {
			m_responce (success, resp);
		}
	}

	/// <summary>
	/// リソース不足ならCapacityを使うか聞く
	/// </summary>
	public void OpenGuidResourceCapacity(ConsumeType resource)
	{
		// 食料、資材のみ
		if (resource == ConsumeType.Food || resource == ConsumeType.Gold) {

			// 搭乗艦があればそれを、なければ一般的な艦
			int ship_id = 0;
			// The loop has no break, so the last matching ship found wins.
			foreach (var ship in UserDataManager.Ships.Values) {
				// 建造中は飛ばす
				if(ship.level == 0) continue;
				
				var clShip = DataTableManager.GetData<ClShipData>(ship.ship_id);
				if(clShip != null)
				{
					if(resource == ConsumeType.Food && clShip.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD)
					{
						ship_id = ship.ship_id;
					}
					else if(resource == ConsumeType.Gold && clShip.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD)
					{
						ship_id = ship.ship_id;
					}
				}
			}
			RESOURCE_TYPE resourceType = resource == ConsumeType.Food ? RESOURCE_TYPE.FOOD : RESOURCE_TYPE.GOLD;

			// ユーザーデータ上にいるかどうか
			if (ship_id != 0) {
				var ship_data = BaseDataManager.GetSvShipData(ship_id);

				// 専用レイアウト
				var data = DataTableManager.GetData<UIDialogData>(25);
				var title = Localization.Get(data.title);
				var context = Localization.Get(data.context);

				context = context.Replace("{ship}", ship_data.ship_name).Replace("{res}", IconTagDef.Get_24(resourceType));
				title = title.Replace("{ship}", ship_data.ship_name);

				// 施設に案内するかに答えるとキャンセル扱いになる
				DialogMessage.Open(data.dialog_type, context, title,
				                   Localization.Get(data.btn_txt_accept), Localization.Get(data.btn_txt_deny),
				                   null, (WindowResponse.Reply rep) => {
					EndInstruction(false, 0);
				});
			} else {
				// 専用レイアウト
				var data = DataTableManager.GetData<UIDialogData>(26);
				var title = Localization.Get(data.title);
				var context = Localization.Get(data.context);
				
				context = context.Replace("{res}", IconTagDef.Get_24(resourceType));
			
				// 施設に案内するかに答えるとキャンセル扱いになる
				DialogMessage.Open(data.dialog_type, context, title,
				                   Localization.Get(data.btn_txt_accept), Localization.Get(data.btn_txt_deny),
				                   null, (WindowResponse.Reply rep) => {
					EndInstruction(false, 0);
				});
			}
		} else {
			// Stamina, PvP cost and any other type that goes over capacity end here with no
			// dialog.
			EndInstruction(false, 0);	// キャンセル
		}
	}
}

// ゴールド消費クラス
public class GoldConsume : ResourceConsumeBase
{
	private int m_fill_cp;

	public override ConsumeType Type { get { return ConsumeType.Gold; } }

	protected override void BeginShortageInstruction(int value)
	{
		// Example: a cost of 500 with 120 gold held gives a shortage of 380, and at a rate of 50
		// the gem price is 8.
		int shortage = value - UserDataManager.Param.gold;
		string msg = Localization.Get("DIALOG_LESS_GOLD_CONTEXT");
		msg = string.Format(msg, SimFunc.GetResourcesStr(shortage));
		m_fill_cp = ResourceConsumeManager.GetExchangeResult(ExchangeType.GOLD, shortage);

		// 外部からDialogをもらえばそれを、無ければダミーを作る
		if (m_dialog == null) {
			// The gem price is shown only in this built dialog, so a dialog passed in by the
			// caller must carry its own price text.
			m_dialog = new UIDialogData(Localization.Get("DIALOG_LESS_GOLD_TITLE"), msg, DialogBase.Type.Confirm, "<icon=font_gem_icon_32>" + SimFunc.GetResourcesStr(m_fill_cp), string.Empty);
		}
		DialogPossessResource.Open(m_dialog, null, OnDialogClosed, 3, UserDataManager.Cp.cp_total, false, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
	}

	private void OnDialogClosed(WindowResponse.Reply rep)
	{
		if (rep == WindowResponse.Reply.Accept) {
			m_cp_consumer = new CpConsume();
			// The gem spend reuses this spend's request and response callback in sync mode, so the
			// request goes out only once enough gems are held. It finishes through
			// OnGemShopClosed.
			m_cp_consumer.SetConnection(m_request, m_responce, true);
			m_cp_consumer.Consume(m_fill_cp, OnGemShopClosed);
		} else {
			EndInstruction (false, 0);
		}
	}
	
	private void OnGemShopClosed(bool purchased)
	{
		if (purchased) {
			// Ends with the gold held, since the gems cover the rest. With 120 gold and a cost of
			// 500, the amount is 120.
			EndInstruction (true, UserDataManager.Param.gold);
		} else {
			EndInstruction (false, 0);
		}
	}

	protected override void EndInstruction(bool consume, int consume_value)
	{
		// CPを使わずに終わらせる場合SEを鳴らす
		if (consume && m_cp_consumer == null) {
			SeManager.PlaySE("SIM_01");
		}
		base.EndInstruction (consume, consume_value);
	}
}

/// <summary>
/// Entry point for every resource spend: picks the consumer for the type, and keeps the local
/// balances and the gem price of a shortage.
/// </summary>
public static class ResourceConsumeManager
{
	/// <summary>
	/// 消費(不足時の案内、通信、結果の通知まで)
	/// </summary>
	public static void Consume(ConsumeType type, int value, System.Action<bool> callback, bool is_sync, ServerWebRequestFunctions request = null, System.Action<bool, ServerWebResponse> responce = null, UIDialogData dialog = null)
	{
		// A new consumer per call keeps each spend's dialog, request and callback apart.
		ResourceConsumeBase consumer = Create(type);
		consumer.SetDialogContexts(dialog);
		consumer.SetConnection(request, responce, is_sync);
		consumer.Consume(value, callback);
	}

	/// <summary>
	/// 所持チェックと不足時の案内だけ行う。通信せず、所持数も減らさない(サーバ側で引かれる)
	/// </summary>
	public static void PlayInstruction(ConsumeType type, int value, System.Action<bool> callback = null, UIDialogData dialog = null)
	{
		ResourceConsumeBase consumer = Create(type);
		consumer.SetDialogContexts(dialog);
		// Set after Create and before Consume so this one sequence ends without subtracting.
		// EndInstruction then restores the default. With no request set, a spend with enough held
		// reports success at once.
		ResourceConsumeOption.s_auto_subtract = false;
		consumer.Consume(value, callback);
	}

	public static void Initialize()
	{
		ResourceConsumeOption.Initialize();
	}

	/// <summary>
	/// 足りているか(時間は残りが無いときだけ足りている)
	/// </summary>
	public static bool HasEnough(ConsumeType type, int value)
	{
		return value <= GetPossession(type);
	}

	/// <summary>
	/// 容量内か。容量を超える量は貯められないので、ジェムでも補えない
	/// </summary>
	public static bool IsUnderCapacity(ConsumeType type, int value)
	{
		SvUserParam param = UserDataManager.Param;
		switch (type) {
		case ConsumeType.Gold:		return value <= param.gold_max;
		case ConsumeType.Food:		return value <= param.food_max;
		case ConsumeType.Stamina:	return value <= param.stamina_max;
		case ConsumeType.PvPCost:	return value <= param.pvp_cost_max;
		// CP, Time and the point types have no cap here, so their shortages always go to
		// BeginShortageInstruction.
		default:					return true;
		}
	}

	/// <summary>
	/// ローカルの所持数から引く
	/// </summary>
	public static void Subtract(ConsumeType type, int value)
	{
		SvUserParam param = UserDataManager.Param;
		// No lower bound is applied, so subtracting more than is held leaves a negative balance.
		// Time and unlisted types change nothing.
		switch (type) {
		case ConsumeType.CP:			UserDataManager.Cp.cp_total -= value; break;
		case ConsumeType.Gold:			param.gold -= value; break;
		case ConsumeType.Food:			param.food -= value; break;
		case ConsumeType.Stamina:		param.stamina -= value; break;
		case ConsumeType.PvPCost:		param.pvp_cost -= value; break;
		case ConsumeType.GachaPoint:	param.free_gacha_point -= value; break;
		case ConsumeType.DecoPoint:		param.deco_point -= value; break;
		}
	}

	/// <summary>
	/// ジェム換算。マスタの交換レート(種別の並び順で引く)は1ジェムで買える量で、端数は切り上げ
	/// </summary>
	public static int GetExchangeResult(ExchangeType type, float value)
	{
		if (value <= 0f) {
			return 0;
		}
		// For example, with a gold rate of 100, a shortage of 250 gold costs 3 gems.
		SvResourceExchangeData data = BaseDataManager.GetResourceExchangeData((int)type);
		// A missing row or a rate of 0 or below falls back to 1, so each missing unit then costs
		// one gem.
		int rate = (data != null && data.rate > 0) ? data.rate : 1;
		return (int)System.Math.Ceiling((double)value / rate);
	}

	private static int GetPossession(ConsumeType type)
	{
		SvUserParam param = UserDataManager.Param;
		switch (type) {
		case ConsumeType.CP:			return UserDataManager.Cp.cp_total;
		case ConsumeType.Gold:			return param.gold;
		case ConsumeType.Food:			return param.food;
		case ConsumeType.Stamina:		return param.stamina;
		case ConsumeType.PvPCost:		return param.pvp_cost;
		case ConsumeType.GachaPoint:	return param.free_gacha_point;
		case ConsumeType.DecoPoint:		return param.deco_point;
		// Time and any unlisted type count as 0 held, so any positive value is a shortage.
		default:						return 0;
		}
	}

	private static ResourceConsumeBase Create(ConsumeType type)
	{
		switch (type) {
		case ConsumeType.CP:		return new CpConsume();
		case ConsumeType.Gold:		return new GoldConsume();
		case ConsumeType.Food:		return new FoodConsume();
		case ConsumeType.Time:		return new TimeConsume();
		// Stamina and PvP cost share one class, told apart by the flag. Every other type, such as
		// GachaPoint or DecoPoint, becomes a PointConsume.
		case ConsumeType.Stamina:	return new StaminaConsume(false);
		case ConsumeType.PvPCost:	return new StaminaConsume(true);
		default:					return new PointConsume(type);
		}
	}
}

// ジェム消費クラス
public class CpConsume : ResourceConsumeBase
{
	private int m_value;

	public override ConsumeType Type { get { return ConsumeType.CP; } }

	/// <summary>
	/// ジェム不足: ショップへ行くか聞く
	/// </summary>
	protected override void BeginShortageInstruction(int value)
	{
		// Kept so OnShopClosed can check again and retry the same amount.
		m_value = value;
		// The message shows only the missing gems, e.g. 30 needed with 12 held shows 18.
		string msg = string.Format(Localization.Get("DIALOG_LESS_CP_CONTEXT"), SimFunc.GetResourcesStr(value - UserDataManager.Cp.cp_total));
		DialogPossessResource.Open(DialogBase.Type.YesNo, msg, Localization.Get("DIALOG_LESS_CP_TITLE"),
		                           Localization.Get("DIALOG_BUTTON_YES"), Localization.Get("DIALOG_BUTTON_NO"),
		                           null, OnDialogClosed, 3, UserDataManager.Cp.cp_total);
	}

	private void OnDialogClosed(WindowResponse.Reply rep)
	{
		if (rep == WindowResponse.Reply.Accept) {
			ShopWindow.Open(null, OnShopClosed);
		} else {
			EndInstruction(false, 0);
		}
	}

	private void OnShopClosed(ShopWindow.Reply rep)
	{
		// Gems bought in the shop let the spend go on; otherwise it ends unspent.
		if (ResourceConsumeManager.HasEnough(Type, m_value)) {
			// Starts the whole check again with the original callback, so enough gems now take the
			// normal path, and any request set on this consumer is sent then.
			Consume(m_value, m_sequence_finished);
		} else {
			EndInstruction(false, 0);
		}
	}
}

/// <summary>
/// A shortage that gems can fill: the dialog shows the gem price of the missing part, and
/// accepting spends those gems (through the gem shop when they run short) and uses up what is held.
/// </summary>
public abstract class GemFillConsume : ResourceConsumeBase
{
	private int m_fill_cp;

	protected abstract ExchangeType Exchange { get; }
	protected abstract int Held { get; }
	protected abstract UIDialogData CreateDialog(int shortage, string gem_price);

	protected override void BeginShortageInstruction(int value)
	{
		// TimeConsume holds 0, so its shortage is the whole value and the gem price covers all the
		// remaining time.
		int shortage = value - Held;
		m_fill_cp = ResourceConsumeManager.GetExchangeResult(Exchange, shortage);

		// 外部からDialogをもらえばそれを、無ければ作る
		if (m_dialog == null) {
			m_dialog = CreateDialog(shortage, "<icon=font_gem_icon_32>" + SimFunc.GetResourcesStr(m_fill_cp));
		}
		// CreateDialog may return null, as TimeConsume does when its master row is missing. The
		// spend then ends unspent instead of opening a dialog.
		if (m_dialog == null) {
			EndInstruction(false, 0);
			return;
		}
		DialogPossessResource.Open(m_dialog, null, OnDialogClosed, 3, UserDataManager.Cp.cp_total, false, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
	}

	private void OnDialogClosed(WindowResponse.Reply rep)
	{
		if (rep == WindowResponse.Reply.Accept) {
			m_cp_consumer = new CpConsume();
			// As in GoldConsume, this spend's request goes out through the nested gem consumer in
			// sync mode, once enough gems are held.
			m_cp_consumer.SetConnection(m_request, m_responce, true);
			m_cp_consumer.Consume(m_fill_cp, OnGemSpent);
		} else {
			EndInstruction(false, 0);
		}
	}

	private void OnGemSpent(bool spent)
	{
		// Ends with what is held, e.g. 40 food held against a cost of 100 ends with 40, the gems
		// having paid for the other 60.
		EndInstruction(spent, spent ? Held : 0);
	}
}

// 食料消費クラス
public class FoodConsume : GemFillConsume
{
	public override ConsumeType Type { get { return ConsumeType.Food; } }
	protected override ExchangeType Exchange { get { return ExchangeType.FOOD; } }
	protected override int Held { get { return UserDataManager.Param.food; } }

	protected override UIDialogData CreateDialog(int shortage, string gem_price)
	{
		string msg = string.Format(Localization.Get("DIALOG_LESS_FOOD_CONTEXT"), SimFunc.GetResourcesStr(shortage));
		return new UIDialogData(Localization.Get("DIALOG_LESS_FOOD_TITLE"), msg, DialogBase.Type.Confirm, gem_price, string.Empty);
	}
}

// 時間消費クラス(残り時間をジェムで即時完了)
public class TimeConsume : GemFillConsume
{
	public override ConsumeType Type { get { return ConsumeType.Time; } }
	protected override ExchangeType Exchange { get { return ExchangeType.TIME; } }
	/// <summary>
	/// Nothing is held, so nothing is subtracted and the whole value is priced in gems.
	/// </summary>
	protected override int Held { get { return 0; } }

	protected override UIDialogData CreateDialog(int shortage, string gem_price)
	{
		var data = DataTableManager.GetData<UIDialogData>((int)DIALOG_KIND.IMMEDEATE_COMPLETE);
		if (data == null) {
			return null;
		}
		// The deny caption is left empty when the master row has none.
		return new UIDialogData(Localization.Get(data.title), Localization.Get(data.context), data.dialog_type, gem_price, string.IsNullOrEmpty(data.btn_txt_deny) ? string.Empty : Localization.Get(data.btn_txt_deny));
	}
}

/// <summary>
/// スタミナ(is_pvpならPvPコスト)消費クラス。不足時は回復ダイアログでジェムか回復薬を選ばせる
/// </summary>
public class StaminaConsume : ResourceConsumeBase
{
	private bool m_is_pvp;
	private int m_value;
	private bool m_auto_subtract;
	private SvShopProduct m_product;

	public StaminaConsume(bool is_pvp)
	{
		m_is_pvp = is_pvp;
	}

	public override ConsumeType Type { get { return m_is_pvp ? ConsumeType.PvPCost : ConsumeType.Stamina; } }

	private CampaignTypeDef Campaign { get { return m_is_pvp ? CampaignTypeDef.PVPCOST_DISCOUNT_RATE : CampaignTypeDef.STAMINA_DISCOUNT_RATE; } }

	private int PotionId { get { return m_is_pvp ? 9 : 8; } }

	protected override void BeginShortageInstruction(int value)
	{
		m_value = value;
		// The gem refill ends a nested spend, which resets the options; this one's are kept here.
		m_auto_subtract = ResourceConsumeOption.s_auto_subtract;
		// 全回復商品(アイテム種別19、idはスタミナ0、PvPコスト1)
		m_product = System.Array.Find(BaseDataManager.GetBaseData().shopProductList, (SvShopProduct a) => {
			return a.item.category == 19 && a.item.id == (m_is_pvp ? 1 : 0);
		});
		// A missing product makes the shown cost 0. Choosing gems then falls through to ending
		// unspent.
		int cost = m_product != null ? CampaignUtil.GetCost(m_product.req_gem, Campaign) : 0;
		StaminaRecoveryDialog.Open(cost, null, false, m_is_pvp, OnDialogClosed);
	}

	private void OnDialogClosed(StaminaRecoveryDialog.Reply rep)
	{
		if (rep == StaminaRecoveryDialog.Reply.UseCp && m_product != null) {
			m_cp_consumer = new CpConsume();
			// The gem spend sends a purchase of the refill product, not this spend's own request,
			// and uses the campaign-adjusted price.
			m_cp_consumer.SetConnection(GamePurchaseProductRequest.Create(m_product.product_id, CampaignUtil.GetCampaignID(Campaign)), null, true);
			m_cp_consumer.Consume(CampaignUtil.GetCost(m_product.req_gem, Campaign), OnRecovered);
		} else if (rep == StaminaRecoveryDialog.Reply.UsePotion) {
			SvItemData potion = UserDataManager.GetItemData(PotionId, 0);
			m_connecting = new ConnectBase();
			m_connecting.Request(GameUseItemRequest.Create(PotionId, 0), (bool success, ServerWebResponse res) => {
				// 所持数を減らしておく
				if (success && potion != null) {
					potion.num--;
				}
				OnRecovered(success);
			});
		} else {
			// Any other reply, or choosing gems when no refill product was found, ends unspent.
			EndInstruction(false, 0);
		}
	}

	private void OnRecovered(bool recovered)
	{
		// The nested gem spend has just cleared this option for its own ending. Putting back the
		// saved value lets this spend subtract m_value when its caller asked for that.
		ResourceConsumeOption.s_auto_subtract = m_auto_subtract;
		// The spend ends right after the recovery, and m_request set on this consumer is not sent
		// on this path.
		EndInstruction(recovered, m_value);
	}
}

/// <summary>
/// ジェムで補えないポイントの消費クラス。不足はお知らせだけで、消費せずに終わる
/// </summary>
public class PointConsume : ResourceConsumeBase
{
	private ConsumeType m_type;

	public PointConsume(ConsumeType type)
	{
		m_type = type;
	}

	public override ConsumeType Type { get { return m_type; } }

	protected override void BeginShortageInstruction(int value)
	{
		// The dedicated gacha dialog is used when Open returns a window. Otherwise the generic
		// dialog below is shown.
		if (m_type == ConsumeType.GachaPoint && DialogMessage.Open(DIALOG_KIND.GACHA_NORMAL_POINT_SHORTAGE, null, OnDialogClosed) != null) {
			return;
		}
		// Keys are built from the enum name, e.g. DecoPoint gives DIALOG_LESS_DECOPOINT_CONTEXT
		// and DIALOG_LESS_DECOPOINT_TITLE.
		string name = m_type.ToString().ToUpper();
		DialogMessage.Open(DialogBase.Type.Confirm, Localization.Get("DIALOG_LESS_" + name + "_CONTEXT"), Localization.Get("DIALOG_LESS_" + name + "_TITLE"),
		                   Localization.Get("DIALOG_BUTTON_OK"), string.Empty, null, OnDialogClosed);
	}

	private void OnDialogClosed(WindowResponse.Reply rep)
	{
		// Any reply ends the spend as not consumed.
		EndInstruction(false, 0);
	}
}
