/// <summary>
/// Display data for one tab menu icon. The constructor sets -1 and empty-string defaults;
/// SelectTabItemPart.Setup hides the level, rarity, crew count, unit frame and name when they keep
/// these values, and an empty none_text keeps the icon at full colour.
/// </summary>
public class TabItemData
{
	public int id;

	public long personal_id;

	public string texture_path;

	public string name;

	public int unit_type;

	public int level;

	public int crew_num;

	public int crew_capacity;

	public int rarity;

	public bool is_info_button;

	public bool is_leader;

	public bool is_awoken;

	public string none_text;

	public TabItemData()
	{
		personal_id = -1L;
		texture_path = string.Empty;
		name = string.Empty;
		unit_type = -1;
		level = -1;
		crew_num = -1;
		crew_capacity = -1;
		rarity = -1;
		is_info_button = false;
		is_leader = false;
		is_awoken = false;
		id = -1;
		none_text = string.Empty;
	}
}
