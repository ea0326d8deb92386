/// <summary>
/// Per-user ship record with position, attack position, sortie slot, build state and times, soldier
/// teams, per-object records and plunder amounts. SvShipObjectOne stores one object with its level,
/// hp, atk and its own build times, and it repeats the user ship id.
/// </summary>
public class SvShipAllData
{
	public long key;
	public float pos_x;
    public float pos_y;
	public float atk_pos_x;
	public float atk_pos_y;
	public int sortie_index;
	public int is_building;
	public int level;
	public int ship_id;
    public SvSoldierTeamObj[] soldiers;
	public SvShipObjectOne[] objdata;
    public long last_build_start_time;
    public long last_build_end_time;
    public int is_drop;
    public int plunder_gold;
    public int plunder_food;
}

public class SvShipObjectOne
{
	public long user_ship_id;
	public long user_ship_obj_id;
	public int index;
	public int level;
	public int obj_id;
    public int hp;
    public int atk;
    public int is_building;
    public long last_build_start_time;
    public long last_build_end_time;
}
