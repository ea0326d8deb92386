/*
 * Base for panels showing the points a PvP battle awards for a win and a loss. Init fills the
 * titles and point labels only in PvP battles. Subclasses supply the point strings and may
 * override the titles.
 */
using UnityEngine;

public abstract class UIPvPPointInfo : BtlUIComponent
{
	[SerializeField]
	protected UILabel m_win_title;

	[SerializeField]
	protected UILabel m_lose_title;

	[SerializeField]
	protected UILabel m_win_point;

	[SerializeField]
	protected UILabel m_lose_point;

	public override void Init()
	{
		// Outside PvP the labels keep their authored text.
		if (BtlMain.GetBtlMain().IsPvPBattle())
		{
			this.m_win_title.text = this.GetWinTitle();
			this.m_lose_title.text = this.GetLoseTitle();
			this.m_win_point.text = this.GetWinPoint();
			this.m_lose_point.text = this.GetLosePoint();
		}
	}

	public override void Exec()
	{
	}

	public void SetActive(bool is_active)
	{
		base.gameObject.SetActive(is_active);
	}

	protected virtual string GetWinTitle()
	{
		return Localization.Get("PVP_POINT_WIN");
	}

	protected virtual string GetLoseTitle()
	{
		return Localization.Get("PVP_POINT_LOSE");
	}

	protected abstract string GetWinPoint();

	protected abstract string GetLosePoint();
}
