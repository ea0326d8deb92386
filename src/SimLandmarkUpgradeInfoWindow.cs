/*
 * Shows a landmark upgrade dialog that compares the current level with the next: level numbers,
 * effect values before and after, the gold cost and a preview of the next level. Awake wires the
 * upgrade button, and Open creates the window from a prefab, fills it through SetupInfo, stores
 * the callback and opens it. The button plays a select sound and reports Accept, Close reports
 * Deny, and both close the inner window only when a callback is set. SetupInfo reads the level
 * entries at the current and next index, so the landmark needs a next level in its base data.
 */
using UnityEngine;
using System;

/// <summary>
/// ランドマークのアップグレード情報確認ウィンドウ
/// </summary>
public class SimLandmarkUpgradeInfoWindow : WindowContentBase
{
	[SerializeField]
	protected UIEventListener		m_upgrade_button;
	
	public GameObject UpgradeButton { get { return m_upgrade_button.gameObject; } }
	
	[SerializeField]
	protected UILabel				m_name;

	[SerializeField]
	protected UILabel				m_level_now;

	[SerializeField]
	protected UILabel				m_level_after;

	[SerializeField]
	protected UILabel				m_effect;

	[SerializeField]
	protected UILabel				m_coefficient_before;

	[SerializeField]
	protected UICustomLabel 		m_coefficient_after;

	[SerializeField]
	protected UICustomLabel 		m_cost;

	[SerializeField]
	protected AsyncTexture			m_model_preview;

	[SerializeField]
	protected UILabel				m_upgrade_button_caption;

	[SerializeField]
	protected UILabel				m_effect_caption;

	[SerializeField]
	protected UILabel				m_add_info;
	
	/// <summary>
	/// イベントレスポンス.
	/// </summary>
	public event Action<WindowResponse.Reply> eventWindowResponce;

	protected override void Awake()
	{
		base.Awake();

		if (m_upgrade_button != null)
		{
			// The null check lets the window work without a button assigned.
			m_upgrade_button.onClick += OnClickUpgradeBtn;
		}
	}

	protected override void OnOpend()
	{
		base.OnOpend();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		
		DestroyWindow();
	}

	/// <summary>
	/// 窓を破棄
	/// </summary>
	public override void DestroyWindow()
	{
		base.DestroyWindow();

		eventWindowResponce = null;
	}


	/// <summary>
	/// 窓を開く
	/// </summary>
	public static SimLandmarkUpgradeInfoWindow Open(
		long											user_landmark_id,
		string											next_model,
		Action<WindowResponse.Reply>					closed
	){

		// 窓作成
		var upgrade_info_window = WindowBase.Create<SimLandmarkUpgradeInfoWindow> (
				                    "Assets/Resources/Prefabs/Interfaces/Sim/sim_landmark_upgrade_info_window.prefab",
												PANEL_TYPE.UI_DIALOG,
												UIAnchor.Side.Center);
		
		// 内容セットアップ
		upgrade_info_window.SetupInfo(user_landmark_id, next_model);
		
		// イベントを設定できるのはここまで
		if (closed != null)
		{
			// Set after SetupInfo and before Open; assignment replaces any handler already
			// present.
			upgrade_info_window.eventWindowResponce = closed;
		}
		
		// 開く
		upgrade_info_window.Open();
		
		return upgrade_info_window;
	}


	/// <summary>
	/// ランドマークのレベルアップ
	/// </summary>
	protected void OnClickUpgradeBtn(GameObject go)
	{
		// The sound plays even when no callback is set and the window stays open.
		SeManager.PlaySelect();

		if (eventWindowResponce != null)
		{
			eventWindowResponce(WindowResponse.Reply.Accept);
			m_window.Close();
		}
	}


	/// <summary>
	/// ウィンドウを閉じる
	/// </summary>
	public override void Close()
	{
		if (eventWindowResponce != null)
		{
			eventWindowResponce(WindowResponse.Reply.Deny);
			m_window.Close();
		}
	}

	/**
	 * 情報のセットアップ
	 */
	public void SetupInfo(long user_landmark_id, string next_model )
	{
		//ボタンのキャプション
		m_upgrade_button_caption.text = Localization.Get("LANDMARK_LEVELUP_BUTTON");

		//強化後のエフェクト文言
		m_effect_caption.text = Localization.Get("LANDMARK_LEVELUP_EFFECT");

		//ユーザデータ.
		SvLandmarkAllData landmark_user_data = UserDataManager.Landmarks[user_landmark_id];

		//ベースデータ
		int landmark_id = landmark_user_data.landmark_id;
		SvLandmarkData     landmark_base_data = BaseDataManager.GetBaseData().landmarkList[landmark_id];

		//マスタデータ.
		ClLandmarkData landmark_data = DataTableManager.GetData<ClLandmarkData>(landmark_id);

		//nameが空文字.
		m_name.text  = string.Empty; 

		//タイトルがランドマーク名.
		m_window.TitleText = DataTableManager.GetText(landmark_data.name);
		
		//現在のレベル.
		m_level_now.text = "Lv." + landmark_user_data.level.ToString();
		//強化後のレベル
		m_level_after.text = "Lv." + (landmark_user_data.level+1).ToString();

		//エフェクト.
		//テキストが枠に収まらないので，算出値と文言を別々に作成.
		if(landmark_data.effect_text != 0){

			//エフェクト文言
			m_effect.text = DataTableManager.GetText(landmark_data.effect_text);

			// Levels are 1-based, so level 3 reads index 2 as the current entry and index 3 as the
			// next level.
			SvLandmarkLevelData cur_data = landmark_base_data.level[landmark_user_data.level-1];
			SvLandmarkLevelData next_data = landmark_base_data.level[landmark_user_data.level];

			if(cur_data.coefficient != -1f){

				//数値別表記チェック.
				switch(landmark_base_data.type){
					case 8:
					case 14:{
							//変換後.
							int conv_set_cp_product_speed = (int)(60.0f/(float)cur_data.coefficient);
							// Truncated as in the info window: a current coefficient of 2 and a
							// next coefficient of 3 show 30 and 20.
							int conv_level_cp_product_speed = (int)(60.0f/(float)next_data.coefficient);

							//増加値の計算結果を文字列として設定.
							//そのままだと小数点以下が多いのでintに.
							m_coefficient_before.text = string.Format(Localization.Get("LANDMARK_CP_PRODUCT_TIME"),conv_set_cp_product_speed);
							// SetTagText renders the arrow icon tag in front of the new value.
							m_coefficient_after.SetTagText("<icon=font_arrow_icon_20>" + string.Format(Localization.Get("LANDMARK_CP_PRODUCT_TIME"),conv_level_cp_product_speed));
						}
						break;
					default:
						//増減値.
						m_coefficient_before.text = cur_data.coefficient.ToString("#.##") + Localization.Get("LANDMARK_EFFECT_MULTIPLY");//「倍」
						// #.## drops trailing zeros, so a current value of 1.25 and a next value
						// of 1.50 show 1.25 and 1.5.
						m_coefficient_after.SetTagText("<icon=font_arrow_icon_20>" + next_data.coefficient.ToString("#.##") + Localization.Get("LANDMARK_EFFECT_MULTIPLY"));
						break;

				}
			}
			else if(cur_data.additional != -1){
				//現在の値、改造後の値を取得.
				int set_num = 0;
				int next_num = 0;
				switch(landmark_base_data.type){
					case 1:{
							// Type 1 offsets both values by 8, so additional values of 2 and 4
							// show 10 and 12.
							set_num = 8 + cur_data.additional;
							next_num = 8 + next_data.additional;
						}
						break;
					case 3:{
							//ステータスはゲームデータが最新.
							set_num = UserDataManager.Param.hero_max;
							// User totals already include the current level's bonus, so the next
							// total swaps it out: hero_max 50, current 10 and next 15 give 55.
							next_num = UserDataManager.Param.hero_max - cur_data.additional + next_data.additional;
						}
						break;
					case 5:{//金.
							//ステータスはゲームデータが最新.
							//資源計算
							SvProductAllData landmark_user_market_data = UserDataManager.Products[1];
							set_num = landmark_user_market_data.max;
							next_num = landmark_user_market_data.max - cur_data.additional + next_data.additional;
						}
						break;
					case 6:{//鋼材.
							//ステータスはゲームデータが最新.
							//資源計算.
							SvProductAllData landmark_user_market_data = UserDataManager.Products[2];
							set_num = landmark_user_market_data.max;
							next_num = landmark_user_market_data.max - cur_data.additional + next_data.additional;
						}
						break;
					case 9:
					case 15: {
							//ステータスはゲームデータが最新.
							set_num = UserDataManager.Param.stamina_max;
							next_num = UserDataManager.Param.stamina_max - cur_data.additional + next_data.additional;
						}
						break;
					case 11: {
							//ステータスはゲームデータが最新.
							set_num = UserDataManager.Param.crew_max;
							next_num = UserDataManager.Param.crew_max - cur_data.additional + next_data.additional;
						}
						break;
					case 16: {
							//ステータスはゲームデータが最新.
							set_num = UserDataManager.Param.pvp_cost_max;
							next_num = UserDataManager.Param.pvp_cost_max - cur_data.additional + next_data.additional;
						}
						break;
					default:{
							// Other types compare the raw level values.
							set_num = cur_data.additional;
							next_num  = next_data.additional;
						}
						break;
				}

				m_coefficient_before.text = set_num.ToString();
				m_coefficient_after.SetTagText("<icon=font_arrow_icon_20>" + next_num);


				// Types 5 and 6 add the current hourly rate in m_add_info; other types leave that
				// label as it was.
				if(landmark_base_data.type == 5){
					SvProductAllData landmark_user_market_data = UserDataManager.Products[1];
					m_add_info.text = Localization.Get("LANDMARK_MARKET_SHIP_PER_HOUR") + landmark_user_market_data.per_hour;
				}
				else if(landmark_base_data.type == 6){
					SvProductAllData landmark_user_market_data = UserDataManager.Products[2];
					m_add_info.text = Localization.Get("LANDMARK_MARKET_SHIP_PER_HOUR") + landmark_user_market_data.per_hour;
				}
			}
			else{
				// Neither value is set, so the comparison stays blank while the effect text is
				// still shown.
				m_coefficient_before.text = string.Empty;
				m_coefficient_after.SetTagText(string.Empty);
			}
		}
		else{
			// With no effect text id, all effect labels are cleared.
			m_effect.text = string.Empty;
			m_coefficient_before.text = string.Empty;
			m_coefficient_after.SetTagText(string.Empty);
		}

		//強化後のコストはレベルをそのまま参照する.
		SvLandmarkLevelData cost_resource_data = landmark_base_data.level[landmark_user_data.level];
		// level[level] is the next level's entry, so the shown gold is the price of reaching that
		// level.
		int resource_localize_handling_cost = cost_resource_data.gold;
		

		//料金.
		m_cost.SetTagText("<icon=font_gold_icon_20>" + SimFunc.GetResourcesStr(resource_localize_handling_cost));
		//**プレビューテクスチャの生成**
		ClLandmarkLevelData clmasterdata = DataTableManager.GetLevelData<ClLandmarkLevelData>(landmark_user_data.landmark_id, landmark_user_data.level+1);
		// The preview file is named by the level-data row for level+1, which shows the landmark
		// after the upgrade.
		var filepath = "Assets/Download/Textures/Sim/" + clmasterdata.preview_texture + ".png";
		m_model_preview.SetTexture(filepath);
	}
}
