/// <summary>
/// Unless the ship color is 4, moves heroes whose color matches the ship set by SetShipColor ahead
/// of the others, then uses the SortWorkHero comparison. Without SetShipColor the match color stays
/// 0.
/// </summary>
public class SortWorkHeroSortieSelect : SortWorkHero
{
	private int m_ship_color;

	public SortWorkHeroSortieSelect(UIGrid grid) : base(grid)
	{
	}

	public void SetShipColor(SvShipAllData ship)
	{
		m_ship_color = (int)BaseDataManager.GetBaseData().shipList[ship.ship_id].color;
	}

	protected override int CompareFunc(UnityEngine.Transform a, UnityEngine.Transform b)
	{
		// This runs before the base's unable-to-select check, so a matching unselectable hero
		// still comes before a non-matching selectable one.
		if (m_ship_color != 4)
		{
			SvUserHeroData d1 = GetUserHeroData(a);
			SvUserHeroData d2 = GetUserHeroData(b);

			var color_a = BaseDataManager.GetBaseData().heroList[d1.hero_id].color == m_ship_color ? 1 : 0;
			var color_b = BaseDataManager.GetBaseData().heroList[d2.hero_id].color == m_ship_color ? 1 : 0;
			if (color_a != color_b)
			{
				return color_b - color_a;
			}
		}

		return base.CompareFunc(a, b);
	}
}
