/// <summary>
/// Saved expedition state for both sides as ship and hero arrays. Ships keep per-facility hp
/// arrays, and heroes keep hp and skill values. SvExpedition holds an available reset count.
/// </summary>
public class SvExpeditionSaveData {
	public SvExpeditionSaveShip[] my_ships;
	public SvExpeditionSaveHero[] my_heroes;
	public SvExpeditionSaveShip[] enemy_ships;
	public SvExpeditionSaveHero[] enemy_heroes;
};
public class SvExpeditionSaveShip {
	public long user_ship_id;
	public int[] basic_facility_hp;
	public int[] add_facility_hp;
};
public class SvExpeditionSaveHero {
	public long user_hero_id;
	public int hp;
	public int skill;
	public int skill_wait;
};
public class SvExpedition {
	public int available_reset_num;
};
