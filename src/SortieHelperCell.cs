/*
 * Shows one helper or friend entry in the helper window. SetData records the friend and its list
 * position, puts a hero icon under m_icon_root, fills the name, level and role labels, picks the
 * selected or normal background, and shows the gacha point reward. Taps on the hero icon are
 * routed to the same handler as the cell button.
 */
using UnityEngine;

public class SortieHelperCell : MonoBehaviour
{
	const string SPRITE_NAME_NORMAL		= "icon_bg_02";
	const string SPRITE_NAME_SELECTED	= "icon_bg_03";
	
	[SerializeField] protected Transform		m_icon_root;
	[SerializeField] protected UILabel			m_name;
	[SerializeField] protected UILabel			m_level;
	[SerializeField] protected UIEventListener	m_button;
	[SerializeField] protected UILabel			m_helper_or_friend;
	[SerializeField] protected UISprite			m_bg;
	[SerializeField] protected UIButton			m_button_bg;
	[SerializeField] protected UICustomLabel	m_gacha_point;
	public SvFriendProfileData	m_friend;
	public int					m_index;

	public void SetData(SvFriendProfileData friend, int index, bool selected, UIEventListener.VoidDelegate clicked)
	{
		m_friend = friend;
		m_index = index;

		HeroIcon hi = HeroIcon.Create();
		hi.SetFriendHero(friend, false);
		hi.SetDepth(1);
		hi.Extend_TouchInfoFrame();
		hi.eventClicked = this.HeroIconClicked;
		
		GameObject ngo = hi.gameObject;

		Transform nt = ngo.transform;
		nt.parent = m_icon_root;
		nt.localPosition = Vector3.zero;
		nt.localRotation = Quaternion.identity;
		nt.localScale = Vector3.one;

		m_name.text = friend.name;
		m_level.text = "Lv." + friend.level;
		// Status 0 is labelled helper; every other status is labelled friend.
		m_helper_or_friend.text = (friend.status == 0) ? Localization.Get("BTL_LBL_HELPER") : Localization.Get("BTL_LBL_FRIEND");
		
		m_bg.spriteName = selected ? SPRITE_NAME_SELECTED : SPRITE_NAME_NORMAL;
		m_button_bg.normalSprite = m_bg.spriteName;
		
		// The handler is added, not assigned, so calling SetData again on the same cell would fire
		// it twice per tap.
		m_button.onClick += clicked;

		// ガチャポイント設定
		int point;
		// Only status 3 earns the friend point amount; every other status earns the helper amount.
		if (friend.status == 3)
		{
			point = (int)BaseDataManager.GetDefineData(DefineDataType.FP_GET_FRIEND);
		}
		else
		{
			point = (int)BaseDataManager.GetDefineData(DefineDataType.FP_GET_HELPER);
		}
		m_gacha_point.SetTagText("<icon=font_pp_icon_20> " + point);
	}

	void HeroIconClicked(IconBase icon)
	{
		m_button.onClick(gameObject);
	}
}
