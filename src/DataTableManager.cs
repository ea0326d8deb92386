/*
 * Holds all loaded data tables and text entries in static dictionaries, keyed first by record type
 * and then by primary key. Loaders register through Add and hand over their tables through AddData
 * and AddText. The static getters then look records up by ID, ID pair or ID and level, and return
 * null while a table is absent. Removing a loader unregisters it first, then drops its tables or
 * texts only if no loader still registered claims them. LoadCommonLoad rebuilds the loader
 * components on the singleton's GameObject, and Load and Unload attach or destroy loaders for each
 * scene name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;		// Getters
using System.Text.RegularExpressions;		// Regex

public class DataTableManager : SingletonBase<DataTableManager>
{
	// データ格納
	private static Dictionary< Type, Dictionary<IPrimaryKey, object> >	s_datas = new Dictionary<Type, Dictionary<IPrimaryKey, object>>();
	/// <summary>
	/// Text entries from every text file share this one flat table, so an ID is looked up the same
	/// way whichever file it came from.
	/// </summary>
	private static Dictionary<IPrimaryKey, object>	s_texts = new Dictionary<IPrimaryKey, object>();
	
	// 読み込み用リスト
	private static List<DataTableLoader>	s_table_loader_list = new List<DataTableLoader>();
	private static List<DataTextLoader>	s_text_loader_list = new List<DataTextLoader>();
	
	// 検索用
	private static IdKey		s_id_comp		= new IdKey(-1);
	/// <summary>
	/// These key instances are reused for every lookup: each getter overwrites their fields and
	/// then calls ContainsKey and the indexer, so no new key is allocated per call.
	/// </summary>
	private static PairIdKey	s_pair_comp  = new PairIdKey(-1, -1);
	private static LevelKey	s_level_comp = new LevelKey(-1, 0);

	protected override void OnSingletonAwake()
	{
		base.OnSingletonAwake();
	}

	protected override void OnSingletonDestroy()
	{
		base.OnSingletonDestroy();
	}
	
	private static bool IsDataLoaded( Type type )
	{
		// 指定データがまだ読み込まれていないならば
		if (!s_datas.ContainsKey(type))
		{
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// 指定した ID のデータを取得する
	/// </summary>
	public static T GetData<T>( int id ) where T : BinaryData
	{
		// In test mode the registered callback answers every lookup and the stored tables are
		// never consulted.
		if ( TestDefine.TEST_MODE && TestDefine.TEST_CALLBACK != null ) return ( T )TestDefine.TEST_CALLBACK( id, typeof( T ) );
		return ( T )GetData( typeof( T ), id );
	}
	
	/// <summary>
	/// 指定した ID のデータを取得する
	/// </summary>
	public static BinaryData GetData( Type type, int id )
	{
		// データがまだ読み込まれていないならばスルー
		if (!IsDataLoaded(type))
		{
			return null;
		}
		
		Dictionary< IPrimaryKey, object > datas = s_datas[type];
		
		// Returns null both when the type's table is not loaded and when the ID is absent, so
		// callers cannot tell the two cases apart.
		s_id_comp.id = id;

		// 指定された ID が見つからないならば
		if (!datas.ContainsKey(s_id_comp))
		{
			return null;
		}
		
		return (BinaryData)datas[s_id_comp];
	}
	
	/// <summary>
	/// 指定した ID x 2 のデータを取得する
	/// </summary>
	public static T GetData<T>( int id_1, int id_2 ) where T : PairIdRecord
	{
		if ( TestDefine.TEST_MODE && TestDefine.TEST_CALLBACK != null ) return ( T )TestDefine.TEST_CALLBACK( id_1, typeof( T ), id_2 );
		// データがまだ読み込まれていないならばスルー
		if (!IsDataLoaded( typeof(T) ))
		{
			return null;
		}

		s_pair_comp.id_1 = id_1;
		s_pair_comp.id_2 = id_2;
		
		IDictionary<IPrimaryKey, object> datas = s_datas[typeof(T)];
		
		// 指定された ID が見つからないならば
		if (!datas.ContainsKey(s_pair_comp))
		{
			return null;
		}
		
		return (T)datas[s_pair_comp];
	}
	
	public static Dictionary<IPrimaryKey, object> GetDatas<T>()
	{
		// Test mode returns a fresh empty dictionary; otherwise the stored dictionary itself is
		// returned, so changes a caller makes to it change the shared table.
		if ( TestDefine.TEST_MODE && TestDefine.TEST_CALLBACK != null ) return new Dictionary<IPrimaryKey, object>();
		// データがまだ読み込まれていないならばスルー
		if (!IsDataLoaded( typeof(T) ))
		{
			return null;
		}
		
		return s_datas[typeof(T)];
	}
	
	/// <summary>
	/// 指定した ID x Level のデータを取得する
	/// </summary>
	public static T GetLevelData<T>( int id, int level ) where T : LevelRecord
	{
		if ( TestDefine.TEST_MODE && TestDefine.TEST_CALLBACK != null ) return ( T )TestDefine.TEST_CALLBACK( id, typeof( T ), level );
		// データがまだ読み込まれていないならばスルー
		if ( !IsDataLoaded( typeof( T ) ) )
		{
			return null;
		}
		
		s_level_comp.id = id;
		s_level_comp.level = level;
		
		IDictionary< IPrimaryKey, object > datas = s_datas[ typeof( T ) ];
		
		// 指定された ID が見つからないならば
		if ( !datas.ContainsKey( s_level_comp ) )
		{
			return null;
		}
		
		return ( T )datas[ s_level_comp ];
	}
	
	public static int GetDataCount( Type type )
	{
		// データがまだ読み込まれていないならばスルー
		if (!IsDataLoaded(type))
		{
			// An unloaded type reports zero records, the same as an empty one.
			return 0;
		}

		IDictionary<IPrimaryKey, object> datas = s_datas[type];
		return datas.Count;
	}

	public static string GetText(int uid)
	{
		s_id_comp.id = uid;

		// 指定されたテキストidが見つからないならば
		if (!s_texts.ContainsKey(s_id_comp))
		{
			return null;
		}
		
		return (string)s_texts[s_id_comp];
	}

	public static void AddData(Type data_type, Dictionary<IPrimaryKey, object> data)
	{
		// Null or empty tables are ignored, and the first table registered for a type wins; later
		// ones for the same type are dropped without error.
		if (null == data || 0 >= data.Count)
		{
			return;
		}

		// すでに読み込まれているならば
		if ( s_datas.ContainsKey( data_type ) )
		{
			return;
		}
		
		s_datas.Add(data_type, data);
	}
	
	public static void RemoveData( Type data_type, Dictionary<IPrimaryKey, object> data )
	{
		if ( 0 >= data.Count )
		{
			return;
		}

		// The type is kept while any registered table loader still lists it in DataDefine; Remove
		// takes the calling loader out of the list first, so its own entry does not block the
		// removal.
		foreach ( DataLoaderBase loader in s_table_loader_list )
		{
			DataTableLoader table_loader = loader as DataTableLoader;
			if ( null != table_loader )
			{
				// 削除対象のデータが他で使う可能性があるならば
				if ( table_loader.DataDefine.ContainsValue( data_type ) )
				{
					return;
				}
			}
		}
		
		s_datas.Remove(data_type);
	}

	public static void AddText(Dictionary<IPrimaryKey, object> data)
	{
		foreach (KeyValuePair<IPrimaryKey, object> item in data)
		{
			// When two files define the same text ID, the first one added is kept.
			if (!s_texts.ContainsKey(item.Key))
			{
				s_texts.Add(item.Key, item.Value);
			}
		}
	}
	
	public static void RemoveText( string file_name, Dictionary<IPrimaryKey, object> data )
	{
		// A file name still listed by any registered text loader keeps its texts; otherwise every
		// key from this file is removed, even one whose text came from an earlier file with the
		// same ID.
		foreach ( DataTextLoader loader in s_text_loader_list )
		{
			foreach ( string name in loader.FileNames )
			{
				// 削除対象のテキストが他で使う可能性があるならば
				if ( name.Equals( file_name ) )
				{
					return;
				}
			}
		}

		foreach (KeyValuePair<IPrimaryKey, object> item in data)
		{
			s_texts.Remove(item.Key);
		}
	}

	public static void Add( DataTableLoader loader )
	{
		// すでに登録されているならば
		if ( s_table_loader_list.Exists( ( i ) => i.GetType() == loader.GetType() ) )
		{
			return;
		}

		s_table_loader_list.Add( loader );
	}
	
	public static void Add( DataTextLoader loader )
	{
		// すでに登録されているならば
		if ( s_text_loader_list.Exists( ( i ) => i.GetType() == loader.GetType() ) )
		{
			return;
		}
		
		s_text_loader_list.Add( loader );
	}
	
	public static void Remove( DataTableLoader loader )
	{
		// Unregistering before removing data is what lets RemoveData and RemoveText see that this
		// loader no longer claims its tables.
		s_table_loader_list.Remove( loader );

		// 関連するデータを削除
		if ( loader.Datas != null )
		{
			foreach ( KeyValuePair< object, Dictionary<IPrimaryKey, object> > data in loader.Datas )
			{
				RemoveData( ( Type )data.Key, data.Value );
			}
		}
	}
	
	public static void Remove( DataTextLoader loader )
	{
		s_text_loader_list.Remove( loader );

		// 関連するデータを削除
		if ( loader.Datas != null )
		{
			foreach ( KeyValuePair< object, Dictionary<IPrimaryKey, object> > data in loader.Datas )
			{
				RemoveText( ( string )data.Key, data.Value );
			}
		}
	}
	
	/// <summary>
	/// True while any registered table or text loader reports IsLoading.
	/// </summary>
	public static bool IsLoading()
	{
		foreach ( DataLoaderBase loader in s_table_loader_list )
		{
			if ( loader.IsLoading )
			{
				return true;
			}
		}
		
		foreach ( DataTextLoader loader in s_text_loader_list )
		{
			if ( loader.IsLoading )
			{
				return true;
			}
		}
		
		return false;
	}
	
	public static void LoadCommonLoad()
	{
		// 切り替えを考慮してアタッチしておく
		DataTableLoader[] table_loaders = SingletonBase<DataTableManager>.Instance.gameObject.GetComponentsInChildren<DataTableLoader>();
		// Every existing loader on the GameObject or its children is unregistered with its data
		// and destroyed before the common loaders are attached again.
		foreach ( DataTableLoader loader in table_loaders )
		{
			Remove( loader );
			loader.Destroy();
		}
		
		DataTextLoader[] text_loaders = SingletonBase<DataTableManager>.Instance.gameObject.GetComponentsInChildren<DataTextLoader>();
		foreach ( DataTextLoader loader in text_loaders )
		{
			Remove( loader );
			loader.Destroy();
		}
		
		SingletonBase<DataTableManager>.Instance.gameObject.AddComponent<CommonTblLoad>();
		SingletonBase<DataTableManager>.Instance.gameObject.AddComponent<CommonTextLoad>();
		SingletonBase<DataTableManager>.Instance.gameObject.AddComponent<BtlTblLoad>();

		// Drama data is asked to initialise only when its singleton instance exists.
		if ( null != SingletonBase<DramaDataManager>.Instance ) SingletonBase<DramaDataManager>.Instance.RequestInit();
	}

	public static bool Load(string scene)
	{
		// Scene names with no case return false; the three map variants share one loader path.
		switch (scene)
		{
		case "logo":
			return LoadLogo();
			
		case "title":
			return LoadTitle();
			
		case "battle":
			return LoadBattle();
			
		case "sim":
			return LoadSim();
			
		case "map":
		case "event_map":
		case "expedition_map":
			return LoadMap();
			
		case "edit":
			return LoadEdit();
		}
		
		return false;
	}
	
	public static void Unload(string scene)
	{
		switch (scene)
		{
		case "logo":
			UnloadLogo();
			break;
			
		case "title":
			UnloadTitle();
			break;
			
		case "battle":
			UnloadBattle();
			break;
			
		case "sim":
			UnloadSim();
			break;
			
		case "event_map":
		case "expedition_map":
		case "map":
			UnloadMap();
			break;
			
		case "edit":
			break;
		}
	}
	
	private static bool LoadLogo()
	{
		return true;
	}
	
	private static void UnloadLogo()
	{
	}
	
	private static bool LoadTitle()
	{
		// 切り替えを考慮してアタッチしておく
		SingletonBase<DataTableManager>.Instance.gameObject.AddComponent<EditTblLoad>();

		return true;
	}
	
	private static void UnloadTitle()
	{
		// Destroys the EditTblLoad that LoadTitle attached.
		SingletonBase<DataTableManager>.Instance.GetComponent<EditTblLoad>().Destroy();
	}
	
	private static bool LoadBattle()
	{
		return true;
	}
	
	private static void UnloadBattle()
	{
	}
	
	private static bool LoadMap()
	{
		return true;
	}
	
	private static void UnloadMap()
	{
	}
	
	private static bool LoadSim()
	{
		return true;
	}
	
	private static void UnloadSim()
	{
	}
	
	private static bool LoadEdit()
	{
		// 切り替えを考慮してアタッチしておく
		SingletonBase<DataTableManager>.Instance.gameObject.AddComponent<EditTblLoad>();

		return true;
	}
	
	private static void UnloadEdit()
	{
		UnityEngine.GameObject.Destroy(SingletonBase<DataTableManager>.Instance.GetComponent<EditTblLoad>());
	}
}
