using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// シミュレーション機能: 英雄と船員.
/// Each hero's team is a Party. A ship's captain stands on the ship's hero position; the other
/// heroes are spread over the spawn points, as many as there are points, and walk their course or
/// stand; their crew follow them.
/// </summary>
public class SimCharaManager : MonoBehaviour
{
	/// <summary>
	/// A hero and the crew listed with it.
	/// </summary>
	public class Party
	{
		public SvUserHeroData m_hero_data;
		public SimChara m_hero;
		public List<SimChara> m_crews = new List<SimChara>();
		private SimUnitSpawnPointManager.Cource m_cource;
		private Transform m_root;

		public Party(Transform root, SvUserHeroData hero_data, SvUserCrewData[] crews)
		{
			m_root = root;
			m_hero_data = hero_data;
			m_hero = CreateChara("hero_" + hero_data.user_hero_id);
			m_hero.Load(hero_data, 0);
			if (crews == null) { return; }
			for (int i = 0; i < crews.Length; ++i)
			{
				if (crews[i] == null) { continue; }
				SimChara crew = CreateChara("crew_" + crews[i].user_crew_id);
				crew.Load(crews[i], i + 1);
				m_crews.Add(crew);
			}
		}

		SimChara CreateChara(string name)
		{
			GameObject obj = new GameObject(name);
			obj.transform.parent = m_root;
			return obj.AddComponent<SimChara>();
		}

		/// <summary>
		/// The course the hero walks from its spawn point; set by SimUnitSpawnPointManager.
		/// </summary>
		public void SetCource(SimUnitSpawnPointManager.Cource cource)
		{
			m_cource = cource;
		}

		/// <summary>
		/// With on_ship the hero stands at the node and moves with it, and its crew are hidden.
		/// Otherwise the hero starts at the node and walks its course, if it has one, and the crew
		/// follow it.
		/// </summary>
		public void PutToNode(Transform node, bool on_ship)
		{
			SimUnitController ctrl = m_hero.GetComponent<SimUnitController>();
			if (ctrl != null) { Object.Destroy(ctrl); }

			m_hero.transform.parent = on_ship ? node : m_root;
			m_hero.SetPosition(node.position);
			m_hero.transform.rotation = node.rotation;
			m_hero.Init();
			if (!on_ship && m_cource != null)
			{
				ctrl = m_hero.gameObject.AddComponent<SimUnitController>();
				ctrl.m_chara = m_hero;
				ctrl.m_cource = m_cource;
			}

			foreach (SimChara crew in m_crews)
			{
				crew.gameObject.SetActive(!on_ship);
				if (on_ship || crew.GetComponent<SimUnitController>() != null) { continue; }
				crew.SetPosition(node.position);
				crew.Init();
				SimUnitController follow = crew.gameObject.AddComponent<SimUnitController>();
				follow.m_chara = crew;
				follow.dest = m_hero.transform;
			}
		}

		public void Destroy()
		{
			if (m_hero != null) { Object.Destroy(m_hero.gameObject); }
			foreach (SimChara crew in m_crews)
			{
				if (crew != null) { Object.Destroy(crew.gameObject); }
			}
			m_crews.Clear();
		}
	}

	[SerializeField] private SimUnitSpawnPointManager m_spawn_point_manager = null;

	private Dictionary<long, Party> m_parties = new Dictionary<long, Party>();

	//==リソース関連========================================
	private static List<string> m_asset_list;
	private static List<string> m_friend_asset_list;

	public static void MakeAssetBundleLoadTargetPaths()
	{
		m_asset_list = MakeAssetList();
	}

	public static List<string> GetAssetBundleLoadTargetPaths()
	{
		return m_asset_list;
	}

	public static void DisposeAssetBundleLoadTargetPaths()
	{
		m_asset_list.Clear();
		m_asset_list = null;
	}

	/// <summary>
	/// A friend's port is built from the friend's data, which UserDataManager then holds.
	/// </summary>
	public static void MakeAssetBundleLoadTargetPaths_Friend()
	{
		m_friend_asset_list = MakeAssetList();
	}

	public static List<string> GetAssetBundleLoadTargetPaths_Friend()
	{
		return m_friend_asset_list;
	}

	public static void DisposeAssetBundleLoadTargetPaths_Friend()
	{
		m_friend_asset_list.Clear();
		m_friend_asset_list = null;
	}

	/// <summary>
	/// Models, motions and materials of every hero and of the crew listed with them, each path once.
	/// </summary>
	private static List<string> MakeAssetList()
	{
		List<string> list = new List<string>();
		foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
		{
			AddPaths(list, HeroModel.GetAssetList(hero.hero_id));
			foreach (SvUserCrewData crew in GetCrews(hero.user_hero_id))
			{
				if (crew != null) { AddPaths(list, CrewModel.GetAssetList(crew.crew_id)); }
			}
		}
		list.TrimExcess();
		return list;
	}

	private static void AddPaths(List<string> list, List<string> paths)
	{
		foreach (string path in paths)
		{
			if (!list.Contains(path)) { list.Add(path); }
		}
	}

	private static SvUserCrewData[] GetCrews(long user_hero_id)
	{
		SvSoldierTeamObj team = null;
		if (UserDataManager.Soldiers != null) { UserDataManager.Soldiers.TryGetValue(user_hero_id, out team); }
		return (team != null && team.crew_list != null) ? team.crew_list : new SvUserCrewData[0];
	}
	//======================================================

	/// <summary>
	/// 読み込み. Ships must be loaded first, since captains are put on them.
	/// </summary>
	public void Load()
	{
		if (m_spawn_point_manager != null) { m_spawn_point_manager.Initialize(); }
		int free = (m_spawn_point_manager != null) ? m_spawn_point_manager.GetValidNodeCount() : 0;
		Dictionary<long, Transform> captains = GetCaptainNodes();

		foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
		{
			if (captains.ContainsKey(hero.user_hero_id) || 0 < free--)
			{
				PlaceHero(hero, captains);
			}
		}

		// A hero with something to say (a meeting, an awakening), or whose crews have (a level reached), gets a talk icon
		// above it; the crews do not walk the island, so their lines are the hero's icon's too.
		SimUnitCommunicationManager.Initialize();
		foreach (Party party in m_parties.Values)
		{
			long user_hero_id = party.m_hero_data.user_hero_id;
			List<UnitCommunicate> talks = SimUnitCommunicationManager.GetHeroTalk(user_hero_id) ?? new List<UnitCommunicate>();
			SvSoldierTeamObj team;
			if (UserDataManager.Soldiers.TryGetValue(user_hero_id, out team) && team.crew_list != null)
			{
				foreach (SvUserCrewData crew in team.crew_list)
				{
					List<UnitCommunicate> lines = SimUnitCommunicationManager.GetCrewTalk(crew);
					if (lines != null) { talks.AddRange(lines); }
				}
			}
			if (talks.Count == 0) { continue; }
			SimUnitIcon icon = SimUnitIcon.Instantiate();
			icon.transform.parent = transform;
			icon.SetSimChara(party.m_hero, talks);
		}
	}

	/// <summary>
	/// 更新. The characters move by their own controllers.
	/// </summary>
	public void Exec()
	{
	}

	public Party GetParty(long user_hero_id)
	{
		Party party;
		m_parties.TryGetValue(user_hero_id, out party);
		return party;
	}

	/// <summary>
	/// The old hero leaves (it got off its ship or is sold); the new one, if any, is placed again,
	/// on its ship when it is now a captain.
	/// </summary>
	public void ReloadHero(long old_user_hero_id, long new_user_hero_id)
	{
		RemoveParty(old_user_hero_id);
		RemoveParty(new_user_hero_id);
		if (new_user_hero_id != 0 && UserDataManager.Heroes.ContainsKey(new_user_hero_id))
		{
			PlaceHero(UserDataManager.Heroes[new_user_hero_id], GetCaptainNodes());
		}
	}

	/// <summary>
	/// Places every hero anew, after the ships' crews changed.
	/// </summary>
	public void AllReloadHero()
	{
		foreach (Party party in m_parties.Values)
		{
			party.Destroy();
		}
		m_parties.Clear();
		Load();
	}

	private void PlaceHero(SvUserHeroData hero, Dictionary<long, Transform> captains)
	{
		Party party = new Party(transform, hero, GetCrews(hero.user_hero_id));
		Transform node;
		if (captains.TryGetValue(hero.user_hero_id, out node))
		{
			party.PutToNode(node, true);
		}
		else
		{
			node = (m_spawn_point_manager != null) ? m_spawn_point_manager.SpawnCharaRandomPoint(party) : null;
			// No place left for the hero.
			if (node == null)
			{
				party.Destroy();
				return;
			}
			party.PutToNode(node, false);
		}
		m_parties[hero.user_hero_id] = party;
	}

	private void RemoveParty(long user_hero_id)
	{
		Party party = GetParty(user_hero_id);
		if (party != null)
		{
			party.Destroy();
			m_parties.Remove(user_hero_id);
		}
	}

	/// <summary>
	/// Hero position of each loaded ship, by the user hero id of its captain (the first team).
	/// </summary>
	private static Dictionary<long, Transform> GetCaptainNodes()
	{
		Dictionary<long, Transform> nodes = new Dictionary<long, Transform>();
		List<SimShip> ships = FleetSetManager.SimShipList;
		if (ships == null) { return nodes; }
		foreach (SimShip ship in ships)
		{
			if (ship == null || ship.m_hero_set_pos == null || !UserDataManager.Ships.ContainsKey(ship.m_user_ship_id)) { continue; }
			SvSoldierTeamObj[] soldiers = UserDataManager.Ships[ship.m_user_ship_id].soldiers;
			if (soldiers != null && 0 < soldiers.Length && soldiers[0] != null && soldiers[0].hero != null && soldiers[0].hero.hero_id != 0)
			{
				nodes[soldiers[0].hero.user_hero_id] = ship.m_hero_set_pos;
			}
		}
		return nodes;
	}
}
