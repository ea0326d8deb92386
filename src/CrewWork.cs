/// <summary>
/// Wraps one crew member's saved data with its master row, visual and skill list; most getters read
/// user_data directly, so Set must have run first.
/// </summary>
public class CrewWork {
	private SvUserCrewData	user_data;
	private SvCrewData		sv_data;
	private int[]			skills;
	private CrewVisual		visual = new CrewVisual();

	public CrewWork(long user_crew_id) {
		Set(user_crew_id);
	}

	public CrewWork(SvUserCrewData user_data) {
		Set(user_data);
	}

	public long UserCrewId {
		get { return user_data.user_crew_id; }
	}

	/// <summary>
	/// 装備しているキャラクターのUserHeroId
	/// </summary>
	public long UserHeroId
	{
		get { return user_data.user_hero_id; }
	}

	public int CrewId {
		get { return user_data.crew_id; }
	}

	/// <summary>
	/// 砲員タイプの取得
	/// </summary>
	public int CrewType
	{
		get { return sv_data.crew_type_id; }
	}

	/// <summary>
	/// 所属部隊の取得
	/// </summary>
	public int UnitType
	{
		get { return sv_data.unit_type_id; }
	}

	public int Level {
		get { return user_data.level; }
	}

	public int Atk {
		get { return user_data.atk; }
	}

	public int Hp {
		get { return user_data.hp; }
	}

	/// <summary>
	/// 砲撃力の取得
	/// </summary>
	public int CannonAtk
	{
		get { return user_data.cannon_skill; }
	}

	/// <summary>
	/// 砲撃速度の取得
	/// </summary>
	public int CannonAtkSpd
	{
		get { return user_data.cannon_interval; }
	}


	public string Name {
		get { return user_data.name; }
	}

	/// <summary>
	/// ビジュアル情報
	/// </summary>
	public CrewVisual Visual {
		get { return visual; }
	}

	/// <summary>
	/// 成長タイプ
	/// </summary>
	public int GrowthType {
		get { return sv_data.growth_type; }
	}

	/// <summary>
	/// レアリティ
	/// </summary>
	public int Rarity {
		get { return user_data.rarity; }
	}

	/// <summary>
	/// 装備しているスキル
	/// </summary>
	public int[] Skills {
		get { return skills; }
	}

	/// <summary>
	/// An unknown user crew ID falls back to a default SvUserCrewData, whose crew_id must still be
	/// a key in crewList or the lookup in Set throws.
	/// </summary>
	public void Set(long user_crew_id) {
		if(UserDataManager.Crews.ContainsKey(user_crew_id)){
			SvUserCrewData user_data = UserDataManager.Crews[user_crew_id];
			Set(user_data);
		}
		else{
			Set(new SvUserCrewData());
		}
	}

	public void Set(SvUserCrewData user_data) {
		this.user_data = user_data;
		visual.Set(user_data);
		// Throws if crew_id has no row in crewList (first in the visual's own lookup), after
		// user_data has already been replaced.
		sv_data = BaseDataManager.GetBaseData().crewList[user_data.crew_id];
		// Skill IDs stay in slot order 1 to 3, and 0 entries are kept.
		skills = new int[]{user_data.skill1_id, user_data.skill2_id, user_data.skill3_id};
	}

	void ForTest(){

	}
}
