/*
 * Keeps a static cache of ship grid data keyed by grid id, loaded from files named grid_NNNN.txt
 * under the grid data folder. GetGridData loads one grid lazily, LoadGriDataAll scans the folder
 * and replaces the whole cache, and the edit methods change only the cache until SaveGridData
 * writes one entry back. Each file begins with a path string header, followed by the grid's own
 * fields. WriteCSV turns the cache into a table that gives, for each ship, a grid id for every
 * level.
 */
using System.IO;
using System.Linq;
using System.Collections.Generic;

public class GridDataManager : SingletonBase<GridDataManager>
{
	/// <summary>
	/// One cache entry reduced to its grid level and id, used while WriteCSV builds each ship's
	/// list.
	/// </summary>
	class CSVTempData
	{
		public int lv;
		public int grid_id;
		public CSVTempData( int lv, int grid_id )
		{
			this.lv = lv;
			this.grid_id = grid_id;
		}
	}
	
	private const string GRID_DATA_PATH = "Assets/Download/Data/Grid/";
	private static readonly string SAVE_CSV_DATA_PATH = "../../../../tools/Convert/Tool/csv/grid_id_map.csv";

	/// <summary>
	/// Shared cache for every caller; Clear and LoadGriDataAll discard or replace it.
	/// </summary>
	static private Dictionary<int, ShipGridData> s_datas = new Dictionary<int, ShipGridData>();
	
	/// <summary>
	/// In test mode with a callback set, returns the callback's result and skips the cache and the
	/// file load entirely.
	/// </summary>
	static public ShipGridData GetGridData( int grid_id )
	{
		// テスト時はテストデータを使用
		if( TestDefine.TEST_MODE && TestDefine.TEST_CALLBACK != null )
		{
			return (ShipGridData)TestDefine.TEST_CALLBACK( new object[]{ grid_id, typeof( ShipGridData ) } );
		}

		if( !s_datas.ContainsKey( grid_id ) )
		{
			string path = GetFilePath(grid_id);
			UnityEngine.TextAsset t = ResourceLoader.Load( path ) as UnityEngine.TextAsset;
			// A missing asset pauses the editor and returns null without caching anything, so the
			// next call tries the load again.
			if(t == null)
			{
				UnityEngine.Debug.Break();
				return null;
			}
			
			// Parsed once and cached; later calls return the same instance.
			s_datas.Add( grid_id, Parse( new MemoryStream(t.bytes) ) );
		}
		
		return s_datas[ grid_id ];
	}
	
    static public string GetAssetPath(int grid_id)
    {
        return GetFilePath(grid_id);
    }
	
	// キャッシュデータを削除
	static public void Clear()
	{
		s_datas.Clear();
	}
	
	static public void LoadGriDataAll()
	{
		Dictionary<int, Stream> datas = new Dictionary<int, Stream>();
		
		// Lists files on disk under the project folder, but each one is then loaded through
		// ResourceLoader by its asset path.
		string [] str = Directory.GetFiles( UnityEngine.Application.dataPath + "/../" + GRID_DATA_PATH, "grid_*.txt" );
		
		foreach( string path in str )
		{
			// 生成済みのグリッドをブロックを一つずつスキャンしていきます
			string grid_name = Path.GetFileName( path );

			// Every digit in the file name is joined together, so "grid_0012.txt" gives "0012",
			// which becomes id 12.
			var regex = System.Text.RegularExpressions.Regex.Matches( grid_name, @"\d" );
			string grid_number = string.Empty;
			foreach( System.Text.RegularExpressions.Match match in regex )
			{
				grid_number += match.Value;
			}
			if(string.IsNullOrEmpty(grid_number) == false)
			{
				int grid_id = StringExtensions.ToInt( grid_number, 0 );
				string gd_path = GRID_DATA_PATH + grid_name;
				UnityEngine.TextAsset t = ResourceLoader.Load( gd_path ) as UnityEngine.TextAsset;
				if(t == null)
				{
					continue;
				}
				// Two files that give the same id, such as grid_12.txt and grid_0012.txt, make Add
				// throw.
				datas.Add( grid_id, new MemoryStream(t.bytes) );
				t = null;
			}
		}
		
		// The old cache is replaced only after all streams have been gathered.
		s_datas = new Dictionary<int, ShipGridData>( datas.Count );
		
		foreach( int grid_id in datas.Keys )
		{
			// 生成済みのグリッドをブロックを一つずつスキャンしていきます
			s_datas.Add( grid_id, Parse( datas[ grid_id ] ) );
		}

		foreach( Stream stream in datas.Values )
		{
			if( stream != null )
				stream.Close();
		}
	}
	
	/// <summary>
	/// 現在保存されているグリッドのIDリストを返す
	/// </summary>
	static public int[] GetGridIDs()
	{
		return s_datas.Keys.ToArray();
	}
	
	/// <summary>
	/// 次グリッドIDを返す
	/// </summary>
	/// <returns>The grid identifier.</returns>
	static public int NextGridID()
	{
		// Returns the largest id plus 1, so ids {3, 7} give 8; on an empty cache First throws
		// InvalidOperationException.
		return s_datas.OrderByDescending( n => n.Key ).First().Key + 1;
	}
	
	static public int GetGridDataCount()
	{
		return s_datas.Count;
	}
	
	static public void UpdateGridData( int grid_id, ShipGridData data )
	{
		// Inserts the entry if the id is new, otherwise overwrites it; nothing is written to disk.
		s_datas[ grid_id ] = data;
	}
	
	static public void AddGridData( ShipGridData data )
	{
		s_datas.Add( NextGridID(), data );
	}
	
	static public void RemoveGridData( int grid_id )
	{
		if( s_datas.ContainsKey( grid_id ) )
		{
			s_datas.Remove( grid_id );
		}
	}
	
	static public void SaveGridData( int grid_id )
	{
		// The indexer throws KeyNotFoundException for an id that is not cached.
		ShipGridData data = s_datas[ grid_id ];
		if( data != null )
		{
			string path = GetFilePath( grid_id );
			TextWriter tw = new TextWriter( GetFilePath( grid_id ) );
			// The path header goes first because Parse reads one string and drops it before
			// reading the grid fields.
			tw.WriteString( path );
			
			data.TextWrite( tw );
				
			tw.Close();
		}
	}
	
	static private ShipGridData Parse( Stream stream )
	{
		ShipGridData data = new ShipGridData();
		TextReader tr = new TextReader( stream );
		
		// 読み込みガバチョ
		string temp_path = tr.ReadString();
		
		data.TextRead( tr );
		
		tr.Close();
		
		return data;
	}
	
	/// <summary>
	/// グリッド情報を削除
	/// </summary>
	/// <param name="grid_id">Grid identifier.</param>
	static public void DeleteFile( int grid_id )
	{
		string path = GetFilePath( grid_id );
		
		if( File.Exists( path ) )
			File.Delete( path );
	}
	
	static private string GetFilePath( int grid_id )
	{
		// Pads the id to four digits, so 12 gives "Assets/Download/Data/Grid/grid_0012.txt"; ids
		// above 9999 simply use more digits.
		return GRID_DATA_PATH + string.Format( "grid_{0:0000}.txt", grid_id );
	}
	
	/// <summary>
	/// グリッドマップをCSV化
	/// </summary>
	static public void WriteCSV()
	{
		// Groups cached grids by ship id, with one (level, grid id) entry per grid.
		Dictionary< int , List<CSVTempData> > temps = new Dictionary<int, List<CSVTempData>>();
		// 船ごとにレベルにたいするグリッドを作成
		foreach( int grid_id in s_datas.Keys )
		{
			ShipGridData temp = s_datas[ grid_id ];
			int ship_id = temp.m_ship_id;
			int lv      = temp.m_level;
			
			// 船情報を取得
			if( !temps.ContainsKey( ship_id ) )
			{
				temps[ ship_id ] = new List<CSVTempData>();
			}
			
			temps[ ship_id ].Add( new CSVTempData( lv, grid_id ) );
		}
		
		Dictionary<int, List<int>> csv_list = new Dictionary<int, List<int>>( temps.Count );
		
		// 出力用データを補正
		// 船の順に整列
		foreach( int ship_id in temps.Keys )
		{
			List<int> csv = new List<int>( (int)SimDef.SHIP_LEVEL_MAX );
			List<CSVTempData> temp_list = temps[ ship_id ];
			// グリッドのレベル順に昇順
			temp_list = temp_list.OrderBy( n => n.lv ).ToList();
			
			int list_index = 0;
			CSVTempData top_data = temp_list[ list_index ];
			int next_lv = GetNextLv( list_index, temp_list );
			// Writes one grid id per level: each level takes the latest grid whose level has been
			// reached. With grids at level 1 (id 5) and level 4 (id 8), levels 1 to 3 get 5 and
			// level 4 onward gets 8. The lowest grid also fills any levels below its own.
			for( int lv=1; lv<=SimDef.SHIP_LEVEL_MAX; ++lv )
			{
				if( lv > 1 && lv == next_lv )
				{
					++list_index;
					top_data = temp_list[ list_index ];
					
					next_lv = GetNextLv( list_index, temp_list );
				}
				
				csv.Add( top_data.grid_id ); 
			}
			
			csv_list.Add( ship_id, csv );
		}
		
		// CSV化
		using ( StreamWriter sw = new StreamWriter( UnityEngine.Application.dataPath + SAVE_CSV_DATA_PATH ) )
		{
			// 一行目書き込み
			sw.WriteLine( ",1,2,3,4,5,6,7,8,9,10,LV" );
			// データを書き込み
			foreach( int ship_id in csv_list.Keys )
			{
				sw.Write( string.Format( "{0}," , ship_id ) );
				List<int> csv = csv_list[ ship_id ];
				foreach( int grid_id in csv )
				{
					sw.Write( string.Format( "{0}," , grid_id ) );
				}
				sw.WriteLine();
			}
		
			// 下部に文を載せて終了.CSVオーパス変換の効かないファイルにするため.
			sw.WriteLine( "ID" );
		}
	}
	
	/// <summary>
	/// Returns the level of the entry after index, or of the last entry when index is already last.
	/// Because the level loop never reaches that value again, the last grid stays in use to the
	/// end.
	/// </summary>
	static private int GetNextLv( int index, List<CSVTempData> lv_list )
	{
		if( index < lv_list.Count - 1 )
			index++;
		
		return lv_list[ index ].lv;
	}
}
