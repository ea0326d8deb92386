/*
 * Drives one hero/ship icon in battle. Load fills it once at the start with the friend badge, hero
 * texture, ship category sprite and name. After that, the setters reflect live state: enabled
 * tint, reload fill and visibility, HP and skill sliders, and skill and pinch effects. SetHeroDead
 * and SetShipDead turn on the inactive overlays; SetHeroDead also re-enables the tint, clears the
 * reload, stops the hero animation and hides the skill effect. A non-positive hero or ship id only
 * logs a warning and leaves the previous texture or sprite in place.
 */
using UnityEngine;

public class UIHeroShipIcon : MonoBehaviour {

	//友軍	---
	public GameObject		m_friend_obj;
	public UILabel			m_friend_text;

	//ボタン.
	public UIWidget			m_btn_widget;
	public Color			m_disable_color;

	//戦艦名.
	public UILabel			m_name_label;

	//戦艦アイコン.
	public UIWidget			m_hero_tex_widget;
	public UISprite			m_ship_sprite;

	//非活性オブジェクト.
	public GameObject		m_hero_inactive;
	public GameObject		m_ship_inactive;

	//リロード量.
	public UISprite			m_reload_obj;

	//アニメーション.
	public Animation		m_hero_anim;
	public Animation		m_ship_anim;

	//スキルエフェクト.
	public UISprite			m_skill_eff;

	//ヒーローに覚醒情報を持たせる.
	private bool			m_hero_awaken;

	//ゲージスライダー.
	public UISlider m_hp_slider;
	public UISlider m_skill_slider;

	//ピンチエフェクト.
	public Animation m_pinch_effect;

	//状態セット.---
	
	//戦艦アイコンの判定をオンオフする.
	public void SetIconActive(bool flag){
		// White leaves the widgets untinted; when off, both the button and the hero texture take
		// the inspector-set m_disable_color.
		if(flag){
			m_btn_widget.color = Color.white;
			m_hero_tex_widget.color = Color.white;
		}else{
			m_btn_widget.color = m_disable_color;
			m_hero_tex_widget.color = m_disable_color;
		}
	}

	//イベント開始時ロード.
	public void Load(int ship_id, int hero_id, bool hero_awaken, FRIEND_NAME_TYPE friend_name_type){

		//スキルエフェクトを非表示.
		m_skill_eff.gameObject.SetActive(false);

		//友軍名.
		SetFriendName(friend_name_type);

		//ヒーローアイコン.
		LoadHeroIcon(hero_id, hero_awaken);

		//ヒーロー艦船カテゴリアイコン.
		LoadShipCategoryIcon(ship_id);

		//戦艦名.
		m_name_label.text = GetHeroName(hero_id);
	}

	//友軍アイコンをセットする.
	private void SetFriendName(FRIEND_NAME_TYPE friend_name_type){
		if(friend_name_type == FRIEND_NAME_TYPE.NONE){
			//フレンド無し.
			m_friend_obj.SetActive(false);
		}else{
			//フレンドあり.
			m_friend_obj.SetActive(true);
			m_friend_text.text = BtlFunc.GetFriendName(friend_name_type);
		}
	}

	private void LoadHeroIcon(int hero_id, bool hero_awaken){
		if(0 < hero_id){

			//艦船データ取得.
			ClHeroData hero_data = DataTableManager.GetData<ClHeroData>(hero_id);

			//アイコンテクスチャパス取得.
			string path = CharaHero.GetTexPath(hero_data, hero_awaken);

			//艦船アイコンロード.
			m_hero_tex_widget.mainTexture = (Texture2D)ResourceLoader.Load(path);
		}else{
			BtlFunc.DEBUG_WARNING("HERO_IDがおかしいです。" + hero_id);
		}
	}

	private void LoadShipCategoryIcon(int ship_id){
		if(0 < ship_id){

			//艦船データ取得.
			ClShipData ship_data = DataTableManager.GetData<ClShipData>(ship_id);

			//艦船種アイコンセット.
			m_ship_sprite.spriteName = ship_data.category_icon_name;
		}else{
			BtlFunc.DEBUG_WARNING("SHIP_IDがおかしいです。" + ship_id);
		}
	}

	private string GetHeroName(int hero_id){
		if(0 < hero_id){
			// Fetches the server hero data for hero_id and names it by that record's id; a
			// non-positive id gives an empty name without any lookup.
			SvHeroData data = CharaHero.GetSvHeroData(hero_id);
			return HeroUtil.GetName(data.id);

		}else{
			return string.Empty;
		}
	}

	//戦艦退場.
	public void SetHeroDead(){

		//判定オン.
		SetIconActive(true);

		//リロード回転オフ.
		SetReloadAmount(0f);

		//リロードエフェクトオフ.
		SetReload(false);

		//非活性化.
		m_hero_inactive.SetActive(true);

		//アニメーション.
		m_hero_anim.Stop();

		//スキルエフェクト.
		SetSkillEff(false);
	}

	//艦船退場.
	public void SetShipDead(){

		//非活性化.
		m_ship_inactive.SetActive(true);
	}

	//状態の反映.
	
	//戦艦選択.
	public void SetShipSelected(bool b){
		// Uses the same overlay object as SetShipDead, so passing false here also hides a
		// dead-ship overlay.
		m_ship_inactive.SetActive(b);
	}

	//リロードの量.
	public void SetReloadAmount(float amount){
		m_reload_obj.fillAmount = amount;
	}

	//リロードエフェクトのオンオフ.
	public void SetReload(bool flag){
		// Compares first so that repeated per-frame calls skip SetActive when nothing changes.
		if(m_reload_obj.gameObject.activeSelf != flag){
			m_reload_obj.gameObject.SetActive(flag);
		}
	}

	//エフェクトのオンオフ.
	public void SetSkillEff(bool b){
		m_skill_eff.gameObject.SetActive(b);
	}

	//ゲージスライダーの量.
	public void SetHPSlider(float amount){
		m_hp_slider.value = amount;
	}

	public void SetSkillSlider(float amount){

		m_skill_slider.value = amount;
	}

	//ピンチエフェクトのオンオフ.
	public void SetPinchEffect(bool flag){

		//状態チェック.
		if(flag == m_pinch_effect.gameObject.activeSelf){
			return;
		}

		//状態反映.
		m_pinch_effect.gameObject.SetActive(flag);

		//ピンチエフェクト.
		if(flag){
			m_pinch_effect.Play("BattlePinchEffReload");
		}else{
			m_pinch_effect.Stop();
		}
	}
}
