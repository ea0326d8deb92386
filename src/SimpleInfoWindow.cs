/*
 * Fills a shared info frame for a held hero, ship or ship-part icon. Create builds it hidden on
 * the dialog panel. Open picks the title and text by the icon's actual type, then passes the
 * icon's object to SetPosition.
 */
using UnityEngine;

/// <summary>
/// Frame shown while a hero, ship or ship-part icon is held: the name and a short description.
/// </summary>
public class SimpleInfoWindow : TouchInfoFrameBase
{
	public UILabel m_title;
	public UILabel m_text;
	public UIPanel m_panel;

	public static SimpleInfoWindow Create()
	{
		GameObject obj = UIManager.Create(CUIPrefabName.SIMPLE_INFO_WINDOW, PANEL_TYPE.UI_DIALOG);
		// The frame starts inactive, and Open in this class never activates it.
		obj.SetActive(false);
		return obj.GetComponent<SimpleInfoWindow>();
	}

	public void SetPanelDepth(int depth)
	{
		// Falls back to a UIPanel on the same object when none is assigned; if there is none there
		// either, the depth is left unset without error.
		if (m_panel == null) { m_panel = GetComponent<UIPanel>(); }
		if (m_panel != null) { m_panel.depth = depth; }
	}

	public override void Open(IconBase target_icon)
	{
		string title = string.Empty;
		string text = string.Empty;

		HeroIcon hero = target_icon as HeroIcon;
		ShipIcon ship = target_icon as ShipIcon;
		ShipObjIcon obj = target_icon as ShipObjIcon;
		// Types are tried in the order hero, ship, then part. An icon of any other type, or a hero
		// or ship icon without server data, leaves both labels empty, so text from an earlier Open
		// is cleared rather than kept.
		if (hero != null && hero.SvData != null)
		{
			title = HeroUtil.GetName(hero.SvData.id);
			text = HeroUtil.GetHeroLvText(hero.Level) + "\n" + HeroUtil.GetUnitTypeName(hero.SvData.id);
		}
		else if (ship != null && ship.m_sv_ship_all_data != null)
		{
			title = ShipBase.GetName(ship.m_sv_ship_all_data.ship_id);
			text = string.Format(Localization.Get("COMMON_ICON_LEVEL"), ship.m_sv_ship_all_data.level);
		}
		else if (obj != null)
		{
			title = obj.GetTitle();
			text = obj.GetFlavor() + "\n" + obj.GetParam();
		}

		m_title.text = title;
		m_text.text = text;
		SetPosition(target_icon.gameObject);
	}

	public override void Close()
	{
	}
}
