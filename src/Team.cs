/// <summary>
/// Turns a server team record into battle units and hands them out in spawn order. Setup fills
/// Member with the hero first and the crew after it, and each NextSoldier call returns the next
/// entry until IsSpawnEnd becomes true.
/// </summary>
public class Team {

	public int Index { get; private set; }

	public int ShipIndex { get; private set; }

	public int ObjIndex { get; private set; }

	public BtlUnitOneData Hero {
		get { return Member[0]; }
	}

	public BtlUnitOneData[] Member { get; private set;	}

	private int m_spawn_count = 0;

	public bool IsSpawnEnd {
		get {
			// A team with no Member array counts as fully spawned.
			return (Member == null || m_spawn_count >= Member.Length);
		}
	}

	public bool IsItemDrop { get; private set; }
	public long UserHeroId { get; private set; }

	//----------------------------------------

	public void Setup( int index, int ship_idx, SvSoldierTeamObj soldier_team_obj ) {
		Index = index;
		ShipIndex = ship_idx;
		ConvertToBtlUnitOneData( soldier_team_obj );
	}

	public BtlUnitOneData NextSoldier() {
		// Returns the current entry, then advances; calling it once IsSpawnEnd is true throws
		// IndexOutOfRangeException.
		return Member[m_spawn_count++];
	}

	private void ConvertToBtlUnitOneData( SvSoldierTeamObj soldier_team_obj ) {

		SvUserHeroData hero = soldier_team_obj.hero;

		// One slot per crew member plus slot 0 for the hero; for example, 3 crew give 4 members.
		Member = new BtlUnitOneData[soldier_team_obj.crew_list.Length + 1];

		Member[0] = new BtlUnitOneData( hero.hero_id, hero.level, hero.ai_type, hero.rarity, hero.hp, hero.atk, hero.cannon_skill, hero.cannon_interval, hero );
		// Item drop is flagged only when is_drop equals 1.
		IsItemDrop = (hero.is_drop == 1);
		UserHeroId = hero.user_hero_id;

		for( int i = 1; i < Member.Length; ++i ) {
			SvUserCrewData crew = soldier_team_obj.crew_list[i - 1];
			Member[i] = new BtlUnitOneData( crew.crew_id, crew.level, crew.rarity, 0, crew.hp, crew.atk );
		}
	}
}
