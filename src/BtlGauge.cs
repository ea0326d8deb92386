/*
 * Updates a battle gauge widget: sets the gauge sprite's fill amount and, when the optional
 * references are assigned, the leader name text, the rarity background's active state and a hero
 * type icon name taken from HeroUtil.
 */
using UnityEngine;

public class BtlGauge : BtlSpriteBase {

	[SerializeField]	private UISprite m_gauge_sprite;
	public	UILabel		m_leader_name;
	public	GameObject	m_rare_obj;
	public	UISprite		m_hero_type_icon;


	/** ゲージ増減 */
	public void SetAmount( float amount ) {
		m_gauge_sprite.fillAmount	= amount;
	}
	public void SetLeaderName(string name){
		if( m_leader_name != null){
			m_leader_name.text = name;
		}
	}
	public void SetLeaderNameFlag(bool flag){
		if( m_leader_name.enabled != flag ) m_leader_name.enabled = flag;
	}
	
	public void SetRarityBg(bool flag ){
		if( m_rare_obj != null ){
			m_rare_obj.SetActive(flag);
		}
	}

	// 艦種アイコンセット

	public void SetHeroTypeIcon( int hero_id, bool awoken )
	{

		if( m_hero_type_icon == null ) return;

		m_hero_type_icon.spriteName = HeroUtil.GetHeroTypeIconName( hero_id, awoken );

	}


}
