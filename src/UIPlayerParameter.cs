/*
 * Drives the player header panel: name, level and exp gauge, leader portrait and type icon, and
 * the stamina, gold, food and gem counters. Instantiate loads the prefab under the main UI center
 * anchor and leaves it inactive; Open activates it and runs Setup, which reads every value from
 * UserDataManager. Each frame Update compares cached copies with UserDataManager and reruns only
 * the setter whose source changed, so each setter must write its cache back. Counters animate
 * through GaugeAnimation components added on first use, and the leader portrait loads through an
 * enumerator polled in Update. The portrait's asset bundle is unloaded on Close, on OnDestroy, or
 * when the leader changes.
 */
using UnityEngine;
using System.Collections;

public class UIPlayerParameter : SingletonBase<UIPlayerParameter>
{
	[SerializeField] private UILabel m_pl_name;
	[SerializeField] private UILabel m_level_value;
	[SerializeField] private UISprite m_exp_gauge;

	// Leaderキャラ情報
	[SerializeField] private UITexture	m_leader_tex;				// キャラ画像
	[SerializeField] private UISprite	m_leader_type_icon;			// キャラアイコン(属性画像)
	[SerializeField] private LeaderSetButton m_leader_button;

	// スタミナ
	[SerializeField] private GameObject m_stamina_obj;
	[SerializeField] private UISprite m_stamina_gauge;
	[SerializeField] private UILabel m_stamina_max;
	[SerializeField] private UILabel m_stamina_now;
	[SerializeField] private UIButton m_stamina_button;

	// スタミナ回復条件
	[SerializeField] private GameObject m_stamina_sub_obj;
	[SerializeField] private UILabel m_stamina_remain;

	// ゴールド
	[SerializeField] private GameObject m_gold_obj;
	[SerializeField] private UISprite m_gold_gauge;
	[SerializeField] private UILabel m_gold_max;
	[SerializeField] private UILabel m_gold_now;
	[SerializeField] private UIEventListener m_gold_button;
	[SerializeField] private Transform m_gold_eff_pos;		// エフェクト生成位置

	// フード
	[SerializeField] private GameObject m_food_obj;
	[SerializeField] private UISprite m_food_gauge;
	[SerializeField] private UILabel m_food_max;
	[SerializeField] private UILabel m_food_now;
	[SerializeField] private UIEventListener m_food_button;
	[SerializeField] private Transform m_food_eff_pos;		// エフェクト生成位置

	// ジェム
	[SerializeField] private GameObject m_gem_obj;
	[SerializeField] private UILabel m_gem_now;
	[SerializeField] private UIButton m_gem_button;
	public UIButton GemButton { get { return m_gem_button; } }

	// エフェクト
	[SerializeField] private GameObject m_resource_eff_prefab;

	// Level
	int m_level;
	/// <summary>
	/// Written only in SetLevel, and only when both the current and next level rows exist.
	/// </summary>
	int m_exp;

	// Stamina
	int m_stamina;
	/// <summary>
	/// The max is cached too, so Update also reacts when capacity changes while the current amount
	/// stays the same.
	/// </summary>
	int m_before_stamina_max;

	// Gold
	int m_gold;
	int m_before_gold_max;

	// Food
	int m_food;
	int m_before_food_max;

	// Gem
	int m_gem;

	/// <summary>
	/// Empty means no portrait bundle is held and nothing needs unloading; SetLeader also compares
	/// against it to skip reloading the same portrait.
	/// </summary>
	string m_crnt_pict_path = string.Empty;// 現在のテクスチャパス

	// アニメーション
	GaugeAnimation m_stamina_anim;
	GaugeAnimation m_gold_anim;
	GaugeAnimation m_food_anim;
	GaugeAnimation m_gem_anim;

	/// <summary>
	/// Null means no portrait load is pending; otherwise Update advances it once per frame.
	/// </summary>
	System.Collections.Generic.IEnumerator<Texture2D>	m_pict_loader = null;

	SelectTabMenu m_select_tab_menu;

	protected override void OnSingletonAwake() { base.OnSingletonAwake(); }
	protected override void OnSingletonDestroy() { base.OnSingletonDestroy(); }
	
	/// <summary>
	/// パーティ情報prefabインスタンス
	/// </summary>
	/// <returns></returns>
	public static GameObject Instantiate()
	{
		// プレハブ名
		string l_prefab_name = "Assets/Resources/Prefabs/Interfaces/Common/common_pl_parameter.prefab";

		// リソース取得
		UnityEngine.Object l_res = (GameObject)ResourceLoader.Load( l_prefab_name );
		
		// インスタンス生成
		GameObject l_itm_frame = (GameObject)Instantiate( l_res );
		
		// 親を取得
		Transform l_top_panel = UIManager.GetAnchorTransform(PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center);

		// リストフレームの親設定
		l_itm_frame.transform.parent = l_top_panel;

		// リストフレームが設定したい座標になるように、表示を調整する
		l_itm_frame.transform.localScale = Vector3.one;
		l_itm_frame.transform.localPosition = Vector3.zero;
		// Left inactive; Open is what shows the panel and fills in its values.
		l_itm_frame.SetActive(false);

		return l_itm_frame;
	}

	// Update is called once per frame
	void Update()
	{
		// レベル
		if( m_level != UserDataManager.Param.level || 
			m_exp != UserDataManager.Param.exp )
		{
			SetLevel();
		}		

		// スタミナ
		if( m_stamina != UserDataManager.Param.stamina || 
			m_before_stamina_max != UserDataManager.Param.stamina_max )
		{
			SetStamina();
		}
		// Runs every frame with no cached comparison, since the remaining-time text comes straight
		// from StaminaManager.
		SetStaminaRemain();

		// ゴールド
		if( m_gold != UserDataManager.Param.gold ||
			m_before_gold_max != UserDataManager.Param.gold_max )
		{
			SetGold();
		}

		// フード
		if( m_food != UserDataManager.Param.food ||
			m_before_food_max != UserDataManager.Param.food_max )
		{
			SetFood();
		}

		// ジェム
		if( m_gem != UserDataManager.Cp.cp_total )
		{
			// Gems come from UserDataManager.Cp.cp_total, not from Param like the other counters.
			SetGem();
		}

		// リーダー画像の読み込み
		if( m_leader_tex != null && 
			m_pict_loader != null && 
			!m_pict_loader.MoveNext() )
		{
			// Reached once MoveNext returns false, meaning the loader has finished; its Current is
			// taken as the texture and the loader is cleared so this block runs once per load.
			m_leader_tex.mainTexture = m_pict_loader.Current as Texture2D;
			m_pict_loader = null;

			// フェードイン
			m_leader_tex.alpha = 0.0f;
			// Alpha is forced to 0, then tweened to 1 over 0.2 seconds; SetStartToCurrentValue
			// makes the tween start from that 0.
			TweenAlpha t_alpha = TweenAlpha.Begin( m_leader_tex.gameObject, 0.2f, 1.0f );
			t_alpha.SetStartToCurrentValue();
		}
	}

	void OnDestroy()
	{
		if( !string.IsNullOrEmpty( m_crnt_pict_path ) ) {
			// Releases the portrait bundle the same way Close does, in case the panel is destroyed
			// while still open.
			AssetBundleData.Unload( m_crnt_pict_path, true );
		}
	}

	/// <summary>
	/// プレイヤーパラメータの表示・非表示をシーンネームで切り替える
	/// </summary>
	/// <param name="scene_name"></param>
	public static void SetActivePlayerParameter(string scene_name)
	{
		bool is_enable = false;
		// Only these five scene names show the panel; any other name, including null or unknown
		// ones, closes it.
		switch(scene_name)
		{
			case "sim":
			case "map":
			case "event_map":
			case "expedition_map":
			case "travel_map":
				is_enable = true;
				break;
			default:
				break;
		}
		if(is_enable)
		{
			SingletonBase<UIPlayerParameter>.Instance.Open();
		}
		else
		{
			SingletonBase<UIPlayerParameter>.Instance.Close();
		}
	}

	public static void SetActive(bool active)
	{
		if(active)
		{
			SingletonBase<UIPlayerParameter>.Instance.Open();
		}
		else
		{
			SingletonBase<UIPlayerParameter>.Instance.Close();
		}
	}

	//--------------------------------------------------
	// 機能系
	//--------------------------------------------------
	/// <summary>
	/// 表示
	/// </summary>
	public void Open()
	{
		gameObject.SetActive(true);
		// Setup refreshes every value before the buttons are turned back on;
		// SetButtonEnabled(true) undoes any earlier disabling.
		Setup();
		SetButtonEnabled(true);
	}

	/// <summary>
	/// 非表示
	/// </summary>
	public void Close()
	{
		gameObject.SetActive(false);
		if( !string.IsNullOrEmpty( m_crnt_pict_path ) ) {
			AssetBundleData.Unload( m_crnt_pict_path, true );
			// Cleared so that a later SetLeader reloads the portrait even for the same leader,
			// since the path comparison would otherwise skip the load after the unload.
			m_crnt_pict_path = string.Empty;
		}
	}

	//--------------------------------------------------
	// 設定系
	//--------------------------------------------------
	/// <summary>
	/// 初期設定
	/// </summary>
	public void Setup()
	{
		// Setup calls every setter in turn; SetLeader also re-registers the leader button callback
		// each time.
		SetName();
		SetLevel();
		SetLeader();
		SetStamina();
		SetGold();
		SetFood();
		SetGem();
	}

	/// <summary>
	/// プレイヤー名の設定
	/// </summary>
	public void SetName()
	{
		m_pl_name.text = UserDataManager.Param.name;
	}

	/// <summary>
	/// レベル設定
	/// </summary>
	public void SetLevel()
	{
		m_level_value.text = string.Format(Localization.Get("COMMON_PLAYER_PARAM_LEVEL"), UserDataManager.Param.level);
		m_level = UserDataManager.Param.level;

		SvUserLevelData now_level_data = BaseDataManager.GetSvUserLevelData(m_level);
		// At the highest level the next row is missing, so ratio stays 1.0 and the gauge shows
		// full.
		SvUserLevelData next_level_data = BaseDataManager.GetSvUserLevelData(m_level + 1);

		float ratio = 1.0f;

		if(now_level_data != null && next_level_data != null)
		{
			// Example: current req_exp 100, next 250, exp 160 gives border 150, value 60 and a
			// fill of 0.4.
			int border = next_level_data.req_exp - now_level_data.req_exp;
			m_exp = UserDataManager.Param.exp;
			int value = m_exp - now_level_data.req_exp;
			ratio = (float)value/(float)border;
		}

		m_exp_gauge.fillAmount = ratio;
	}

	/// <summary>
	/// Leaderの設定
	/// </summary>
	public void SetLeader()
	{
		SvUserHeroData	leader_hero = null;
		
		// Takes the first hero whose is_leader is 1; with none, the portrait and icon keep
		// whatever they last showed.
		foreach( SvUserHeroData data in UserDataManager.Heroes.Values )
		{
			if( data.is_leader == 1 )
			{
				leader_hero = data;
				break;
			}
		}

		if(leader_hero != null)
		{
			string tex_path = HeroUtil.GetTexturePath(leader_hero.hero_id,CharacterData.CHARA_TEX_SIZE.S_SIZE);
			// The old bundle is unloaded and the texture cleared before the new load starts, so
			// the previous leader is not shown while the new portrait loads.
			if( !tex_path.Equals( m_crnt_pict_path ) ) {
				if( !string.IsNullOrEmpty( m_crnt_pict_path ) ) {
					AssetBundleData.Unload( m_crnt_pict_path, true );
				}
				m_leader_tex.mainTexture = null;
				m_pict_loader = AssetBundleManager.LoadAsset<Texture2D>( tex_path, true );
				m_crnt_pict_path = tex_path;
			}

			ClHeroData hero_data = DataTableManager.GetData<ClHeroData>(leader_hero.hero_id);
			ClUnitTypeData type_data = DataTableManager.GetData<ClUnitTypeData>(hero_data.unit_type);
			// The icon is hidden when the unit type lookup returns null.
			m_leader_type_icon.gameObject.SetActive(type_data != null );
			if( type_data != null )
			{
				bool awake = HeroUtil.IsAwoken(hero_data.key.id);
				m_leader_type_icon.spriteName = HeroUtil.GetHeroTypeIconName(leader_hero.hero_id, awake);	
			}
		}
		//ボタンのイベント設定
		m_leader_button.mCompSetLeaderDelegate = () =>
		{
			// When the leader button reports completion, rerunning this method refreshes the
			// portrait and icon for the new leader.
			SetLeader();
		};
	}

	/// <summary>
	/// スタミナ設定
	/// </summary>
	public void SetStamina()
	{
		// 最大値は常に現在値を書き込む
		m_stamina_max.text = FormatMax(UserDataManager.Param.stamina_max);

		// スタミナ変化の演出はアニメーションを利用
		if(m_stamina_anim == null)
		{
			// アニメーション追加
			m_stamina_anim = m_stamina_obj.AddComponent<GaugeAnimation>();
			m_stamina_anim.Set( m_stamina_gauge, m_stamina_now );
			// Only the stamina animation sets m_max_over; stamina is also the one counter whose
			// Play is not guarded by a max check.
			m_stamina_anim.m_max_over = true;

			// アニメーション時のフォーマット変更
			SetAnimFormat(m_stamina_anim);
		}
		
		// Animates from the cached old value to the new one, then the cache is updated so the next
		// change starts from here.
		m_stamina_anim.Play(m_stamina, UserDataManager.Param.stamina, UserDataManager.Param.stamina_max);

		m_stamina = UserDataManager.Param.stamina;
		m_before_stamina_max = UserDataManager.Param.stamina_max;
	}

	/// <summary>
	/// スタミナ回復までの時間を表示
	/// </summary>
	public void SetStaminaRemain()
	{
		string remain = StaminaManager.s_stamina_remain_text;

		// 回復はしていないなら非表示
		m_stamina_sub_obj.SetActive(remain != string.Empty);

		// An empty string both hides the sub object and clears the label.
		m_stamina_remain.text = remain;
	}

	/// <summary>
	/// ゴールド設定
	/// </summary>
	public void SetGold()
	{
		// 最大値は常に現在値を書き込む
		m_gold_max.text = FormatMax(UserDataManager.Param.gold_max);

		// ゴールド変化の演出はアニメーションを利用
		if(m_gold_anim == null)
		{
			// アニメーション追加
			m_gold_anim = m_gold_obj.AddComponent<GaugeAnimation>();
			m_gold_anim.Set( m_gold_gauge, m_gold_now );

			// アニメーション時のフォーマット変更
			SetAnimFormat(m_gold_anim);
		}
		
		// The animation is skipped when the cached previous gold exceeds gold_max, but the cache
		// below is still updated; for example, a previous value of 12000 with a max of 10000 plays
		// nothing.
		if( m_gold <= UserDataManager.Param.gold_max ) {
			m_gold_anim.Play(m_gold, UserDataManager.Param.gold, UserDataManager.Param.gold_max);
		}

		m_gold = UserDataManager.Param.gold;
		m_before_gold_max = UserDataManager.Param.gold_max;
	}

	/// <summary>
	/// フード設定
	/// </summary>
	public void SetFood()
	{
		// 最大値は常に現在値を書き込む
		m_food_max.text = FormatMax(UserDataManager.Param.food_max);

		// フード変化の演出はアニメーションを利用
		if(m_food_anim == null)
		{
			// アニメーション追加
			m_food_anim = m_food_obj.AddComponent<GaugeAnimation>();
			m_food_anim.Set( m_food_gauge, m_food_now );

			// アニメーション時のフォーマット変更
			SetAnimFormat(m_food_anim);
		}
		
		// Same rule as gold: no animation when the previous food exceeds food_max, but the cache
		// is still updated.
		if( m_food <= UserDataManager.Param.food_max ) {
			m_food_anim.Play(m_food, UserDataManager.Param.food, UserDataManager.Param.food_max);
		}

		m_food = UserDataManager.Param.food;
		m_before_food_max = UserDataManager.Param.food_max;
	}

	/// <summary>
	/// ジェム設定
	/// </summary>
	public void SetGem()
	{
		// ジェム変化の演出はアニメーションを利用
		if(m_gem_anim == null)
		{
			// アニメーション追加
			m_gem_anim = m_gem_obj.AddComponent<GaugeAnimation>();
			// No gauge sprite is bound because gems have no cap; Play below receives 9999999 only
			// as a nominal max.
			m_gem_anim.Set( null, m_gem_now );

			// アニメーション時のフォーマット変更
			SetAnimFormat(m_gem_anim);
		}
		// 所持数は上限なし
		m_gem_anim.Play(m_gem, UserDataManager.Cp.cp_total, 9999999f);

		m_gem = UserDataManager.Cp.cp_total;
	}

	/// <summary>
	/// アニメーション時のフォーマットを変更(デフォルトはカンマ除去)
	/// </summary>
	/// <param name="a_anim">アニメーション</param>
	private void SetAnimFormat(GaugeAnimation a_anim)
	{
		// 値はカンマ付き、Maxはなし
		a_anim.SetFormat("{0:#,0}", "{0}");
	}

	/// <summary>
	/// 最大値用テキストを設定
	/// </summary>
	/// <returns></returns>
	private string FormatMax(int a_value)
	{
		// Example: FormatMax(12345) formats the value as "12,345" under comma grouping, then
		// inserts it into the localized max text.
		string format = Localization.Get("COMMON_PLAYER_PARAM_MAX");	
		return string.Format(format, FormatText(a_value) );
	}
	private string FormatText(int a_value)
	{
		// "#,0" adds the culture's thousands separator and still prints 0 for zero.
		return string.Format("{0:#,0}", a_value );
	}

	/// <summary>
	/// 獲得リソースエフェクトを再生
	/// </summary>
	/// <param name="resource_type"></param>
	public void PlayResourceEffect(int resource_type)
	{
		Transform ef_transform = null;
		// 1 selects the gold position and 2 the food position; any other value plays no effect.
		switch(resource_type)
		{
			case 1:
				{
					ef_transform = m_gold_eff_pos;
				}break;
			case 2:
				{
					ef_transform = m_food_eff_pos;
				}break;
		}

		if( ef_transform != null )
		{
			// The effect is parented to the chosen position, placed at its local origin, and reset
			// to unit scale.
			GameObject ef_obj = Instantiate(m_resource_eff_prefab) as GameObject;
			ef_obj.transform.parent = ef_transform;
			ef_obj.transform.localPosition = Vector3.zero;
			ef_obj.transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// チュートリアル用にボタンの有効無効を切り替える
	/// </summary>
	/// <param name="active"></param>
	public void SetButtonEnabled(bool active)
	{
		// Only the stamina and gem buttons are toggled; the gold and food listeners are not
		// affected.
		m_stamina_button.isEnabled = active;
		m_gem_button.isEnabled = active;
	}
}
