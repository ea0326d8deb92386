/*
 * Shows a landmark dialog with its name as the window title, its level, an effect line, flavor
 * text and a preview image. Open creates the window from a prefab, fills it through SetupInfo,
 * stores the callback and then opens it. The upgrade handler and Close report Accept or Deny to
 * the callback and close the inner window, and OnClosed tears the window down and drops the
 * callback. The effect line depends on whether the current level data carries a coefficient or an
 * additional value, and on the landmark type.
 */
using UnityEngine;
using System;

/// <summary>
/// ランドマークの情報確認ウィンドウ
/// </summary>
public class SimLandmarkInfoWindow : WindowContentBase
{
	[SerializeField]
	protected UILabel				m_name;

	[SerializeField]
	protected UILabel				m_level;

	[SerializeField]
	protected UILabel				m_effect;

	[SerializeField]
	protected UILabel				m_effect_num;

	[SerializeField]
	protected UILabel				m_flavor;

	[SerializeField]
	protected AsyncTexture			m_model_preview;

	[SerializeField]
	protected UILabel				m_effect_caption;
	
	/// <summary>
	/// イベントレスポンス.
	/// </summary>
	public event Action<WindowResponse.Reply> eventWindowResponce;

	protected override void Awake()
	{
		base.Awake();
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
	public static SimLandmarkInfoWindow Open(
		long											user_landmark_id,
		GameObject										model,
		Action<WindowResponse.Reply>					closed
	){
		// 窓作成
		var info_window = WindowBase.Create<SimLandmarkInfoWindow> (
				                    "Assets/Resources/Prefabs/Interfaces/Sim/sim_landmark_info_window.prefab",
												PANEL_TYPE.UI_DIALOG,
												UIAnchor.Side.Center);
		
		// 内容セットアップ
		info_window.SetupInfo(user_landmark_id, model);

		
		// イベントを設定できるのはここまで
		if (closed != null)
		{
			// Set after SetupInfo and before Open; assignment replaces any handler already
			// present.
			info_window.eventWindowResponce = closed;
		}
		
		// 開く
		info_window.Open();
		
		return info_window;
	}

	/// <summary>
	/// ランドマークのレベルアップ
	/// </summary>
	protected void OnClickUpgradeBtn(GameObject go)
	{
		// With no callback nothing happens and the window stays open; the same holds for Close.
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
	public void SetupInfo(long user_landmark_id, GameObject model )
	{		
		//エフェクト文言
		m_effect_caption.text = Localization.Get("LANDMARK_EFFECT");

		//ユーザデータ.
		SvLandmarkAllData landmark_user_data = UserDataManager.Landmarks[user_landmark_id];
		
		//ベースデータ.
		int landmark_id = landmark_user_data.landmark_id;
		SvLandmarkData     landmark_base_data = BaseDataManager.GetBaseData().landmarkList[landmark_id];

		//マスタデータ.
		ClLandmarkData landmark_data = DataTableManager.GetData<ClLandmarkData>(landmark_id);

		//nameが空文字.
		m_name.text  = string.Empty;

		//タイトルがランドマーク名.
		m_window.TitleText = DataTableManager.GetText(landmark_data.name);

		//現在のレベル.
		if( landmark_user_data.level < landmark_base_data.level.Length ){
			// Levels are 1-based: with five level entries, level 4 shows Lv.4 and level 5 shows
			// the max label.
			m_level.text = "Lv." + landmark_user_data.level.ToString();
		}
		else{//最大レベル.
			m_level.text = "Lv." + Localization.Get("LANDMARK_LEVEL_MAX");
		}
		

		//エフェクト.
		//テキストが枠に収まらないので，算出値と文言を別々に作成.
		m_effect_num.text = string.Empty;
		m_effect.text = string.Empty;
		// An effect_text of 0 means there is no effect, so both effect labels stay empty.
		if(landmark_data.effect_text != 0){

			//エフェクト文言
			m_effect.text = DataTableManager.GetText(landmark_data.effect_text);

			//エフェクト値.
			SvLandmarkLevelData cur_level_data = landmark_base_data.level[landmark_user_data.level-1];
			// The 1-based level is read at index level-1. A value of -1 marks an unused field, and
			// a coefficient is checked before an additional value.
			if(cur_level_data.coefficient != -1f){
				switch(landmark_base_data.type){
					// The int cast truncates: coefficient 2 gives 60/2 = 30, and coefficient 0.7
					// gives 85.
					case 8: 
					case 14:{
							//変換後.
							int conv_cp_product_speed = (int)(60.0f/(float)cur_level_data.coefficient);

							//増加値の計算結果を文字列として設定.
							//そのままだと小数点以下が多いのでintに.
							m_effect_num.text += string.Format(Localization.Get("LANDMARK_CP_PRODUCT_TIME"),conv_cp_product_speed);
						}
						break;
					// The #.## format keeps at most two decimals and no leading zero: 1.5 gives
					// 1.5, 2.0 gives 2 and 0.5 gives .5.
					default:
						//増減値.
						m_effect_num.text += cur_level_data.coefficient.ToString("#.##") + Localization.Get("LANDMARK_EFFECT_MULTIPLY");//「倍」
						break;
				}
			}
			else if(cur_level_data.additional != -1){
				//現在の値を取得.
				int set_num = 0;
				switch(landmark_base_data.type){
					case 1:{
							// Type 1 shows 8 plus the level value, so additional 2 shows 10; the
							// other listed types show current totals from user data.
							set_num = 8 + cur_level_data.additional;
						}
						break;
					case 3:{
							set_num = UserDataManager.Param.hero_max;
						}
						break;
					case 9:
					case 15: {
							set_num = UserDataManager.Param.stamina_max;
						}
						break;
					case 5: {
							set_num = UserDataManager.Products[1].max;
						}
						break;
					case 6: {
							set_num = UserDataManager.Products[2].max;
						}
						break;
					case 11: {
							set_num = UserDataManager.Param.crew_max;
						}
						break;
					case 16:{
							set_num = UserDataManager.Param.pvp_cost_max;
						}
						break;
					default:{
							set_num = cur_level_data.additional;
						}
						break;
				}

				//搭載量を増加した時の捕捉情報.
				if(landmark_base_data.type == 5){//金.
					// For types 5 and 6 the amount and the hourly rate go into m_effect, leaving
					// m_effect_num empty.
					m_effect.text += SimFunc.GetResourcesStr(set_num);
					//資源計算
					//ユーザデータ
					SvProductAllData landmark_user_market_data = UserDataManager.Products[1];
					m_effect.text += "\n" + Localization.Get("LANDMARK_MARKET_SHIP_PER_HOUR") + SimFunc.GetResourcesStr(landmark_user_market_data.per_hour);
				}
				else if(landmark_base_data.type == 6){//鋼材.
					m_effect.text += SimFunc.GetResourcesStr(set_num);
					//資源計算
					//ユーザデータ
					SvProductAllData landmark_user_market_data = UserDataManager.Products[2];
					m_effect.text += "\n" + Localization.Get("LANDMARK_MARKET_SHIP_PER_HOUR") + SimFunc.GetResourcesStr(landmark_user_market_data.per_hour);
				}
				else{//資材以外.
						//表示範囲
						m_effect_num.text += set_num.ToString();
				}
			}
		}
		//フレーバーテキスト
		m_flavor.text  = DataTableManager.GetText(landmark_data.flavor_text);
		

		//マスターデータ取得.
		ClLandmarkLevelData clmasterdata = DataTableManager.GetLevelData<ClLandmarkLevelData>(landmark_user_data.landmark_id, landmark_user_data.level);
		//**プレビューテクスチャの生成**
		var filepath = "Assets/Download/Textures/Sim/" + clmasterdata.preview_texture + ".png";
		// The preview follows the current level's row; the path is Assets/Download/Textures/Sim/
		// plus its texture name and .png.
		m_model_preview.SetTexture(filepath);


	}
}
