/*
 * Shows one premium gacha panel built from two packs taken from GachaPack. Start selects the
 * packs, wires the buttons, refreshes the labels and builds the pickup banner. pack_1 feeds the
 * single pull, the ticket button, the preview list and the banner, while pack_2, when present,
 * feeds the ten-pull button. UpdateContent chooses between a lone ticket button and the pair of
 * priced buttons, and sets the title layout. A pull click is checked against the executor and
 * GachaUtil, then asks for confirmation before calling DoGacha.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GachaContent_Rare : GachaContentBase
{
	[SerializeField] protected UIEventListener m_preview_list_btn;
	public GachaContentBase.GachaButton m_button_1;
	public GachaContentBase.GachaButton m_button_10;
	public GachaContentBase.GachaButton m_button_ticket;
	public UILabel m_title;
	public UILabel m_title_2;
	public UILabel m_title_2_term;
	public UICustomLabel m_ticket_possess;
	public Transform m_banner_node;

	public override GachaTypeDef GachaContentType { get { return GachaTypeDef.Premium; } }

	/// <summary>
	/// Filled by ApplyGachaPack: pack_1 is the lowest-id pack, and pack_2 stays null when only one
	/// pack exists.
	/// </summary>
	SvGachaPack pack_1;
	SvGachaPack pack_2;
	GachaBanner m_banner;

	void Start()
	{
		// Must run before the button wiring and UpdateContent, because both read pack_1 and
		// pack_2.
		ApplyGachaPack();

		m_button_1.Init(delegate
		{
			OnClick_Gacha(pack_1);
		});
		// The ticket button pulls from pack_1, the same pack as the single button; UpdateContent
		// shows one or the other.
		m_button_ticket.Init(delegate
		{
			OnClick_Gacha(pack_1);
		});
		m_button_10.Init(delegate
		{
			OnClick_Gacha(pack_2);
		});
		m_preview_list_btn.onClick = OnClick_ViewList;

		UpdateContent();
		SetPickup();
	}

	private void SetPickup()
	{
		UnityEngine.Object obj;
		// A Stepup pack gets its own banner prefab, and every other type uses the rare banner.
		if (pack_1.gacha_type == (int)GachaTypeDef.Stepup)
		{
			obj = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Gacha/gacha_stepup_banner.prefab");
		}
		else
		{
			obj = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Gacha/gacha_rare_banner.prefab");
		}

		GameObject go = (GameObject)GameObject.Instantiate(obj);
		go.transform.parent = m_banner_node;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;

		m_banner = go.GetComponent<GachaBanner>();

		// Only lineup entries flagged is_pickup == 1 reach the banner, and they keep their lineup
		// order.
		List<SvGachaLineup> pickup = new List<SvGachaLineup>();
		foreach (SvGachaLineup item in pack_1.lineup_list)
		{
			if (item.is_pickup == 1)
			{
				pickup.Add(item);
			}
		}

		m_banner.Init(pack_1.banner, pickup.ToArray());
	}

	public override void UpdateContent()
	{
		// 新ボタン.
		SvItemData data = UserDataManager.GetItemData(10, 0);
		int num_ticket = 0;
		bool exist_ticket = false;
		// With no item data or no pack_1, the ticket count stays 0 and the ticket path stays off.
		if (data != null && pack_1 != null)
		{
			exist_ticket = 0 < data.num && GachaUtil.IsGachaTicketRequire(pack_1);
			num_ticket = data.num;
		}

		// The ticket button alone is shown when a usable ticket is held or there is no second
		// pack. For example, 0 tickets with two packs shows the single and ten buttons instead.
		bool is_active_ticket = exist_ticket || pack_2 == null;
		m_button_ticket.SetActive(is_active_ticket);
		m_button_1.SetActive(!is_active_ticket);
		m_button_10.SetActive(!is_active_ticket);

		m_ticket_possess.Clear();
		m_ticket_possess.text = string.Empty;

		if (exist_ticket)
		{
			m_ticket_possess.SetTagText(Localization.Get("GACHA_POSSESS") + "<icon=font_item_gacha_ticket_icon_24>" + num_ticket);
			m_button_ticket.SetName("<icon=font_item_gacha_ticket_icon_32>" + 1);
		}
		else
		{
			string format = Localization.Get("GACHA_NUM");
			// The label is the pull count from the GACHA_NUM format, then the icon for state_1's
			// ticket, then its discounted cost.
			string btn_name1 = string.Format(format, pack_1.num) + IconTagDef.Get_32(pack_1.state_1.ticket_id) + SimFunc.GetResourcesStr(pack_1.state_1.discounted_point);
			if (pack_2 != null)
			{
				m_button_1.SetName(btn_name1);

				string btn_name10 = string.Format(format, pack_2.num) + IconTagDef.Get_32(pack_2.state_1.ticket_id) + SimFunc.GetResourcesStr(pack_2.state_1.discounted_point);
				m_button_10.SetName(btn_name10);
			}
			else
			{
				// With a single pack and no ticket, the possession line, cleared above, shows the
				// pack's message if it has one.
				if (!string.IsNullOrEmpty(pack_1.message))
				{
					m_ticket_possess.SetTagText(pack_1.message);
				}
				m_button_ticket.SetName(btn_name1);
			}
		}

		// A non-empty term_message switches to the two-line title (name plus term); otherwise the
		// single title shows the name.
		bool is_term = !string.IsNullOrEmpty(pack_1.term_message);
		m_title_2.gameObject.SetActive(is_term);
		m_title_2_term.gameObject.SetActive(is_term);
		m_title.gameObject.SetActive(!is_term);

		string title_text = pack_1.name;
		if (is_term)
		{
			m_title_2.text = title_text;
			m_title_2_term.text = pack_1.term_message;
		}
		else
		{
			m_title.text = title_text;
		}

	}

	public override void ApplyGachaPack()
	{
		// Sorts in place by ascending id, then the loop keeps the first pack and the last one
		// visited. With ids 7, 3 and 5, pack_1 becomes 3 and pack_2 becomes 7.
		GachaPack.Sort((SvGachaPack a, SvGachaPack b) => { return a.id - b.id; });

		pack_1 = null;
		pack_2 = null;

		foreach (SvGachaPack p in GachaPack)
		{
			if (pack_1 == null)
			{
				pack_1 = p;
			}
			else
			{
				pack_2 = p;
			}
		}
	}

	void OnClick_ViewList(GameObject go)
	{
		GachaItemPreviewWindow.Open(pack_1, GachaMain.s_lineup_message);
	}

	void OnClick_Gacha(SvGachaPack pack)
	{
		if (executor.IsExecuting)
			return;

		int num = GachaUtil.GetMatomeNum(pack);

		if (!GachaUtil.CanGacha(pack, num))
			return;

		// The dialog text gets the pack name and pull count, and the accept button gets the
		// primary ticket icon and the price.
		DialogBase.SetContextFormatStrings(pack.name, num.ToString());
		DialogBase.SetButtonAcceptFormatString(IconTagDef.Get_32(GachaUtil.GetPrimaryTicket_BetweenG1G2(pack)), SimFunc.GetResourcesStr(GachaUtil.GetPrice(pack)));
		UIDialogData dialog_data = DataTableManager.GetData<UIDialogData>((int)DIALOG_KIND.GACHA_CONFIRMATION_PREMIUM);
		dialog_data.alignment = NGUIText.Alignment.Center;
		DialogMessage.Open(dialog_data, null, (rep) =>
		{
			if (rep == WindowResponse.Reply.YES)
			{
				// The pull count is read again from the pack when YES is chosen.
				DoGacha(pack, GachaUtil.GetMatomeNum(pack));
			}
		}, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
	}
}
