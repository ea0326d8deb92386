/// <summary>
/// For any ship color other than 4, puts heroes whose color equals the ship's before the rest.
/// SetShipColor must run first, because otherwise the field stays 0.
/// </summary>
public class SortListHeroSortieSelect : SortListHero
{
	private int m_ship_color;

	public SortListHeroSortieSelect() : base()
	{
	}

	public void SetShipColor(SvShipAllData ship)
	{
		m_ship_color = (int)BaseDataManager.GetBaseData().shipList[ship.ship_id].color;
	}

	public override int CompareFunc(SvUserHeroData hero_a, SvUserHeroData hero_b)
	{
		if (m_ship_color != 4)
		{
			var color_a = BaseDataManager.GetBaseData().heroList[hero_a.hero_id].color == m_ship_color ? 1 : 0;
			var color_b = BaseDataManager.GetBaseData().heroList[hero_b.hero_id].color == m_ship_color ? 1 : 0;
			if (color_a != color_b)
			{
				return color_b - color_a;
			}
		}

		return base.CompareFunc(hero_a, hero_b);
	}
}
