/*
 * Singleton that loads and runs drama scripts. Load stores the story, chapter and episode, fetches
 * the script file and builds a CommandParser from it. It then either changes to the drama scene
 * with the parser's asset paths or loads those assets itself and may create the DramaPlayer. The
 * static story fields, the replacement hero and the join-in id are read while commands parse, so
 * they must be set before the script is parsed. It also builds a map from character ids to hero
 * ids, which CharacterReplacer uses to find non-mob heroes. UnloadCurrent releases the loaded
 * assets and resets the load state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DramaDataManager : SingletonBase<DramaDataManager>
{
	const string CHARACTER_DRAMA_DIR = "CharaStroy";
	
	/// <summary>
	/// Set when loading starts and cleared when the script or assets finish, or on unload.
	/// IsFinished also needs it false, not only the player finished.
	/// </summary>
	static bool s_is_loading;
   	public static bool IsLoading{
      get{ return s_is_loading; }
   	}

	public static bool IsFinished{
		get{
			return DramaPlayer.IsFinished() && s_is_loading == false;
		}
	}

	public static string s_Story = string.Empty;
	public static string s_Chapter = string.Empty;
	public static string s_Episode = string.Empty;

	string m_format_path = string.Empty;

	/// <summary>
	/// A non-zero value makes CommandParser append a JoinInCommand to every script parsed while it
	/// is set.
	/// </summary>
	public static int s_joinin_hero_id;
	public static bool IsJoinInValid{
		get{
			return s_joinin_hero_id != 0;
		}
	}
	public static bool s_joinin_sent_inbox = false;
	public CharacterReplacer EnteringHero{
		get{
			return m_replace_chara;
		}
	}
	public CrewWork EnteringCrew{
		get{
			return m_crew_work;
		}
	}
	CharacterReplacer m_replace_chara;
	CrewWork m_crew_work;

	// key: character_id, value: hero_id's
	Dictionary<int, List<int>> m_chara_hero_id = new Dictionary<int, List<int>>();
	public int m_personal_hero_id;
	Procedure m_proc = new Procedure();

	public void RequestInit()
	{
		// Update keeps calling m_proc.Execute while Func is set. BuildDictionary sets Func back to
		// null only after a complete build.
		m_proc.Func = BuildDictionary;
	}
	
	public List<int> GetHeroIdList( int chara_id )
	{
		if( m_chara_hero_id.ContainsKey( chara_id ) )
		{
			return m_chara_hero_id[ chara_id ];
		}
		return null;
	}

	/// <summary>
	/// Returns the first hero id, in list order, whose is_mob is not 1. Returns 0 when the
	/// character has no entry or only mob heroes.
	/// </summary>
	public int GetHeroIdNotMob( int chara_id )
	{
		List<int> list = GetHeroIdList( chara_id );
		if( list != null )
		{
			foreach( int hero_id in list )
			{
				SvHeroData data = BaseDataManager.GetBaseData().heroList [ hero_id ];
				if( data.is_mob == 1 )
				{
					continue;
				}
				else
				{
					return data.id;
				}
			}
		}
		return 0;
	}

	void BuildDictionary()
	{
		if( DataTableManager.IsLoading() ) {
			return;
		}

		// Cleared first, so a rebuild replaces the old map. Skipped are heroes with no character
		// id, heroes missing from the server hero list, and heroes whose personal data has
		// awaken_level -1; the rest are grouped under their character id in table order.
		m_chara_hero_id.Clear();
		Dictionary<IPrimaryKey, object> datas = DataTableManager.GetDatas<ClHeroData>();
		foreach( KeyValuePair<IPrimaryKey, object> data in datas )
		{
			IdKey key = ( IdKey )data.Key;
			ClHeroData cl_data = ( ClHeroData )data.Value;
			if( cl_data.character_id == 0 )
				continue;

			if( !BaseDataManager.GetBaseData().heroList.ContainsKey( key.id ) )
			{
				continue;
			}
			SvHeroData sv_data = BaseDataManager.GetBaseData().heroList[ key.id ];
			SvHeroPersonalData hero = BaseDataManager.GetBaseData().heroPersonalList[ sv_data.personal_id ];
			if( hero.awaken_level == -1 )
			{
				continue;
			}

			ClHeroData aaa = ( ClHeroData )data.Value;
			if( !m_chara_hero_id.ContainsKey( aaa.character_id ) )
			{
				List<int> l = new List<int>();
				l.Add( key.id );
				m_chara_hero_id.Add( aaa.character_id, l );
			}
			else
			{
				m_chara_hero_id[ aaa.character_id ].Add( key.id );
			}
		}
		m_proc.Func = null;
	}

	void Update()
	{
		if( m_proc.Func != null )
		{
			m_proc.Execute();
		}
	}

	private bool auto_instantiate = true;

	public bool m_is_before_rts;
	public void RequestChangeScene_BeforeRTS( string file_path )
	{
		// Loads from a "story/chapter/episode" path with a null next-scene parameter and sets
		// m_is_before_rts.
		this.m_is_before_rts = true;
		RequestChangeScene( null, file_path );
	}
	
	public void RequestChangeScene_Back( string file_path )
	{
		ChangeSceneParam back = new ChangeSceneParam( "back", SceneManager.Type.Object, false, false, false, true, true, true );
		RequestChangeScene( back, file_path );
	}

	public ChangeSceneParam m_change_scene_param;
	public void RequestChangeScene( ChangeSceneParam next_scene, string file_path )
	{
		// file_path needs at least three "/"-separated parts; extra parts are ignored.
		// transit_drama_scene is true, so after parsing the scene changes instead of assets
		// loading here.
		string[] file_names = file_path.Split( '/' );
		m_change_scene_param = next_scene;
		Load( file_names[ 0 ], file_names[ 1 ], file_names[ 2 ], false, 0, true );
	}

	public void RequestChangeScene( ChangeSceneParam next_scene, string story, string chapter, string episode )
	{
		m_change_scene_param = next_scene;
		Load( story, chapter, episode, false, 0, true );
	}
	
	public void Load( string file_path, bool auto_instantiate = true )
	{
		// Same split as RequestChangeScene, but stays in the current scene and loads the assets
		// here.
		string[] file_names = file_path.Split( '/' );
		Load( file_names[ 0 ], file_names[ 1 ], file_names[ 2 ], auto_instantiate );
	}
	
	public void Load( string story, string chapter, string episode, bool auto_instantiate = true, long user_crew_id = 0, bool transit_drama_scene = false )
	{
		// For example, story A, chapter 1 and episode 2 give FORMAT_PATH + "A/1/2.txt".
		string format_path = Drama.LoadRequierment.FORMAT_PATH+string.Format( "{0}/{1}/{2}.txt", story, chapter, episode );
		
		m_format_path = format_path;
		s_Story = story;
		s_Chapter = chapter;
		s_Episode = episode;
		// A user_crew_id other than 0 creates the crew used for character id 20000. 0 keeps any
		// earlier crew.
		if( user_crew_id != 0 )
		{
			m_crew_work = new CrewWork( user_crew_id );
		}
		this.auto_instantiate = auto_instantiate;

		// When the GameObject is inactive nothing starts, but the path, story fields, crew and
		// auto_instantiate flag are still stored.
		if( gameObject.activeSelf )
		{
			s_is_loading = true;
			SystemFunction.ShowIndicator( true, Spinner.Msg.Loading );

			StartCoroutine( DownloadOrLoadFormat( transit_drama_scene ) );
		}
	}

	IEnumerator DownloadOrLoadFormat( bool transit_darama_scene )
	{
		AssetBundleManager.LoadFile( m_format_path, false );
		// Waits frame by frame until AssetBundleManager reports the file done before Parse reads
		// it through ResourceLoader.
		while( AssetBundleManager.IsDone == false )
		{
			yield return 0;
		}

		Parse();

		// In scene-change mode the indicator is hidden here, and the drama scene receives the
		// asset path enumerator to load.
		if( transit_darama_scene ) {
			s_is_loading = false;
			SystemFunction.ShowIndicator( false, Spinner.Msg.Loading );
			ChangeScene();
		}else{
			StartCoroutine( DownloadOrLoadAssets() );
		}
	}

	public void SetReplaceChara( int story_main_hero_id = 0 )
	{
		// Must run before parsing so that PutCharaCommand can swap ids. 0 clears any replacement.
		if( story_main_hero_id != 0 )
		{
			m_replace_chara = new CharacterReplacer( story_main_hero_id );
		}
		else
		{
			m_replace_chara = null;
		}
	}

	void Parse()
	{
		TextAsset text = ( TextAsset )ResourceLoader.Load( m_format_path );
		
		// Creating the parser runs all command parsing, which reads the story fields, replacement
		// hero and join-in id as they are at this moment.
		m_parser = new Drama.CommandParser( text.text );
	}

	void ChangeScene()
	{
		SceneManager.ChangeScene( "drama", SceneManager.Type.Object, false, false, false, true, true, true, new KeyValuePair<string,object>(string.Empty, m_parser.GetLoadAssetPaths()) );
	}

	IEnumerator DownloadOrLoadAssets()
	{
		Dictionary<string,object> dict = new Dictionary<string, object>();
		// The paths go under the empty key, matching the key UnloadCurrent uses to release them.
		dict[ string.Empty ] = m_parser.GetLoadAssetPaths();
		AssetBundleManager.Load( "drama", dict );

		while( AssetBundleManager.IsDone == false )
		{
			yield return 0;
		}

		s_is_loading = false;
		SystemFunction.ShowIndicator( false, Spinner.Msg.Loading );
		// With auto_instantiate false, the caller must call InstantiateDrama itself once IsLoading
		// turns false.
		if( auto_instantiate ) {
			InstantiateDrama();
		}
	}

	public DramaPlayer InstantiateDrama()
	{
		// Returns null before any script is parsed, or after UnloadCurrent.
		if( m_parser == null )
		{
			return null;
		}
		return DramaPlayer.Instantiate( m_parser );
	}

	Drama.CommandParser m_parser;

	public void UnloadCurrent()
	{
		// Unloads the same path set that was loaded, then the script file, and resets the fields
		// Load set. The replacement hero and join-in id are left as they are.
		if( m_parser != null ) {
			Dictionary<string,object> dict = new Dictionary<string, object>();
			dict[ string.Empty ] = m_parser.GetLoadAssetPaths();
			AssetBundleManager.Unload( "drama", dict );
			AssetBundleData.Unload( m_format_path, true );
		}

		m_parser = null;
		m_format_path = string.Empty;
		s_Story = string.Empty;
		s_Chapter = string.Empty;
		s_Episode = string.Empty;

		auto_instantiate = true;
		m_crew_work = null;
		s_is_loading = false;
	}
}
