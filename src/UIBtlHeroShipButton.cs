/*
 * Hero ship icon button in the battle UI. Exec updates the HP and skill charge sliders from m_hero
 * each frame and moves the icon animation from reload to stay once the reload animation finishes.
 * Clicks pass only when the button is active, the skill condition is met and no tutorial lock is
 * set; outside skill mode a click also raises OnClickEvent with the ship index to change the
 * attacking ship.
 */
using System;
using UnityEngine;

public class UIBtlHeroShipButton : UISelectButton
{
	public event Action<int> OnClickEvent;

	private const string DAMAGE_ANIM_NAME = "BattleHeroIconDamage";
	private const string RELOAD_ANIM_NAME = "BattleHeroIconReload";
	private const string STAY_ANIM_NAME = "BattleHeroIconStay";

	/// <summary>
	/// HP ratio below which the pinch effect is shown.
	/// </summary>
	private const float PINCH_HP_RATE = 0.2f;

	public UIHeroShipIcon m_icon;
	public int m_ship_idx;
	public int m_hero_idx;
	public bool m_is_skill_mode = false;
	public CharaHero m_hero;
	public SKILL_BTN_STATE m_skill_state;
	public bool m_skill_condition_ok = false;

	public bool m_tutorial_lock;	//スキル用チュートリアル時のみ使用（リクエスト対象の変更ボタンを押して、かつ、効果終了できていない）

	public void Load(int ship_id, int hero_id, bool hero_awaken, FRIEND_NAME_TYPE friend_name_type)
	{
		m_icon = gameObject.GetComponent<UIHeroShipIcon>();

		m_icon.Load(ship_id, hero_id, hero_awaken, friend_name_type);
		m_skill_state = SKILL_BTN_STATE.NONE;
	}

	public void Exec()
	{
		ExecHPSlider();
		ExecSkillAmount();

		// The RELOAD state set by SetSkill(true) becomes STAY once the reload animation has
		// stopped.
		if (!m_icon.m_hero_anim.isPlaying && m_skill_state == SKILL_BTN_STATE.RELOAD)	// リロード終了して、待機状態へ
		{
			m_icon.m_hero_anim.Play (STAY_ANIM_NAME);
			m_skill_state = SKILL_BTN_STATE.STAY;
		}
	}

	public void SetIconActive(bool flag)
	{
		m_icon.SetIconActive(flag);
		IsActive = flag;

		// Deactivating also deselects the button.
		if (flag == false)	// false時には、選択されないようにする
		{
			IsSelected = false;
		}
	}

	public void SetInfo(int ship_idx, int hero_idx)
	{
		m_ship_idx = ship_idx;
		m_hero_idx = hero_idx;
	}
	
	protected override void OnClick()
	{
		// This message is shown before the checks below, so it appears even when the click is then
		// ignored.
		if( m_hero != null && m_hero.m_skill_controller.m_active_not_use ){
			SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get("BTL_SKILL_NO_SHIP_OBJ") );
		}

		if ( !IsActive )
		{
			return;
		}

		if (!m_skill_condition_ok)	// スキル発動可能条件満たしていない場合 - ブロック
		{
			return;
		}


		if( m_tutorial_lock ){	//スキル用チュートリアルの条件
			return;
		}


		//スキルボタンはIconではなくSkillで管理している#後ほどスキルを2つ以上に拡張する際、Skill[2]のようにしてアクセスする
		//スキルはIndexで管理しているが値は＋１
		if (m_is_skill_mode)
		{
			base.OnClickNoToggle();
		}

		else
		{
			base.OnClickNoToggle();
			if (OnClickEvent != null)	// 攻撃船変更
			{
				OnClickEvent(m_ship_idx);
			}
		}
	}

	public void SetSkillMode(bool flag)
	{
		m_is_skill_mode = flag;
	}

	public bool IsSkillEffActive()
	{
		return m_icon.m_skill_eff.gameObject.activeSelf;
	}

	public void SetSkillEff(bool flag)
	{
		m_icon.SetSkillEff(flag);
		m_skill_condition_ok = flag;

		if (m_icon.m_hero_anim != null)
		{
			if (flag)
			{
				m_icon.m_hero_anim.Play (STAY_ANIM_NAME);
				// Resetting the time restarts the stay animation from the beginning even if it was
				// already playing.
				m_icon.m_hero_anim[STAY_ANIM_NAME].time = 0f;
			}
			else
			{
				m_icon.m_btn_widget.transform.localScale = Vector3.one;
			}
		}
	}

	public void SetSkill(bool flag)
	{
		SetIconActive(flag);
		if (flag)
		{
			// Enabling starts from an empty charge with the reload animation; the skill condition
			// is set only when the icon has a hero animation.
			m_icon.SetReloadAmount(0f);
			m_icon.SetReload(false);
			if (m_icon.m_hero_anim != null)
			{
				m_icon.m_hero_anim.Play (RELOAD_ANIM_NAME);
				m_icon.m_hero_anim[RELOAD_ANIM_NAME].time = 0f;
				m_skill_state = SKILL_BTN_STATE.RELOAD;
				m_icon.SetSkillEff(true);
				m_skill_condition_ok = true;
			}
		}
		else
		{
			m_icon.m_btn_widget.transform.localScale = Vector3.one;
			m_skill_state = SKILL_BTN_STATE.NONE;
			m_icon.SetSkillEff(false);
			m_skill_condition_ok = false;
		}
	}

	private void ExecSkillAmount(){

		if ( m_hero == null ) {
			return;
		}

		//攻撃艦切り替え
		if( m_is_skill_mode == false ){
			// Outside skill mode the skill slider is held at 0.
			m_icon.SetSkillSlider( 0.0f );
			return;
		}
		
		//Hero自体が死亡
		if ( m_hero.IsLive() == false ) {
			return;
		}
		
		//スキルがリロード中でない
		if( m_hero.m_skill_controller.IsSkillReloading() == false ){
			return;
		}
		
		//チャージ状態描画
		float amount = m_hero.m_skill_controller.GetReloadAmount();
		m_icon.SetReloadAmount( amount );
		m_icon.SetSkillSlider( amount );

		//チャージ描画前は選択できるようにしない理由
		//①タップ時のSE等が、チャージ時のふわーっとした描画と合っていないから
		//②実は見えてなかった状態でもタップエフェクトが発動してしまうから
		if( m_hero.m_skill_controller.m_first_wait_draw_off ){
			// While m_first_wait_draw_off is set, the reload amount is forced back to 0 while the
			// slider keeps the real value.
			m_icon.SetReloadAmount( 0.0f );
		}

		//演出
		if( amount > 0.0f )			m_icon.SetReload( true );
		else							m_icon.SetReload( false );
	}

	public void SetHeroDead()
	{
		m_skill_state = SKILL_BTN_STATE.NONE;
		m_skill_condition_ok = false;
		m_icon.SetHeroDead();
		m_icon.SetPinchEffect(false);
	}

	public void ExecHPSlider()
	{
		if (m_hero == null)	return;
		// Example: 30 HP of 200 gives 0.15, below 0.2, so the pinch effect is shown.
		float amount = m_hero.GetHP() / m_hero.GetMaxHP();
		m_icon.SetHPSlider(amount);

		// For a dead hero the slider still updates, but the pinch effect is not changed here.
		if (!m_hero.IsLive())	return;
		bool is_pinch = amount < PINCH_HP_RATE;
		m_icon.SetPinchEffect(is_pinch);
	}
}
