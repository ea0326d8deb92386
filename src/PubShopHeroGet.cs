/*
 * Shows the outcome of getting a hero from a shop purchase; PubShopUIBase adds it as a component.
 * ReserveInformation records the hero id, and at that moment whether the hero has no unlock record
 * and whether the hero box is full. StartInformation then plays the get-hero effect for a new
 * hero. For a known hero it instead opens the present-box dialog when the box is full, or posts an
 * instant message. A hero id of -1 means there is nothing to show.
 */
using UnityEngine;
using System.Collections;

public class PubShopHeroGet : SingletonBase<PubShopHeroGet>
{
    private HeroGetDirection	m_direction = null;
	
//====================================================================================================
//================================================== Unity MonoBehaviour
//====================================================================================================

	protected override void OnSingletonAwake()
	{
		base.OnSingletonAwake();
		// The effect object is created once here and reused by every StartDirection.
		m_direction = HeroGetDirection.Create(UIAnchor.Side.Center);
	}

	//====================================================================================================
	//================================================== Functions
	//====================================================================================================
	private void Init()
	{
		hero_id = -1;
		is_new = false;
		hero_max = false;
	}
	
	private int hero_id;
	private bool is_new;
	private bool hero_max;
	public void ReserveInformation( int hero_id )
	{
		this.hero_id = hero_id;
		if( hero_id == -1 ) {
			is_new = false;
		} else {
			// A hero counts as new when no unlock record exists for it.
			is_new = UserDataManager.GetUnlockData( GameWebAPI.UnlockData.UnlockType.HERO, hero_id ) == null;
		}
		// The box counts as full once held heroes reach the limit, e.g. a limit of 100 with 100
		// held.
		hero_max = UserDataManager.Param.hero_max <= UserDataManager.Heroes.Count;
	}
	
	public void StartInformation()
	{
		if( hero_id != -1 ) {
			if( is_new ) {
				StartCoroutine( StartDirection( hero_id, hero_max, is_new ) );
			} else {
				if( hero_max ) {
					CommonUtil.OpenDialog_SentPresentBox();
				} else if( SingletonBase<UIInstantMessage>.Instance != null ) {
					var message = Localization.Get( "SCOUT_PURCHASED_HUMAN" );
					SingletonBase<UIInstantMessage>.Instance.Add( message, ColorType.InstMessage_Accept );
				}
			}
		}
	}
	
	private IEnumerator StartDirection( int hero_id, bool is_hero_max, bool is_new )
	{
		// Touch is locked only while the effect assets load.
		UIManager.LockTouch();
		m_direction.Load( hero_id );
		while( m_direction.IsLoading ) {
			yield return null;
		}
		UIManager.UnlockTouch();
		
		// エフェクト演出の開始
		SvHeroData sv = BaseDataManager.GetBaseData().heroList[hero_id];
		m_direction.Begin( hero_id, sv.init_rarity, is_new );
		SeManager.PlayJingle("ME_01", false);
		
		bool waiting = true;
		// The coroutine polls each frame until the effect raises eventEnd, then opens the dialog
		// if the box was full and resets state with Init.
		m_direction.eventEnd = () => { waiting = false; };
		while( waiting ) {
			yield return null;
		}
		
		if( is_hero_max ) {
			CommonUtil.OpenDialog_SentPresentBox();
		}
		Init();
	}
}
