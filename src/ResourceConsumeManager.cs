using System;
using UnityEngine;

/// <summary>
/// Flags for a single consume sequence; EndInstruction puts them back through Initialize after each
/// sequence.
/// </summary>
public static class ResourceConsumeOption
{
	public static bool s_auto_subtract;
	public static bool s_userdata_pool = false;

	public static void Initialize()
	{
		s_userdata_pool = false;
		s_auto_subtract = true;
	}
}

/// <summary>
/// Runs one resource spend. It handles a shortage through a dialog or a guide to facilities, may
/// send a server request, and reports the result through a callback.
/// </summary>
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

	protected CpConsume m_cp_consumer = null;

	protected UIDialogData m_dialog = null;

	private bool m_is_under_sequence = true;
	protected System.Action<bool> m_sequence_finished = null;

	protected ConnectBase m_connecting;
	protected ServerWebRequestFunctions m_request;
	protected System.Action<bool, ServerWebResponse> m_responce;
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
	public void SetConnection(ServerWebRequestFunctions request, System.Action<bool, ServerWebResponse> responce, bool is_sync)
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
				BeginConnection ();
			} else if (m_is_sync) {
				EndInstruction (false, 0);
			}

			// In the asynchronous case the sequence ends as consumed straight away, and the
			// response handler gets false with no response.
			if( !m_is_sync )
			{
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
		// Cleared first so IsFinished is already true while the callback runs.
		m_is_under_sequence = false;

		if (consume && ResourceConsumeOption.s_auto_subtract) {
			ResourceConsumeManager.Subtract (Type, consume_value);
		}

		if (m_sequence_finished != null) {
			// The callback is cleared after running so a second EndInstruction does not report
			// again.
			m_sequence_finished(consume);
			m_sequence_finished = null;
		}

		m_dialog = null;
		// Options set for this spend do not carry over to the next one.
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
			// In sync mode the server response has already taken off the amount, so turning
			// auto-subtract off stops it being taken twice.
			ResourceConsumeOption.s_auto_subtract = false;	// Responce側でSubtractされてるので二度するとマイナスになる
			EndInstruction (true, m_estimate_consume);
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
			// The last matching ship found in the loop is the one used.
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
					// Either answer ends the spend as not consumed.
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
		// For example, spending 500 with 320 held gives a shortage of 180.
		int shortage = value - UserDataManager.Param.gold;
		string msg = Localization.Get("DIALOG_LESS_GOLD_CONTEXT");
		msg = string.Format(msg, SimFunc.GetResourcesStr(shortage));
		m_fill_cp = ResourceConsumeManager.GetExchangeResult(ExchangeType.GOLD, shortage);

		// 外部からDialogをもらえばそれを、無ければダミーを作る
		if (m_dialog == null) {
			// A dialog supplied by the caller is used as given; otherwise a confirm dialog is
			// built whose button shows the premium cost.
			m_dialog = new UIDialogData(Localization.Get("DIALOG_LESS_GOLD_TITLE"), msg, DialogBase.Type.Confirm, "<icon=font_gem_icon_32>" + SimFunc.GetResourcesStr(m_fill_cp), string.Empty);
		}
		DialogPossessResource.Open(m_dialog, null, OnDialogClosed, 3, UserDataManager.Cp.cp_total, false, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
	}

	private void OnDialogClosed(WindowResponse.Reply rep)
	{
		if (rep == WindowResponse.Reply.Accept) {
			m_cp_consumer = new CpConsume();
			// The premium spend is synchronous and reuses this spend's request and response
			// handler.
			m_cp_consumer.SetConnection(m_request, m_responce, true);
			m_cp_consumer.Consume(m_fill_cp, OnGemShopClosed);
		} else {
			EndInstruction (false, 0);
		}
	}
	
	private void OnGemShopClosed(bool purchased)
	{
		if (purchased) {
			// The consumed amount is the gold held at that moment, not the amount that was first
			// asked for.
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
