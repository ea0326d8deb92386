/*
 * Downloads a text list of asset bundle entries, indexes each entry by name, directory, category
 * and tag, and loads, instantiates, caches and unloads those bundles. StartSequence stores the
 * callbacks and sets Init as the first step. Update then runs m_Proc each frame, and each step
 * ends with CheckNextSequece, which either names the next step or stops the run once m_Exception
 * is set. The steps go Init, DownloadInit, DownloadWait, WriteFile, ReadText, CheckDataVersion,
 * Complete. The static methods share m_List, the entries queued for UnloadExec, and m_CachedList,
 * the bundles kept loaded for reuse after their references ran out.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public class AssetBundleData : MonoBehaviour
{
	/// <summary>
	/// Seconds DownloadWait allows with no rise in progress before it gives up.
	/// </summary>
	private const float CONNECT_TIME_OUT_TIME = 15F;	// timeout

	public class VersionMismatchException : Exception
	{
		public VersionMismatchException( string msg ) : base( msg ) { }
	}

	private Procedure m_Proc = new Procedure();

	private System.Action m_CompleteDelegate;

	private System.Action<Exception> m_ErrorDelegate;

	private float m_Timer = 0.0f;

	/// <summary>
	/// Set by any step that fails; CheckNextSequece reads it to stop the sequence, and Init clears
	/// it.
	/// </summary>
	private Exception m_Exception                 = null;

	private WWW       m_WWW                       = null;


	/// <summary>
	/// Highest download progress seen so far, from 0 to 1; DownloadInit resets it to 0 when the
	/// request starts.
	/// </summary>
	public float Progress;

	private string m_Version = null;

	public bool isUseProxy = false;// プロキシー使用するかどうか

	
	private static AssetBundleData m_Instance = null;
	
	public static AssetBundleData Instance{
		get{
			return m_Instance;
		}
	}
	
	public bool IsComplete { get; set; }
	
	/// <summary>
	/// Only assigns the first step; nothing runs until Update next executes m_Proc, so the
	/// callbacks fire on later frames.
	/// </summary>
	public void StartSequence( System.Action complete_dlgt, System.Action<Exception> error_dlgt )
	{
		m_CompleteDelegate = complete_dlgt;
		m_ErrorDelegate = error_dlgt;
		m_Proc.Func = Init;
	}

	public class PackText
	{
		public string revision;
		public string filename;
		public string org_filename;

		public PackText( string revision, string filename )
		{
			this.revision     = revision;
			this.org_filename = filename;
			// filename gets a .txt suffix, while org_filename keeps the name as given.
			this.filename     = filename + ".txt";
		}
	}

	/// <summary>
	/// Entries queued by the AddUnload methods; UnloadExec drains and clears it. The same entry can
	/// be queued more than once.
	/// </summary>
	private static List<DownloadData> m_List       = new List<DownloadData>();

	/// <summary>
	/// Entries whose references ran out but were kept loaded because expect_cache and IsCache were
	/// set; PargeCache frees them later.
	/// </summary>
	private static List<DownloadData> m_CachedList = new List<DownloadData>();

	/// <summary>
	/// When false, Unload and UnloadExec free bundles at once instead of caching them.
	/// </summary>
	public static bool IsCache = true;
	
	void Awake ()
	{
		// Only the first instance becomes Instance; later instances still run their own Update but
		// cannot be reached through Instance.
		if( m_Instance != null ){
			return;
		}
		
		m_Instance = this;
	}

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
		m_Proc.Execute();
	}

	void OnDestroy()
	{
		// Destroying this object unloads every bundle in ABD.Data, cached ones included.
		UnloadAll();
	}

	void Init()
	{
		// Drops any request left from an earlier run before the state is reset.
		ClearRequest();

		IsComplete = false;

		m_Timer     = 0.0f;
		m_Exception = null;

		// Build version that ReadText compares with the major and minor numbers of the downloaded
		// list.
		m_Version   = BundleInfo.GetBuildVersion();



		if( !Directory.Exists( ABD.GetAssetDownloadPath() ) )
		{
			try
			{
				Directory.CreateDirectory( ABD.GetAssetDownloadPath() );
			}
			catch( IOException e )
			{
				// The failure is only recorded here; CheckNextSequece below turns it into the
				// error callback.
				m_Exception = new AssetBundleDownloadException( e.Message, AssetBundleDownloadException.ERRORCODE.FILEIO );
			}
		}

		CheckNextSequece( DownloadInit );
	}

	void DownloadInit()
	{
		if( !ABD.PATCH_SERVER_URL.StartsWith( "http://" ) ) //テスト用に内部URLを飛ばす用
		{
			return;
		}
		try
		{
			string url = ABD.PATCH_SERVER_URL + ABD.DOWNLOAD_TEXT_FILE;

			var headers = new Dictionary< string, string >();
			headers["User-Agent"] = "DORBETOR Web Client for SEN 2015";

			m_WWW = new WWW( url, null, headers );
			Progress = 0.0f;
		}
		catch( System.Exception e )
		{
			m_Exception = e;
		}

		CheckNextSequece( DownloadWait );
	}
	void DownloadWait()
	{
		// The timeout counts from the last rise in progress, not from the start. For example,
		// progress rising to 0.4 at 12 s resets the timer and allows another 15 s.
		if( m_Timer < CONNECT_TIME_OUT_TIME )
		{
			m_Timer += Time.deltaTime;	// timeout監視

			float progress = m_WWW.progress;
			if( Progress < progress )
			{
				Progress = progress;
				m_Timer         = 0.0f; // progressが変化したらtimeout時間はリセットする
			}

			// ダウンロードの完了チェック
			if( !m_WWW.isDone )
			{
				// Until the request is done the step returns without calling CheckNextSequece, so
				// it stays the current step.
				return;
			}
		
			// A finished request that carries an error is recorded, and CheckNextSequece then
			// reports it instead of moving on to WriteFile.
			if( m_WWW.error != null )
			{
				m_Exception = new GeneralException( m_WWW.error);
			}

		}
		else
		{
			m_Exception = new System.TimeoutException("Connection time out" );
		}

		CheckNextSequece( WriteFile );
	}

	void WriteFile()
	{
		try
		{
			// ファイル書き込み
			string path = ABD.GetAssetDownloadPath() + ABD.DOWNLOAD_TEXT_FILE;
			// FileMode.Create replaces any earlier copy of the list on disk.
			using( FileStream fs = new FileStream( path, FileMode.Create, FileAccess.ReadWrite ) )
			{
				fs.Write( m_WWW.bytes, 0, m_WWW.bytes.Length );
			}
		}
		catch( IOException e )
		{
			m_Exception = new AssetBundleDownloadException( e.Message, AssetBundleDownloadException.ERRORCODE.FILEIO );
		}
		catch( Exception e )
		{
			m_Exception = e;
		}

		CheckNextSequece( ReadText );
	}

	void ReadText()
	{
		// Counts only non-empty lines, because empty lines continue before the increment; line_num
		// 0 is therefore the first non-empty line, the version.
		int line_num = 0;
		string line = null;
		// Entries go into the main pack until a [name] header switches p. d is the pack's own
		// entry, which each following entry records as its pack; it is null for main.
		PackData p = ABD.Pack;
		DownloadData d = null;
		using (StreamReader sr = new System.IO.StreamReader(ABD.GetAssetDownloadPath() +
		                                                   ABD.DOWNLOAD_TEXT_FILE)) {
			while ((line = sr.ReadLine()) != null) {
				try {
					if (string.IsNullOrEmpty (line)) {
						continue;
					}
				
					if (line_num == 0)	// バージョン
					{
						string[] ver_now = m_Version.Split ('.');
						string[] ver_new = line.Split ('.');
						// Only major and minor must match, so the revision may differ. The ||
						// short-circuits, so a build version without a dot, such as no info, never
						// reads ver_now[1] when its first part differs from the list's.
						if (ver_now [0] != ver_new [0] || ver_now [1] != ver_new [1]) {
							// A build version of exactly no info skips the check and accepts any
							// list.
							if (string.Compare (m_Version, "no info") != 0) {
								throw new VersionMismatchException ("Version number mismatch");
							}

						}
					
						// A non-numeric part is recorded but reading goes on. A missing third part
						// throws IndexOutOfRangeException, which the outer catch records before it
						// ends the loop.
						try {
							ABD.MajorVer = int.Parse (ver_new [0]);
							ABD.MinorVer = int.Parse (ver_new [1]);
							ABD.RevisionVer = int.Parse (ver_new [2]);
						} catch (FormatException e) {
							m_Exception = e;
						}
					} else {
						// Any line containing [ is a header. Its first and last characters are
						// stripped, so [voice] gives voice and the pack path Packs/voice.
						int p_index = line.IndexOf ('[');
						if (p_index >= 0)	// パック設定
						{
							string packname = line.Substring (1, line.Length - 2);
							if (string.Compare (packname, "main") == 0) {
								p = ABD.Pack;
								d = null;
							} else {
								string packpath = "Packs/" + packname;
								d = ABD.GetDataFullPath (packpath);
								// A header that repeats later replaces that pack's PackData with a
								// new, empty one.
								ABD.PackDictionary [packpath] = new PackData ();
								p = ABD.PackDictionary [packpath];
							}
						} else {
							DownloadData instance = ResistText (line, p);
							instance.pack = d;
						}
					}
				} catch (Exception e) {
					// Any other failure, a version mismatch included, stops reading at that line.
					m_Exception = e;
					break;
				}
			
				line_num++;
			}
		}

		CheckNextSequece( CheckDataVersion );
	}

	public void Clear()
	{
		// Unloads everything and resets the state, but leaves m_Proc.Func as it was.
		UnloadAll();
		
		ABD.Clear();
		
		IsComplete = false;
		m_CompleteDelegate = null;
		m_ErrorDelegate = null;
		m_Timer = 0.0f;
		m_Exception = null;
		m_WWW = null;
		m_Version = null;
	}

	void CheckDataVersion()
	{
		// The version file is optional; each of its lines is name:md5:revision.
		if (File.Exists(ABD.GetAssetDownloadPath() +
		                "VersionAssetBundleFiles.txt")) {
			using (StreamReader sr = new System.IO.StreamReader
			       (ABD.GetAssetDownloadPath() + "VersionAssetBundleFiles.txt")) {
				string line = null;
				while ((line = sr.ReadLine ()) != null) {
					try {
						string[] data = line.Split (':');
						// The first line for a name wins, and a revision that does not parse is
						// stored as 0. A line with fewer than three parts throws, which stops
						// reading.
						if (!ABD.FileMD5.ContainsKey (data [0])) {
							ABD.FileMD5 [data [0]] = data [1];
							int revision = 0;
							int.TryParse (data [2], out revision);
							ABD.FileRevision [data [0]] = revision;
						}
					} catch (Exception e) {
						m_Exception = e;
						break;
					}
				}
			}
		}

		CheckNextSequece( Complete );
	}

	void Complete()
	{
		// 終了
		if( m_CompleteDelegate != null )
		{
			// No next step is set here. The callback is cleared after its first call so that it
			// fires once, and IsComplete stays true.
			m_CompleteDelegate();
			m_CompleteDelegate = null;
		}
		IsComplete = true;
	}

	void CheckNextSequece( System.Action proc )
	{
		// After any failure the request is disposed, the error callback runs once and the sequence
		// stops; Func stays null until StartSequence is called again.
		if( m_Exception != null )
		{
			ClearRequest();
			if( m_ErrorDelegate != null )
			{
				m_ErrorDelegate( m_Exception );
				m_ErrorDelegate = null;
			}
			m_Proc.Func = null;
		}
		else
		{
			m_Proc.Func = proc;
		}
	}

	void ClearRequest()
	{
		if( m_WWW != null ){
			m_WWW.Dispose();
			m_WWW = null;
		}
	}
	
	
	private static DownloadData GetDownloadData( string line )
	{
		// Splits on |: type, file, ext, path, category, md5, loader, comma-separated tags, and an
		// optional ninth field holding the file size. Fewer than eight fields throws
		// IndexOutOfRangeException, and a non-numeric loader or size throws FormatException;
		// ReadText's catch records either one.
		string[] values = line.Split( '|' );
		
		DownloadData d = new DownloadData();
		d.type         = values[ 0 ];
		d.file         = values[ 1 ];
		d.ext          = values[ 2 ];
		d.path         = values[ 3 ];
		d.category     = values[ 4 ];
		d.revision     = 0;
		d.md5          = values[ 5 ];
		d.loader       = int.Parse( values[ 6 ] );
		d.tags         = values[ 7 ].Split( ',' );
		// The id is Utility.GetMD5String over path + file + . + ext, the same string used as the
		// data_dic key.
		d.id           = Utility.GetMD5String( d.path + d.file + "." + d.ext );
		if( 8 < values.Length )
		{
			d.file_size = long.Parse( values[ 8 ] );
		}

		return d;
	}
	
	private static DownloadData ResistText( string line, PackData pack )
	{
		DownloadData d = GetDownloadData( line );
		
		pack.data_list.Add( d );					// ifのDLリスト登録用
		
		// For example, path ui/, file icon and ext png give the key ui/icon.png. A later line with
		// the same key replaces the dictionary entry, while data_list keeps both.
		pack.data_dic[ d.path + d.file + "." + d.ext ] = d;			//ファイルシステム
		
		//ファイルパスディレクトリ別Dictionary(フォルダ指定で登録や削除が出来る)
		if( pack.directory_dic.ContainsKey( d.path ) )
		{
			// The directory, category and tag indexes hold lists, so an entry appears once per key
			// it has; an entry with two tags sits in two tag lists.
			pack.directory_dic[ d.path ].Add( d );
		}
		else
		{
			pack.directory_dic[ d.path ] = new List< DownloadData >();
			pack.directory_dic[ d.path ].Add( d );
		}
		if( pack.category_dic.ContainsKey( d.category ) )// カテゴリ別Dictionary
		{
			pack.category_dic[ d.category ].Add( d );
		}
		else
		{
			pack.category_dic[ d.category ] = new List< DownloadData >();
			pack.category_dic[ d.category ].Add( d );
		}
		for( int i = 0; i < d.tags.Length; i++ )	// タグ別Dictionary(素材にタグを付けて、タグごとに削除、登録が可能になる)
		{
			if( pack.tag_dic.ContainsKey( d.tags[ i ] ) )
			{
				pack.tag_dic[ d.tags[ i ] ].Add( d );
			}
			else
			{
				pack.tag_dic[ d.tags[ i ] ] = new List<DownloadData>();
				pack.tag_dic[ d.tags[ i ] ].Add( d );
			}
		}

		return d;
	}
	
	/**
	 * ファイルパスを元にロード後のオブジェクトを取得（Unload前提なのでResources.loadは使いません）
	 */
	public static UnityEngine.Object Load( string file )
	{
		if( file == null || file == string.Empty )
		{
			return null;
		}
		
		// Looks in ABD.DataDictionary first, then in each pack's data_dic, and returns from the
		// first pack that holds the name.
		if( ABD.DataDictionary.ContainsKey( file ) )
		{
			return Load( ABD.DataDictionary[ file ] );
		}
		
		foreach( PackData pack in ABD.PackDictionary.Values ) {
			if (!pack.data_dic.ContainsKey (file)) {
				continue;
			}
			return Load( pack.data_dic[ file ] );
		}
		
		return null;
	}
	
	/**
	 * データを元にロード後のオブジェクトを取得（Unload前提なのでResources.loadは使いません）
	 */
	public static UnityEngine.Object Load( DownloadData data )
	{
		if( data == null )
		{
			return null;
		}
		// Pack members load by name from their pack's bundle, while standalone entries return
		// their own bundle's mainAsset. In both cases null means the bundle is not loaded.
		if( data.pack != null )
		{
			if( data.pack.asset == null )
			{
				return null;
			}
			return data.pack.asset.Load( data.path + data.file + "." + data.ext );
		}
		if( data.asset == null )
		{
			return null;
		}
		
		return data.asset.mainAsset;
	}
	
	/**
	 * ファイルパスを元にロード後のバイナリを取得（Unload前提なのでResources.loadは使いません）
	 */
	public static byte[] LoadBinary( string file )
	{
		// Only ABD.DataDictionary is searched, so a name held only in a pack returns null.
		if( ! ABD.DataDictionary.ContainsKey( file ) )
		{
			return null;
		}
		
		return LoadBinary( ABD.DataDictionary[ file ] );
	}
	
	/**
	 * データを元にロード後のバイナリを取得（Unload前提なのでResources.loadは使いません）
	 */
	public static byte[] LoadBinary( DownloadData data )
	{
		if( data == null )
		{
			return null;
		}
		
		// Unload, UnloadExec and UnloadAll clear bytes, so this returns null after unloading.
		return data.bytes;
	}

	/**
	 * ファイルパスを元にロード後のオブジェクトをインスタンス
	 */
	public static UnityEngine.Object Instantiate( string file )
	{
		if( file == null || file == string.Empty )
		{
			return null;
		}
		
		if( ABD.DataDictionary.ContainsKey( file ) )
		{
			return Instantiate( ABD.DataDictionary[ file ] );
		}
		
		foreach( PackData pack in ABD.PackDictionary.Values ) {
			if( !pack.data_dic.ContainsKey( file ) )
			{
				continue;
			}
			return Instantiate( pack.data_dic[ file ] );
		}
		
		
		return null;
	}
	
	/**
	 * データを元にロード後のオブジェクトをインスタンス
	 */
	public static UnityEngine.Object Instantiate( DownloadData data )
	{
		if( data == null )
		{
			return null;
		}
		
		UnityEngine.Object result = Load( data );
		
		if( result == null )
		{
			return null;
		}
		
		// Clones the loaded object; the bundle stays loaded and still has to be unloaded.
		return UnityEngine.Object.Instantiate( result );
	}
	
	/**
	 * ファイルパスを元にロード完了しているシーンを読み出し
	 */
	public static void LoadLevel( string file )
	{
		if( ! ABD.DataDictionary.ContainsKey( file ) )
		{
			return;
		}
		
		LoadLevel( ABD.DataDictionary[ file ] );
	}
	
	/**
	 * データを元にロード完了しているシーンを読み出し
	 */
	public static void LoadLevel( DownloadData data )
	{
		if( data == null )
		{
			return;
		}
		// The scene's bundle must be loaded and type must be scene, or nothing happens. The scene
		// is loaded by data.file alone, without path or extension.
		if( data.asset == null )
		{
			return;
		}
		if( string.Compare( data.type, "scene" ) != 0 )
		{
			return;
		}
		
		// Unity3D
		Application.LoadLevel( data.file );
	}
	
	/**
	 * ファイルパスを元に非同期でシーンのロード
	 */
	public static AsyncOperation LoadLevelAsync( string file )
	{
		if( ! ABD.DataDictionary.ContainsKey( file ) )
		{
			return null;
		}
		
		return LoadLevelAsync( ABD.DataDictionary[ file ] );
	}
	
	/**
	 * データを元に非同期でシーンのロード
	 */
	public static AsyncOperation LoadLevelAsync( DownloadData data )
	{
		if( data == null )
		{
			return null;
		}
		// Returns null instead of an operation when any check fails.
		if( data.asset == null )
		{
			return null;
		}
		if( string.Compare( data.type, "scene" ) != 0 )
		{
			return null;
		}
		
		// Unity3D
		return Application.LoadLevelAsync( data.file );
	}
	
	
	/**
	 * ファイルパスを元にロード完了しているシーンを追加で読み出し
	 */
	public static void LoadLevelAdditive( string file )
	{
		if( ! ABD.DataDictionary.ContainsKey( file ) )
		{
			return;
		}
		
		LoadLevelAdditive( ABD.DataDictionary[ file ] );
	}
	
	/**
	 * データを元にロード完了しているシーンを追加で読み出し
	 */
	public static void LoadLevelAdditive( DownloadData data )
	{
		if( data == null )
		{
			return;
		}
		if( data.asset == null )
		{
			return;
		}
		if( string.Compare( data.type, "scene" ) != 0 )
		{
			return;
		}
		
		// Unity3D
		Application.LoadLevelAdditive( data.file );
	}
	
	/** キャッシュの削除 */
	public static void PargeCache( DownloadData data )
	{
		// Only cached entries with refcount 0 or below are freed; Unload decrements after its
		// check, so an entry reaches the cache at -1. Any other entry stays in the list.
		if( m_CachedList.Contains( data ) && data.refcount <= 0 )
		{
			// Unload(true) also destroys the objects loaded from the bundle.
			data.asset.Unload( true );
			data.asset = null;
						
			m_CachedList.Remove( data );
		}
	}
	
	public static void CheckCache( DownloadData data )
	{
		// Removes the entry from the cache list without unloading it, so later purges skip it and
		// its bundle stays loaded.
		if( m_CachedList.Contains( data ) )
		{
			m_CachedList.Remove( data );
		}
	}
	
	/** 緊急キャッシュ削除 */
	public static void EmergencyPargeCache()
	{
		// At most eight calls, each on the head of the list; an entry leaves the list only if
		// PargeCache frees it.
		for( int i = 0; i < 8; i ++ )
		{
			if( m_CachedList.Count > 0 )
			{
				PargeCache( m_CachedList[ 0 ] );
			}
		}
	}
	
	/** 全てキャッシュ削除 */
	public static void PargeCacheAll()
	{
		// The count is read first and index 0 is used each time, because every freed entry is
		// removed and the rest shift down.
		int count = m_CachedList.Count;
		
		for( int i = 0; i < count; i ++ )
		{
			PargeCache( m_CachedList[ 0 ] );
		}
	}
	
	/** キャッシュサイズを取得 */
	public static long GetCachedSize()
	{
		long total = 0;
		
		foreach( DownloadData data in m_CachedList )
		{
			// file_size comes from the ninth list field when that field is present.
			total += data.file_size;
		}
		
		return total;
	}

	/** キャッシュ個数を取得 */
	public static int GetCashedCount()
	{
		return m_CachedList.Count;
	}
	
	/** 全ての指定された素材を読み込み解除する */
	public static void UnloadExec( bool unloadAllLoadedObjects = true )
	{
		foreach( DownloadData data in m_List )
		{
			// Post-decrement: an entry is freed only if its refcount was 0 or less before this
			// pass. With refcount 1 it survives at 0; a second pass frees it and leaves -1. An
			// entry queued twice is decremented twice.
			if( ( data.refcount-- ) > 0 )
			{
				continue;
			}
			
			if( data.asset != null )
			{
				// Only standalone entries are cached, and each is added to m_CachedList at most
				// once.
				if( data.expect_cache && data.pack == null && IsCache )
				{
					if( !m_CachedList.Contains( data ) )
					{
						m_CachedList.Add( data );
					}
				}
				else
				{
					data.asset.Unload( unloadAllLoadedObjects );
					data.asset = null;
				}
			}
			if( data.bytes != null )
			{
				data.bytes = null;
			}
			// Only LOADED goes back to EXISTS; other states are left alone.
			if( data.state == DownloadData.STATE.LOADED )
			{
				data.state = DownloadData.STATE.EXISTS;
			}
		}
		
		// The queue is emptied even for entries that were not freed.
		m_List.Clear();
	}

	/** 指定された素材のdataを登録する */
	public static DownloadData AddUnload( DownloadData data )
	{
		if( data == null )
		{
			return null;
		}
		if( data.pack != null )
		{
			// A pack member is queued as its pack's entry, so unloading it frees the whole pack
			// bundle.
			return AddUnload( data.pack );
		}
		if( data.asset == null )
		{
			// An entry with no loaded bundle is returned but not queued.
			return data;
		}
		
		m_List.Add( data );
		
		return data;
	}
	
	/** 指定された素材を登録する */
	public static DownloadData AddUnload( string file )
	{
		// The array variants skip these nulls, so with NeedDownloadData off they return empty
		// arrays.
		if( !ResourceLoader.NeedDownloadData ){
			return null;
		}
		
		return AddUnload( ABD.GetDataFullPath( file ) );
	}
	
	/** 指定された素材を複数登録する */
	public static DownloadData[] AddUnload( string[] files )
	{
		if( files == null )
		{
			return null;
		}
		
		List< DownloadData > new_list = new List< DownloadData >();
		for( int i = 0; i < files.Length; i ++ )
		{
			DownloadData data = AddUnload( files[ i ] );
			if( data != null )
			{
				new_list.Add( data );
			}
		}
		
		return new_list.ToArray();
	}
	
	/** 指定されたディレクトリの素材を複数登録する */
	public static DownloadData[] AddUnloadDirectory( string path )
	{
		if( !ResourceLoader.NeedDownloadData ){
			return null;
		}
		
		List< DownloadData > new_list = new List< DownloadData >();
		// Each entry goes through AddUnload, so a pack gets its own entry queued once for every
		// member listed here.
		foreach( DownloadData data in ABD.DirectoryDictionary[ path ] )
		{
			DownloadData new_data = AddUnload( data );
			if( new_data != null )
			{
				new_list.Add( new_data );
			}
		}
		
		return new_list.ToArray();
	}
	
	/** 指定された複数のディレクトリの素材を登録する */
	public static DownloadData[] AddUnloadDirectory( string[] paths )
	{
		if( paths == null )
		{
			return null;
		}
		
		List< DownloadData > new_list = new List< DownloadData >();
		for( int i = 0; i < paths.Length; i ++ )
		{
			DownloadData[] datas = AddUnloadDirectory( paths[ i ] );
			if( datas != null )
			{
				new_list.AddRange( datas );
			}
		}
		
		return new_list.ToArray();
	}
	
	/** 指定されたカテゴリの素材を複数登録する */
	public static DownloadData[] AddUnloadCategory( string category )
	{
		if( !ResourceLoader.NeedDownloadData ){
			return null;
		}
		
		List< DownloadData > new_list = new List< DownloadData >();
		foreach( DownloadData data in ABD.CategoryDictionary[ category ] )
		{
			DownloadData new_data = AddUnload( data );
			if( new_data != null )
			{
				new_list.Add( new_data );
			}
		}
		
		return new_list.ToArray();
	}
	
	/** 指定された複数のカテゴリの素材を登録する */
	public static DownloadData[] AddUnloadCategory( string[] categories )
	{
		if( categories == null )
		{
			return null;
		}
		
		List< DownloadData > new_list = new List< DownloadData >();
		for( int i = 0; i < categories.Length; i ++ )
		{
			DownloadData[] datas = AddUnloadCategory( categories[ i ] );
			if( datas != null )
			{
				new_list.AddRange( datas );
			}
		}
		
		return new_list.ToArray();
	}

	/** 指定されたタグの素材を複数登録する */
	public static DownloadData[] AddUnloadTag( string tag )
	{
		if( !ResourceLoader.NeedDownloadData ){
			return null;
		}
		
		List< DownloadData > new_list = new List< DownloadData >();
		foreach( DownloadData data in ABD.TagDictionary[ tag ] )
		{
			DownloadData new_data = AddUnload( data );
			if( new_data != null )
			{
				new_list.Add( new_data );
			}
		}
		
		return new_list.ToArray();
	}
	
	/** 指定されたカテゴリ、タグの素材を複数登録する */
	public static DownloadData[] AddUnloadCategoryTag( string category, string tag )
	{
		if( !ResourceLoader.NeedDownloadData ){
			return null;
		}
		
		List< DownloadData > new_list = new List< DownloadData >();
		// Walks the tag's list and keeps only the entries whose category matches exactly.
		foreach( DownloadData data in ABD.TagDictionary[ tag ] )
		{
			if( string.Compare( data.category, category ) != 0 )
			{
				continue;
			}

			DownloadData new_data = AddUnload( data );
			if( new_data != null )
			{
				new_list.Add( new_data );
			}
		}
		
		return new_list.ToArray();
	}
	
	/** 指定された素材を読み込み解除する */
	public static void Unload( DownloadData data, bool unloadAllLoadedObjects )
	{
		if( data == null )
		{
			return;
		}
		if( data.pack != null )
		{
			// A pack member releases one reference on the pack's entry, not on itself.
			Unload( data.pack, unloadAllLoadedObjects );
			return;
		}
		
		// Same post-decrement rule as UnloadExec: the bundle is freed or cached only if refcount
		// was 0 or less before the call.
		if( ( data.refcount-- ) > 0 )
		{
			return;
		}
		
		if( data.asset != null )
		{
			// Unlike UnloadExec there is no pack check here, because pack members were redirected
			// above.
			if( data.expect_cache && IsCache )
			{
				if( ! m_CachedList.Contains( data ) )
				{
					m_CachedList.Add( data );
				}
			}
			else
			{
				data.asset.Unload( unloadAllLoadedObjects );
				data.asset = null;
			}
		}
		
		if( data.bytes != null )
		{
			data.bytes = null;
		}
		if( data.state == DownloadData.STATE.LOADED )
		{
			data.state = DownloadData.STATE.EXISTS;
		}
	}
	
	/** 指定された素材を読み込み解除する */
	public static void Unload( string file, bool unloadAllLoadedObjects = true )
	{
		if( !ResourceLoader.NeedDownloadData ){
			return;
		}
		Unload( ABD.GetDataFullPath( file ), unloadAllLoadedObjects );
	}
	
	/** 指定された素材を複数読み込み解除する */
	public static void Unload( string[] files, bool unloadAllLoadedObjects )
	{
		if( files == null )
		{
			return;
		}
		
		for( int i = 0; i < files.Length; i ++ )
		{
			Unload( files[ i ], unloadAllLoadedObjects );
		}
	}
	
	/** 指定されたディレクトリの素材を複数読み込み解除する */
	public static void UnloadDirectory( string path, bool unloadAllLoadedObjects )
	{
		if( !ResourceLoader.NeedDownloadData ){
			return;
		}
		
		// Every entry in the directory releases one reference, so a pack shared by several entries
		// is decremented once per entry.
		foreach( DownloadData data in ABD.DirectoryDictionary[ path ] )
		{
			Unload( data, unloadAllLoadedObjects );
		}
	}
	
	/** 指定された複数のディレクトリの素材を読み込み解除する */
	public static void UnloadDirectory( string[] paths, bool unloadAllLoadedObjects )
	{
		if( paths == null )
		{
			return;
		}
		
		for( int i = 0; i < paths.Length; i ++ )
		{
			UnloadDirectory( paths[ i ], unloadAllLoadedObjects );
		}
	}
	
	/** 指定されたカテゴリの素材を複数読み込み解除する */
	public static void UnloadCategory( string category, bool unloadAllLoadedObjects )
	{
		if( !ResourceLoader.NeedDownloadData ){
			return;
		}
		
		foreach( DownloadData data in ABD.CategoryDictionary[ category ] )
		{
			Unload( data, unloadAllLoadedObjects );
		}
	}

	/** 指定された複数のカテゴリの素材を読み込み解除する */
	public static void UnloadCategory( string[] categories, bool unloadAllLoadedObjects )
	{
		if( categories == null )
		{
			return;
		}
		
		for( int i = 0; i < categories.Length; i ++ )
		{
			UnloadCategory( categories[ i ], unloadAllLoadedObjects );
		}
	}
	
	/** 指定されたタグの素材を複数読み込み解除する */
	public static void UnloadTag( string tag, bool unloadAllLoadedObjects )
	{
		if( !ResourceLoader.NeedDownloadData ){
			return;
		}
		
		foreach( DownloadData data in ABD.TagDictionary[ tag ] )
		{
			Unload( data, unloadAllLoadedObjects );
		}
	}
	
	/** 指定されたカテゴリ、タグの素材を複数読み込み解除する */
	public static void UnloadCategoryTag( string category, string tag, bool unloadAllLoadedObjects )
	{
		if( !ResourceLoader.NeedDownloadData ){
			return;
		}
		
		foreach( DownloadData data in ABD.TagDictionary[ tag ] )
		{
			if( string.Compare( data.category, category ) != 0 )
			{
				continue;
			}
			Unload( data, unloadAllLoadedObjects );
		}
	}
	
	/** 全ての素材を読み込み解除する */
	public static void UnloadAll()
	{
		// Ignores refcounts: every entry is set to 0, and its bundle or its pack's bundle is freed
		// with Unload(true). The first member of a pack frees it, and later members find
		// pack.asset null.
		for( int i = 0; i < ABD.Data.Count; i ++ )
		{
			DownloadData data = ABD.Data[ i ];
			if( data == null )
			{
				continue;
			}
			
			data.refcount = 0;
			
			if( data.pack != null ){
				if( data.pack.asset != null )
				{
					data.pack.asset.Unload( true );
					data.pack.asset = null;
				}
				if( data.pack.bytes != null )
				{
					data.pack.bytes = null;
				}
				if( data.pack.state == DownloadData.STATE.LOADED )
				{
					data.pack.state = DownloadData.STATE.EXISTS;
				}
			} else {
				if( data.asset != null )
				{
					data.asset.Unload( true );
					data.asset = null;
				}
				if( data.bytes != null )
				{
					data.bytes = null;
				}
				if( data.state == DownloadData.STATE.LOADED )
				{
					data.state = DownloadData.STATE.EXISTS;
				}
			}
		}
		
		// m_List is not cleared, so entries already queued are still processed by the next
		// UnloadExec.
		m_CachedList.Clear();
	}

	/** キーが存在するか */
	public static bool ContainsKeyData( string file )
	{
		// These checks let callers test a key before the Directory, Category and Tag methods index
		// those dictionaries directly.
		return ABD.DataDictionary.ContainsKey( file );
	}
	
	public static bool ContainsKeyDirectory( string file )
	{
		return ABD.DirectoryDictionary.ContainsKey( file );
	}
	
	public static bool ContainsKeyCategory( string file )
	{
		return ABD.CategoryDictionary.ContainsKey( file );
	}
	
	public static bool ContainsKeyTag( string file )
	{
		return ABD.TagDictionary.ContainsKey( file );
	}
}
