/// <summary>
/// Card categories of battle rewards, as item ids. HERO is the hero's wanted poster, the card a
/// hero drops as.
/// </summary>
public enum carddata_category
{
	HERO = ItemDef.HERO_WANTED_POSTER,
}
