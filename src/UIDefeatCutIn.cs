/*
 * Shows a defeat cut-in for a hero. SetCutIn activates the object, plays its animation and fills
 * in the name, portrait and a message that differs for the player's side. Update hides and clears
 * everything once the animation stops playing.
 */
using UnityEngine;

public class UIDefeatCutIn : MonoBehaviour {

	[SerializeField]
	private Animation m_anim = null;

	[SerializeField]
	private UILabel m_name_text = null;

	[SerializeField]
	private UILabel m_defeat_text = null;

	[SerializeField]
	private UITexture m_texture = null;

	public void SetCutIn( CharaHero hero ){
		gameObject.SetActive( true );
		m_anim.Play();
		m_name_text.text = hero.m_name;
		m_texture.mainTexture = hero.m_chara_tex;
		if( BtlFunc.GetPlayerType(hero.m_pl_idx) == PLAYER_TYPE.PLAYER ){
			m_defeat_text.text = Localization.Get( "BTL_DEFEAT_CUT_IN_DEAD" );
		}else{
			m_defeat_text.text = Localization.Get( "BTL_DEFEAT_CUT_IN_DEFEAT" );
		}

	}

	public void Update(){
		if( gameObject.activeSelf && !m_anim.isPlaying ){
			Stop();
		}
	}

	public void Stop(){
		gameObject.SetActive( false );
		m_name_text.text = string.Empty;
		m_defeat_text.text = string.Empty;
		m_texture.mainTexture = null;
	}

}
