/*
 * Window content with a confirm button that reports Accept through eventWindowResponse, plus an
 * arbitrary Data payload for the caller. While the window is closed, it disables every enabled
 * BoxCollider beneath it and re-enables exactly those on open. Static helpers fill the button's
 * title and a price or count label, and color the label as short when the player holds less than
 * needed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DataContainerWindowBase : WindowContentBase
{
	[SerializeField]
	protected UIEventListener m_btn_confirm;

	[SerializeField]
	protected UILabel m_btn_title;

	[SerializeField]
	protected UICustomLabel m_btn_price;

	public object Data
	{
		get;
		set;
	}

	public Action<WindowResponse.Reply, DataContainerWindowBase> eventWindowResponse;

	/// <summary>
	/// Colliders turned off by OnClosed; OnOpend turns only these back on, so colliders that were
	/// already off stay off.
	/// </summary>
	private List<Collider> disabledCollider = new List<Collider>();

	protected override void Awake()
	{
		base.Awake();
		if (m_btn_confirm)
		{
			m_btn_confirm.onClick = OnClick_Confirm;
		}
	}

	public override void DestroyWindow()
	{
		// Dropping the listener first means the window holds no caller delegate once it is
		// destroyed.
		eventWindowResponse = null;
		base.DestroyWindow();
	}

	protected override void OnOpend()
	{
		foreach (Collider item in disabledCollider)
		{
			if (item != null)
			{
				item.enabled = true;
			}
		}
		base.OnOpend();
	}

	protected override void OnClosed()
	{
		disabledCollider.Clear();
		foreach (BoxCollider boxCollider in gameObject.GetComponentsInChildren<BoxCollider>())
		{
			if (boxCollider.enabled)
			{
				disabledCollider.Add(boxCollider);
				boxCollider.enabled = false;
			}
		}
		base.OnClosed();
	}

	public void SetButtonEnable(bool enable)
	{
		UIButtonColor.State goalState = (!enable) ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal;
		UIButtonColor buttonColor = m_btn_confirm.gameObject.GetComponent<UIButtonColor>();
		buttonColor.SetState(goalState, true);
		buttonColor.collider.enabled = enable;
		// Removing the disabled button from the list keeps OnOpend from turning its collider back
		// on after a close and reopen.
		if (!enable)
		{
			disabledCollider.Remove(buttonColor.collider);
		}
	}

	public void SetButtonText(string title, string price)
	{
		if (m_btn_title != null)
		{
			m_btn_title.text = title;
		}
		if (m_btn_price != null)
		{
			m_btn_price.SetTagText(price);
		}
	}

	public void SetButtonTextOneLine(string title)
	{
		if (m_btn_title != null)
		{
			m_btn_title.text = title;
			// With no price line shown, the title moves to the local origin of its parent.
			m_btn_title.transform.localPosition = Vector3.zero;
		}
		if (m_btn_price != null)
		{
			m_btn_price.SetTagText(string.Empty);
		}
	}

	private void OnClick_Confirm(GameObject btn)
	{
		SeManager.PlaySelect();
		if (eventWindowResponse != null)
		{
			eventWindowResponse(WindowResponse.Reply.Accept, this);
		}
	}

	/// <summary>
	/// Compares the player's balance for the resource type with price. Gems use cp_total, and a
	/// type not listed in the switch is never marked short. Item scouts use a different title key.
	/// </summary>
	public static void SetButtonText_Scout(DataContainerWindowBase window, ScoutCategoryDef category, Scout.ReqResource type, int price)
	{
		window.SetButtonEnable(true);
		string icon = IconTagDef.Get_24(type);
		string resourcesStr = SimFunc.GetResourcesStr(price);
		bool is_short = false;
		switch (type)
		{
		case Scout.ReqResource.Food:
			if (UserDataManager.Param.food < price)
			{
				is_short = true;
			}
			break;
		case Scout.ReqResource.Gold:
			if (UserDataManager.Param.gold < price)
			{
				is_short = true;
			}
			break;
		case Scout.ReqResource.Gem:
			if (UserDataManager.Cp.cp_total < price)
			{
				is_short = true;
			}
			break;
		case Scout.ReqResource.DecoPoint:
			if (UserDataManager.Param.deco_point < price)
			{
				is_short = true;
			}
			break;
		case Scout.ReqResource.GachaPoint:
			if (UserDataManager.Param.free_gacha_point < price)
			{
				is_short = true;
			}
			break;
		}
		string price_text = $"{icon} {resourcesStr}";
		string key;
		if (category == ScoutCategoryDef.Item)
		{
			key = "SCOUT_INFO_WINDOW_BUTTON_TITLE_ITEM";
		}
		else
		{
			key = "SCOUT_INFO_WINDOW_BUTTON_TITLE";
		}
		if (is_short)
		{
			ColorCode.ApplyColor_String(ref price_text, ColorType.LessResource);
		}
		else
		{
			ColorCode.ApplyColor_String(ref price_text, ColorType.JackBlack);
		}
		window.SetButtonText(Localization.Get(key), price_text);
	}

	/// <summary>
	/// Shows held/required poster counts. When the item can't be used, GetMethodString supplies the
	/// title and a quest for getting more, and with no quest the button is disabled. Returns that
	/// quest, or null.
	/// </summary>
	public static SvQuestData SetButtonText_WantedPoster(DataContainerWindowBase window, int hero_id)
	{
		window.SetButtonEnable(true);
		SvQuestData result = null;
		SvHeroData svHeroData = BaseDataManager.GetBaseData().heroList[hero_id];
		SvItemData itemData = UserDataManager.GetItemData(18, hero_id);
		string icon = "<icon=font_item_tehai_icon_24>";
		string count_text = $"{icon} {itemData.num}/{svHeroData.wanted_poster}";
		string title = string.Empty;
		if (ItemUtil.CanUse(itemData))
		{
			title = Localization.Get("SCOUT_INFO_WINDOW_BUTTON_TITLE");
		}
		else
		{
			result = ItemUtil.GetMethodString(itemData, out title);
			if (result == null)
			{
				window.SetButtonEnable(false);
			}
		}
		if (itemData.num < svHeroData.wanted_poster)
		{
			ColorCode.ApplyColor_String(ref count_text, ColorType.LessResource);
		}
		else
		{
			ColorCode.ApplyColor_String(ref count_text, ColorType.JackBlack);
		}
		window.SetButtonText(title, count_text);
		return result;
	}

	/// <summary>
	/// Applies the same shortage coloring as the scout helper, here for decoration points, always
	/// with the item title; the button's enabled state is left as it is.
	/// </summary>
	public static void SetButtonText_DecoPoint(DataContainerWindowBase window, int price)
	{
		string icon = "<icon=font_decoration_icon_24>";
		string resourcesStr = SimFunc.GetResourcesStr(price);
		string price_text = $"{icon} {resourcesStr}";
		bool is_short = false;
		if (UserDataManager.Param.deco_point < price)
		{
			is_short = true;
		}
		if (is_short)
		{
			ColorCode.ApplyColor_String(ref price_text, ColorType.LessResource);
		}
		else
		{
			ColorCode.ApplyColor_String(ref price_text, ColorType.JackBlack);
		}
		string key = "SCOUT_INFO_WINDOW_BUTTON_TITLE_ITEM";
		window.SetButtonText(Localization.Get(key), price_text);
	}

	public void SetButtonText_HeroSet(bool can_set)
	{
		SetButtonTextOneLine(Localization.Get("SHIP_INFO_HERO_SET"));
	}
}
