/*
 * Shows one side's fighting power, read once in Init from the BtlPlayer of m_player_type and
 * formatted into a localized label; Exec does nothing.
 */
using UnityEngine;

public class UIFightingPower : BtlUIComponent
{
	[SerializeField]
	private PLAYER_TYPE m_player_type;

	[SerializeField]
	private UILabel m_fighting_power;

	public override void Init()
	{
		int fightingPower = BtlMain.GetBtlMain().GetBtlPlayer(this.m_player_type).GetFightingPower();
		this.m_fighting_power.text = string.Format(Localization.Get("BTL_LBL_FIGHTING_POWER"), fightingPower);
	}

	public override void Exec()
	{
	}

	public void SetActive(bool is_active)
	{
		base.gameObject.SetActive(is_active);
	}
}
