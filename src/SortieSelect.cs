/*
 * Builds the sortie selection for quests and PvP. The component gathers eligible ships into a pool
 * and a preselected list and opens SortieSelectWindow; static helpers restore the last saved
 * formation from PlayerPrefs, pick a formation by matching hero colors to ship colors, and find or
 * remove heroes sharing a personal id. They share one sortie_index encoding per ship: -1
 * unselected, 100 the mother ship, 200 plus a column for the middle line and 300 plus a column for
 * the front line. Heroes change ships only through UserDataManager's remove and insert calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class SortieSelect : MonoBehaviour
{
	/// <summary>
	/// Columns per line, so AutoSelect gives front ships 300 to 304 and middle ships 200 to 204.
	/// </summary>
	const int SORTIE_LINE_MAX = 5;

	private System.Action m_delegate;
	private int m_max;

	public static SortieSelectWindow m_window;

	List<SvShipAllData> m_ship_pool = new List<SvShipAllData>();
	List<SvShipAllData> m_selected = new List<SvShipAllData>();

	void Start()
	{
		// AutoSelect reads expedition records from this object, so an empty one is made when no
		// battle has set it up.
		if( GameWork.s_btl_start_data == null )
		{
			GameWork.s_btl_start_data = new BtlStartData();
		}
		
		CreateSortieList();

		// m_max must already be set; a caller can do it right after AddComponent because Start
		// runs later.
		m_window = SortieSelectWindow.Open(m_ship_pool, m_selected, m_max, OnClose, false);
	}

	/// <summary>
	/// Returns false during the tutorial or when nothing is saved under this battle's key, and true
	/// once a saved string was applied, even if none of its ships still exist.
	/// </summary>
	public static bool LoadShips()
	{
		// イベントプレイ中は除外する
		if (TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.MAP_SortieSelect) == true)
		{
			return false;
		}

		string prefKey = string.Empty;
		
		// One key is shared by all PvP battles, one by all expedition quests, and normal quests
		// get one per quest id.
		if (GameWork.s_map_start_data.m_is_pvp_battle)
		{
			// PVP
			prefKey = "SORTIE_PVP";
		}
		else if (QuestUtil.GetBaseQuestByID(QuestUtil.GetLastQuestId()).type == (int)QuestType.EXPEDITION)
		{
			// 遠征クエスト
			// 　・他の遠征クエストのデータを引き継いでしまう未来しか見えないので、遠征はクエスト番号を見ないようにする。
			prefKey = "SORTIE_EXPEDITION";
		}
		else
		{
			// 通常クエスト
			prefKey = "SORTIE_QUEST_" + QuestUtil.GetLastQuestId();
		}

		// 最後の編成を読み込み
		string savePref = PlayerPrefs.GetString(prefKey, string.Empty);

		if( string.IsNullOrEmpty( savePref ) )
		{
			return false;
		}

		// Every ship is cleared first so only ships named in the saved string end up selected.
		foreach( SvShipAllData ship_data in UserDataManager.Ships.Values )
		{
			ship_data.sortie_index = -1;
		}

		// The string holds ship id, sortie index and hero id triples joined by underscores.
		// Example: "12_301_45_" splits into 12, 301, 45 and an empty entry, so ship 12 gets hero
		// 45 at index 301 and the empty entry at i = 3 ends the loop.
		string[] pref = savePref.Split( '_' );
		for( int i = 0; i < pref.Length; i+=3 )
		{
			if (string.IsNullOrEmpty(pref[i]))
			{
				break;
			}

			long ship_id = long.Parse( pref[i + 0] );
			int index = int.Parse( pref[i + 1] );
			long hero_id = long.Parse( pref[i + 2] );

			if( UserDataManager.Ships.ContainsKey( ship_id ) )
			{
				SvShipAllData sad = UserDataManager.Ships[ship_id];

				// 既に艦に乗ってるやつならそこから抜けてあげる
				// HACK: 服装の変更等で艦の人数が変わった場合本来はおかしくなるが
				// 			そこはお察しください
				if( sad.soldiers != null && sad.soldiers.Length > 0 )
				{
					if( sad.soldiers[0].hero.user_hero_id != 0 )
					{
						UserDataManager.RemoveHeroFromShip( ship_id, UserDataManager.Heroes[sad.soldiers[0].hero.user_hero_id] );
					}
				}

				if( UserDataManager.Heroes.ContainsKey( hero_id ) )
				{
					SvUserHeroData shd = UserDataManager.Heroes[hero_id];

					// 艦に乗ってるやつならそこから抜けてあげる
					if( shd.user_ship_id != 0 )
					{
						UserDataManager.RemoveHeroFromShip( shd.user_ship_id, shd );
					}

					// 編成艦に設定
					UserDataManager.InsertHeroToShip( ship_id, shd, null );
					sad.sortie_index = index;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// アドミラル性格が反映された乗艦リストを返す
	/// </summary>
	public static List<SvShipAllData> AutoSelect(int max)
	{
		// Holds the eligible mother ship, which stays out of sample and joins rv last, with the
		// best hero left over.
		SvShipAllData flagship = null;
		Dictionary<int, List<SvUserHeroData>> hero_type = new Dictionary<int, List<SvUserHeroData>>();
		foreach (SvUserHeroData hero_data in UserDataManager.Heroes.Values)
		{
			// 生存しているかチェック
			if (GameWork.s_btl_start_data.expedition_my_hero.ContainsKey(hero_data.user_hero_id) == true)
			{
				SvExpeditionSaveHero hp_data = GameWork.s_btl_start_data.expedition_my_hero[hero_data.user_hero_id];
				if (hp_data.hp == 0)
				{
					continue;
				}
			}

			int col = BaseDataManager.GetBaseData().heroList[hero_data.hero_id].color;

			if (hero_type.ContainsKey(col) == false)
			{
				hero_type[col] = new List<SvUserHeroData>();
			}
			hero_type[col].Add(hero_data);
		}
		foreach (List<SvUserHeroData> hs in hero_type.Values)
		{
			// After sorting, index 0 of each color group is its strongest hero.
			hs.Sort(HeroSortFunc);
		}
		List<SvShipAllData> sample = new List<SvShipAllData>();
		foreach (SvShipAllData ship_data in UserDataManager.Ships.Values)
		{
			ClShipData data = DataTableManager.GetData<ClShipData>( ship_data.ship_id );
			
			if (ship_data.level == 0)
			{
				continue;
			}
			if ((data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD) ||
				(data.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD))
			{
				continue;
			}

			if (GameWork.s_btl_start_data.expedition_my_ship.ContainsKey(ship_data.key) == true)
			{
				// 沈没船は選択できない
				SvExpeditionSaveShip shipExpedition = GameWork.s_btl_start_data.expedition_my_ship[ship_data.key];
				int hp = ShipUtil.CalcHP(ship_data, shipExpedition);

				if (hp == 0)
				{
					continue;
				}
			}
			
			if ((int)data.ship_type == (int)BTL_SHIP_TYPE.MOTHER)
			{
				// 基地から出すのはおかしいんだがちょっとまってくれ
				ship_data.sortie_index = 100;
				flagship = ship_data;
				continue;
			}

			ship_data.sortie_index = -1;
			sample.Add(ship_data);
		}
		// Higher ship level first, then higher average object level, then lower key, so the
		// strongest ships claim heroes first.
		sample.Sort((SvShipAllData a, SvShipAllData b) => {
			int an = a.level;
			int bn = b.level;
			if (an == bn)
			{
				// 強さ順
				float asum = CalcShipObjectLevelAverage(a.objdata);
				float bsum = CalcShipObjectLevelAverage(b.objdata); 
				if (asum == bsum)
				{
					return (int)(a.key- b.key);
				}
				return Mathf.CeilToInt(bsum - asum);
			}
			return bn - an;
		});
		// 主砲装備艦を主軸に前隊をそろえる
		// 職業艦（以下不利艦は主砲大破扱いなので、艦戦よりは不利）
		// 　を艦隊の後を守るようにして
		// 残りを水上機母艦として置く

		List<SvShipAllData> rv = new List<SvShipAllData>();

		// まず同じ職業のアドミラルが居るか風都を当てる
		List<SvShipAllData> jobless = new List<SvShipAllData>();

		int front_col = 0;
		int middle_col = 0;

		// A ship with a hero of its color left goes to its line if a column is free, and is
		// otherwise dropped from this pass without joining jobless; a ship with no matching hero
		// joins jobless.
		while (sample.Count > 0)
		{
			SvShipAllData ship = sample[0];
			ClShipData data = DataTableManager.GetData<ClShipData>( ship.ship_id );
			SvShipData bdata = BaseDataManager.GetBaseData().shipList[ship.ship_id];
			sample.RemoveAt(0);

			if (hero_type.ContainsKey(bdata.color) &&
				(0 < hero_type[bdata.color].Count))
			{
				if( data.sortie_line_type == BTL_SORTIE_LINE_TYPE.FRONT &&
					front_col < SORTIE_LINE_MAX)
				{
					ship.sortie_index   = 300 + front_col;
					++front_col;
				}
				else if( data.sortie_line_type == BTL_SORTIE_LINE_TYPE.MIDDLE &&
						middle_col < SORTIE_LINE_MAX)
				{
					ship.sortie_index   = 200 + middle_col;
					++middle_col;
				}
				else
				{
					continue;
				}
				ChangeShipHero(ship, hero_type[bdata.color][0].user_hero_id);
				// Every hero sharing the chosen hero's personal id leaves every color group, so
				// one character is never placed twice.
				DeleteSameHero(hero_type, hero_type[bdata.color][0].hero_id);
				rv.Add(ship);

				// With max = 7 the loop stops after 5 line ships.
				if (rv.Count >= (max-1-1))
				{// 1 は Admiral を除いた枠数、 もう 1 は補助枠分
					break;
				}
			}
			else
			{
				jobless.Add(ship);
			}
		}

		bool dock_use = false;

		// 主隊メインだけ座補助の場合調整
		if( sample.Count > 0 && rv.Count < (max-1) )	// 1 は Admiral を除いた枠数
		{
			List<SvShipAllData> front = new List<SvShipAllData>();
			List<SvShipAllData> middle = new List<SvShipAllData>();

			foreach( SvShipAllData ship in sample )
			{
				ClShipData data = DataTableManager.GetData<ClShipData>( ship.ship_id );

				if( data.sortie_line_type == BTL_SORTIE_LINE_TYPE.FRONT )
				{
					front.Add( ship );
				}
				else if( data.sortie_line_type == BTL_SORTIE_LINE_TYPE.MIDDLE )
				{
					middle.Add( ship );
				}
			}
			// A middle ship is tried when the front line has more filled columns; middle ships not
			// placed, including every one after the placed ship, join jobless.
			if( front_col > middle_col && middle.Count > 0 && middle_col < SORTIE_LINE_MAX )
			{
				foreach( SvShipAllData ship in middle )
				{
					SvShipData bdata = BaseDataManager.GetBaseData().shipList[ship.ship_id];
					
					if( !dock_use && hero_type.ContainsKey(bdata.color) &&
						(0 < hero_type[bdata.color].Count) )
					{
						ship.sortie_index = ( 200 + middle_col );
						++middle_col;
						ChangeShipHero( ship, hero_type[bdata.color][0].user_hero_id );
						DeleteSameHero( hero_type, hero_type[bdata.color][0].hero_id );
						rv.Add( ship );
						dock_use = true;
					}
					else
					{
						jobless.Add(ship);
					}
				}
			}
			// A front ship is tried when the middle line is longer or when nothing was placed yet.
			if( middle_col > front_col || !dock_use )
			{
				if( front.Count > 0 && front_col < SORTIE_LINE_MAX )
				{
					foreach( SvShipAllData ship in front )
					{
						SvShipData bdata = BaseDataManager.GetBaseData().shipList[ship.ship_id];					
						
						if( !dock_use && hero_type.ContainsKey( bdata.color ) &&
							(0 < hero_type[bdata.color].Count) )
						{
							ship.sortie_index = ( 300 + front_col );
							++front_col;
							ChangeShipHero( ship, hero_type[bdata.color][0].user_hero_id );
							DeleteSameHero( hero_type, hero_type[bdata.color][0].hero_id );
							rv.Add( ship );
							dock_use = true;
						}
						else
						{
							jobless.Add(ship);
						}
					}
				}
			}
			
			// Once the extra ship is placed, every ship still in sample is queued in jobless as
			// well.
			if( dock_use )
			{
				foreach( SvShipAllData ship in sample )
				{
					jobless.Add( ship );
				}
			}
		}

		// 余った提督を職業艦にぶち込んで艦隊に入れてあげる
		List<SvUserHeroData> emptyHeros = new List<SvUserHeroData>();
		foreach (List<SvUserHeroData> hs in hero_type.Values)
		{
			emptyHeros.AddRange(hs);
		}
		// With every color group used up, a hero is taken back from the last line ship, or from
		// the one before it when the extra ship was placed, and that ship leaves rv.
		if (emptyHeros.Count < 1)
		{
			int shipIndex = rv.Count-1;
			if (dock_use)
			{
				shipIndex--;
			}
			SvUserHeroData shipHero = UserDataManager.Heroes[rv[shipIndex].soldiers[0].hero.user_hero_id];
			UserDataManager.RemoveHeroFromShip(rv[shipIndex].key, shipHero);
			rv.RemoveAt(shipIndex);
			emptyHeros.Add(shipHero);
		}
		// Sorting puts the strongest leftover hero first; it boards the flagship, and its personal
		// id is removed before the fill below.
		emptyHeros.Sort(HeroSortFunc);

		ChangeShipHero( flagship, emptyHeros[0].user_hero_id );
		rv.Add( flagship );
		DeleteSameHero(emptyHeros, emptyHeros[0].hero_id);

		// Jobless ships, in queue order, take the strongest leftover hero regardless of color
		// until heroes run out, rv reaches max or jobless is empty; a ship whose line is full is
		// skipped.
		while (emptyHeros.Count > 0 && rv.Count < max && 0 < jobless.Count)
		{
			SvShipAllData ship = jobless[0];
			ClShipData data = DataTableManager.GetData<ClShipData>( ship.ship_id );
			jobless.RemoveAt(0);
			if( data.sortie_line_type == BTL_SORTIE_LINE_TYPE.FRONT &&
                front_col < SORTIE_LINE_MAX )
			{
				ship.sortie_index   = ( 300 + front_col );
				++front_col;
			}
			else if( data.sortie_line_type == BTL_SORTIE_LINE_TYPE.MIDDLE &&
                     middle_col < SORTIE_LINE_MAX )
			{
				ship.sortie_index   = ( 200 + middle_col );
				++middle_col;
			}
			else
			{
				continue;
			}
			ChangeShipHero(ship, emptyHeros[0].user_hero_id);
			DeleteSameHero(emptyHeros, emptyHeros[0].hero_id);
			rv.Add(ship);
		}

		return rv;
	}

	private static void DeleteSameHero(Dictionary<int, List<SvUserHeroData>> hero_type, int hero_id)
	{
		foreach (List<SvUserHeroData> heroList in hero_type.Values)
		{
			SortieSelect.DeleteSameHero(heroList, hero_id);
		}
	}

	/// <summary>
	/// Matches on the base hero's personal_id, so every entry for the same character is removed;
	/// i-- keeps the index on the element that shifted down.
	/// </summary>
	private static void DeleteSameHero(List<SvUserHeroData> heroes, int hero_id)
	{
		int pid = BaseDataManager.GetBaseData().heroList[hero_id].personal_id;
		for (int i = 0; i < heroes.Count; i++)
		{
			if (BaseDataManager.GetBaseData().heroList[heroes[i].hero_id].personal_id == pid)
			{
				heroes.RemoveAt(i);
				i--;
			}
		}		
	}

	private static bool IsHeroSet(SvShipAllData ship)
	{
		if (ship.soldiers != null &&
			0 < ship.soldiers.Length &&
			ship.soldiers[0].hero.hero_id != 0)
		{
			return true;
		}

		return false;
	}

	public static bool HasSameHero(List<SvShipAllData> ships, SvUserHeroData hero)
	{
		int pid = BaseDataManager.GetBaseData().heroList[hero.hero_id].personal_id;

		foreach (SvShipAllData ship in ships)
		{
			if (IsHeroSet(ship) == true)
			{
				if (BaseDataManager.GetBaseData().heroList[ship.soldiers[0].hero.hero_id].personal_id == pid)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Compares the first heroes of every pair of manned ships and returns true at the first shared
	/// personal id.
	/// </summary>
	public static bool HasSameHeroAll(List<SvShipAllData> ships)
	{
		for (int i = 0; i < ships.Count; i++)
		{
			if (IsHeroSet(ships[i]) == true)
			{
				int pid = BaseDataManager.GetBaseData().heroList[ships[i].soldiers[0].hero.hero_id].personal_id;

				for (int j = 0; j < ships.Count; j++)
				{
					if (j == i || IsHeroSet(ships[j]) == false)
					{
						continue;
					}

					if (BaseDataManager.GetBaseData().heroList[ships[j].soldiers[0].hero.hero_id].personal_id == pid)
					{
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Cuts each ship down to its first soldier; soldiers carrying a different hero are removed
	/// through UserDataManager first, while entries for the same hero are simply dropped with the
	/// old array.
	/// </summary>
	public static void RestrictOneHero(List<SvShipAllData> ships)
	{
		for (int i = 0; i < ships.Count; i++)
		{
			SvSoldierTeamObj[] soldiers = ships[i].soldiers;
			if (soldiers == null)
			{
				continue;
			}
			if (soldiers.Length <= 1)
			{
				continue;
			}

			SvSoldierTeamObj[] recreate_soldiers = new SvSoldierTeamObj[1];
			recreate_soldiers[0] = soldiers[0];
			for (int j = 1; j < soldiers.Length; j++)
			{
				if (recreate_soldiers[0].hero.user_hero_id == soldiers[j].hero.user_hero_id)
				{
					continue;
				}

				UserDataManager.RemoveHeroFromShip(ships[i].key, UserDataManager.Heroes[soldiers[j].hero.user_hero_id]);
			}

			ships[i].soldiers = recreate_soldiers;
		}
	}
		
	/// <summary>
	/// Unseats the first hero of each ship whose character matches, including the given hero itself
	/// when it is aboard.
	/// </summary>
	public static void DropSameHero(List<SvShipAllData> ships, SvUserHeroData hero)
	{
		int pid = BaseDataManager.GetBaseData().heroList[hero.hero_id].personal_id;

		foreach (SvShipAllData ship in ships)
		{
			if (ship.soldiers != null &&
				0 < ship.soldiers.Length &&
				ship.soldiers[0].hero.hero_id != 0)
			{
				if (BaseDataManager.GetBaseData().heroList[ship.soldiers[0].hero.hero_id].personal_id == pid)
				{
					UserDataManager.RemoveHeroFromShip(ship.key, ship.soldiers[0].hero);
				}
			}
		}
	}

	/// <summary>
	/// The ship's current first hero is unseated and the new hero leaves its old ship before
	/// boarding, so it never sits on two ships.
	/// </summary>
	private static void ChangeShipHero(SvShipAllData ship, long user_hero_id)
	{
		//乗ってる奴がいるなら突っ込んでみる
		if( ship.soldiers != null && ship.soldiers.Length > 0 )
		{
			if( ship.soldiers[0].hero.user_hero_id != 0 )
			{
				UserDataManager.RemoveHeroFromShip( ship.key, UserDataManager.Heroes[ship.soldiers[0].hero.user_hero_id] );
			}
		}

		if( UserDataManager.Heroes[user_hero_id].user_ship_id != 0 )
		{
			UserDataManager.RemoveHeroFromShip( UserDataManager.Heroes[user_hero_id].user_ship_id, UserDataManager.Heroes[user_hero_id] );
		}

		UserDataManager.InsertHeroToShip( ship.key, UserDataManager.Heroes[user_hero_id], null );
	}

	/// <summary>
	/// Descending level, then descending rarity, then ascending user hero id. Example: a at level
	/// 10 and b at level 12 give 12 - 10 = 2, so b comes first.
	/// </summary>
	private static int HeroSortFunc(SvUserHeroData a, SvUserHeroData b)
	{
		if (a.level == b.level)
		{
			if (a.rarity == b.rarity)
			{
				return (int)(a.user_hero_id - b.user_hero_id);
			}
			return b.rarity - a.rarity;
		}
		return b.level - a.level;
	}


	/// <summary>
	/// Mean object level, or 0 for a missing or empty array; levels 3, 4 and 8 give 15 / 3 = 5.
	/// </summary>
	private static float CalcShipObjectLevelAverage(SvShipObjectOne[] objs)
	{
		if (objs == null ||
			objs.Length == 0)
		{
			return 0f;
		}

		float sum = 0f;

		foreach (SvShipObjectOne obj in objs)
		{
			sum += obj.level;
		}

		return (sum / objs.Length);
	}

	/// <summary>
	/// Same filtering as AutoSelect without the expedition checks: ships at level 0 and resource
	/// ships are left out.
	/// </summary>
	private void CreateSortieList()
	{
		foreach( SvShipAllData ship_data in UserDataManager.Ships.Values )
		{
			if (ship_data.level == 0)
			{
				continue;
			}

			ClShipData data = DataTableManager.GetData<ClShipData>( ship_data.ship_id );
			if( data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD 
			|| 	data.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD )
			{
				// リソース艦は除外
				continue;
			}
			
			// 選択可アイテム一覧に突っ込む
			m_ship_pool.Add( ship_data );
			
			// すでに選択済みになっているのは以前の選択データ
			// 基本艦は「配置は固定、ただし選択されてなかったら配置位置は０指定」
			// 基本艦の位置が１とかだったら移動可
			if( ship_data.sortie_index != -1 
			|| (int)data.ship_type == (int)BTL_SHIP_TYPE.MOTHER )
			{
				if( ship_data.sortie_index == -1 ) ship_data.sortie_index = 100;
				m_selected.Add( ship_data );
			}
		}
	}

	private void OnClose( WindowResponse.Reply rep )
	{
		// Destroy takes effect at the end of the frame, so the delegate below still runs.
		Destroy( gameObject );
		
		if( rep == WindowResponse.Reply.OK)
		{
			if (m_delegate != null)
			{
				m_delegate();
			}
			m_window = null;
		}
	}

	public void SetDelegate(System.Action d)
	{
		m_delegate = d;
	}

	public void SetMax( int m )
	{
		m_max = m;
	}
}
