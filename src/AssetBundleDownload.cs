/*
 * Queues catalogue entries that need fetching and spreads them over up to four
 * AssetBundleDownloadRoutine components on the same GameObject. The AddDownload overloads resolve
 * files, directories, categories and tags to DownloadData, redirect packed entries to their pack,
 * and append each entry that needs a download once to m_List. DownloadStart deals entries from
 * m_Index onward round-robin to the routines and starts them. Update polls the routines once
 * AssetBundleData is complete. When none is still downloading, or one reports an exception, it
 * either resets everything through EndProcess or, with retry enabled, only stops so RetryDownload
 * can restart. It then calls the stored callback once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// AssetBundleDownload用Exception.
/// </summary>
public class AssetBundleDownloadException : Exception
{
	public enum ERRORCODE
	{
		UNKNOWN = 0,	// 不明なエラー.
		
		FILEIO = 1,	// ファイルの読み書きが失敗
	}
	
	public ERRORCODE errorCode = AssetBundleDownloadException.ERRORCODE.UNKNOWN;
	public bool retry = false;
	public AssetBundleDownloadException(string msg, AssetBundleDownloadException.ERRORCODE code):base(msg)
	{
		errorCode = code;
	}
}

public class AssetBundleDownload : MonoBehaviour
{
	/// <summary>
	/// Number of routine slots; entries are dealt across them in turn, so at most this many routine
	/// components are created.
	/// </summary>
	private const int DOWNLOAD_ROUTINE_NUM = 4;
	
	/// <summary>
	/// Set by the first Awake only; later instances leave it unchanged and cannot be reached
	/// through Instance.
	/// </summary>
	private static AssetBundleDownload m_Instance;
	
	private AssetBundleDownloadRoutine[] m_Routine = new AssetBundleDownloadRoutine[ DOWNLOAD_ROUTINE_NUM ];
	private int m_RoutineIndex = 0;
	
	private bool m_Downloading = false;
	
	private System.Exception m_Exception = null;
	
	/// <summary>
	/// The queue of entries to fetch, with m_Index marking the next entry not yet handed to a
	/// routine. Because DownloadStart advances m_Index to Count, entries added later are dealt in
	/// the next call without resending earlier ones.
	/// </summary>
	private List<DownloadData> m_List = new List<DownloadData>();
	private int m_Index = 0;

	private bool m_Indicator = false;
	
	/// <summary>
	/// Decides whether an error keeps the queue for RetryDownload instead of clearing it; each
	/// DownloadStart sets it.
	/// </summary>
	private bool m_Retry = false;
	
	private Action<System.Exception> m_DownloadDelegate = null;
	
	
	/////////////////////////////////////////////////////////////////////////////
	private void Awake()
	{
		if( m_Instance != null )
		{
			return;
		}
		
		m_Instance = this;
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	private void Start()
	{
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	private void Update()
	{
		// Nothing is polled until AssetBundleData is complete, even while routines are running.
		if (AssetBundleData.Instance.IsComplete == false)
		{
			return;	
		}
		
		if( m_Downloading == false )
		{
			return;	
		}
		
		bool download = false;
		bool retry = false;
		
		for( int i = 0; i < m_Routine.Length; i++ )
		{
			if( m_Routine[ i ] == null )
			{
				continue;	
			}
			
			// The first routine with an exception decides the outcome: download is forced false
			// and the loop stops, so later routines are not checked.
			if( m_Routine[ i ].Exception != null )
			{
				m_Exception = m_Routine[ i ].Exception;
				download = false;
				
				if( m_Retry == true )
				{
					retry = true;
				}
				
				break;
			}
			
			if( m_Routine[ i ].IsDownload == false )
			{
				continue;	
			}
			
			download = true;
		}
		
		// Reached both when every routine is idle and on error. Without retry, EndProcess clears
		// the queue and the routines; with retry, only the flag drops and the queued work stays
		// for RetryDownload. Either way the callback fires once with m_Exception, which is null on
		// success, and is then dropped.
		if( download == false )
		{
			if (retry == false)
			{
				EndProcess();
			}
			else
			{
				m_Downloading = false;
			}
			
			if( m_DownloadDelegate != null )
			{
				m_DownloadDelegate( m_Exception );
				m_DownloadDelegate = null;
			}
		}
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	public bool DownloadStart( Action<System.Exception> dlgt, bool indicator = false, bool enableRetry = false )
	{
		// This is stored before the early returns, so even a call that starts nothing changes the
		// retry mode for later errors.
		m_Retry = enableRetry;
		
		if( m_List.Count <= 0 )
		{
			return false;	
		}
		
		// True when every queued entry has already been dealt out, leaving nothing new to start.
		if( m_Index >= m_List.Count )
		{
			return false;	
		}
		
		////////////////////
		m_Downloading = true;
		
		m_Exception = null;
		
		// The spinner is shown at most once until EndProcess hides it, however many calls ask for
		// it.
		if( indicator == true && m_Indicator == false )
		{
			m_Indicator = true;
			
			// ネットワーク通信中を表すスピナー追加.
			SystemFunction.ShowIndicator (true, Spinner.Msg.Downloading);
		}
		
		// Deals entries round-robin from where the last call stopped, creating routine components
		// on first use. For example, with 4 slots, m_RoutineIndex 2 and 3 new entries, the entries
		// go to slots 2, 3 and 0.
		for( ; m_Index < m_List.Count; m_Index++ )
		{
			DownloadData data = m_List[ m_Index ];
			
			m_RoutineIndex = m_RoutineIndex % m_Routine.Length;
			
			if( m_Routine[ m_RoutineIndex ] == null )
			{
				m_Routine[ m_RoutineIndex ] = gameObject.AddComponent<AssetBundleDownloadRoutine>();
			}
			
			m_Routine[ m_RoutineIndex ].AddDownload( data );
			m_RoutineIndex ++;
		}
		
		// Every existing routine is restarted, including ones that got nothing new in this call; i
		// is passed as the routine's number.
		for( int i = 0; i < m_Routine.Length; i++ )
		{
			if( m_Routine[i] == null )
			{
				continue;	
			}
			
			m_Routine[ i ].DownloadStart( enableRetry, i );
		}
		
		// Callbacks are combined, so every caller that registers before completion is invoked
		// together at the end.
		if( dlgt != null )
		{
			m_DownloadDelegate += dlgt;
		}
		
		return true;
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	public void RetryDownload(Action<System.Exception> dlgt)
	{
		// Restarts all existing routines with retry on, using what they still hold, and deals no
		// new entries from m_List. This depends on Update having kept the queue and routines after
		// an error with retry enabled.
		m_Downloading = true;
		
		m_Exception = null;
		
		for( int i = 0; i < m_Routine.Length; i++ )
		{
			if( m_Routine[ i ] == null )
			{
				continue;	
			}
			
			m_Routine[ i ].DownloadStart( true, i );
		}
		
		if( dlgt != null )
		{
			m_DownloadDelegate += dlgt;
		}
	}

	
	/////////////////////////////////////////////////////////////////////////////
	public void Abort()
	{
		// Clears everything, then fires the callback with any stored exception, or null if none
		// was recorded.
		EndProcess();
		
		if( m_DownloadDelegate != null )
		{
			m_DownloadDelegate( m_Exception );
			m_DownloadDelegate = null;
		}
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	private void EndProcess()
	{
		// Resets the queue, the dealing position, the spinner and the routine contents; m_Retry
		// and the callback are left to the callers.
		m_Downloading = false;
		
		m_List.Clear();
		
		m_Index = 0;

		m_RoutineIndex = 0;
		
		if( m_Indicator == true )
		{
			SystemFunction.ShowIndicator (false, Spinner.Msg.Downloading);
			
			m_Indicator = false;
		}
		
		for( int i = 0; i < m_Routine.Length; i++ )
		{
			if( m_Routine[i] == null )
			{
				continue;	
			}
			
			m_Routine[ i ].Clear();
		}
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	////
	//// Getter
	////
	/////////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// このクラスのインスタンスを取得.
	/// </summary>
	public static AssetBundleDownload	Instance
	{
		get
		{
			return m_Instance;
		}
	}
	
	
	/// <summary>
	/// ダウンロードが発生したかどうか.
	/// </summary>
	public bool IsDownloadData
	{
		get 
		{
			return m_List.Count > 0;
		}
	}
	
	
	/// <summary>
	/// ダウンロード中かどうか.
	/// </summary>
	public bool IsDownload 
	{
		get
		{
			return m_Downloading; 
		}
	}
	
	
	/// <summary>
	/// ダウンロード総数
	/// </summary>
	public int TotalCount {
		// Includes entries already finished, since m_List is cleared only by EndProcess or
		// ClearDownload.
		get
		{
			return m_List.Count; 
		}
	}
	

	/// <summary>
	/// Sum of the catalogue file_size over the queue; entries with no size set add 0.
	/// </summary>
	public long TotalSize {
		get {
			long size = 0;

			foreach (DownloadData dat in m_List) {
				size += dat.file_size;
			}

			return size;
		}
	}


	/// <summary>
	/// 現在のダウンロード数を取得.
	/// </summary>
	public int GetCurrentCount()
	{
		if( IsDownloadData == false )
		{
			return 0;	
		}
		
		int count = 0;
		
		for( int i = 0; i < m_Routine.Length; i++ )
		{
			if( m_Routine[i] == null )
			{
				continue;	
			}
			
			count += m_Routine[i].Rest;
		}
		
		return count;
	}
	
	
	/// <summary>
	/// 現在のダウンロード進捗率 (0.0 ~ 1.0).
	/// </summary>
	public float GetProgress()
	{
		// Returns the plain sum of each routine's Progress; no averaging is done here.
		if( IsDownloadData == false )
		{
			return 0.0f;	
		}
		
		float progress = 0.0f;
		
		for( int i = 0; i < m_Routine.Length; i++ )
		{
			if( m_Routine[i] == null )
			{
				continue;	
			}
			
			progress += m_Routine[i].Progress;
		}
		
		return progress;
	}


	public long GetProgressFileSize() {
		if( IsDownloadData == false )
		{
			return 0;	
		}
		
		long total = 0;
		
		for( int i = 0; i < m_Routine.Length; i++ )
		{
			if ( m_Routine[i] == null ) continue;
			total += m_Routine[i].ProgressTotalSize;
		}

		return total;
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	public bool AddDownload( DownloadData data, bool immediate = false, Action<DownloadData> dlgt = null )
	{
		// When ResourceLoader reports that no download is needed, every AddDownload overload
		// returns without queuing anything.
		if( ResourceLoader.NeedDownloadData == false )
		{
			return false;
		}
		
		// A packed entry is queued as its pack instead, passing on expect_cache, so the bundle is
		// fetched once for all its members.
		if( data.pack != null )
		{
			if( data.expect_cache == true )
			{
				data.pack.expect_cache = true;
			}
			
			return AddDownload( data.pack, immediate, dlgt );
		}
		
		// An entry needing a fetch takes the latest immediate flag and the callback, and gains a
		// refcount when immediate is set. The Contains check keeps it from being queued twice when
		// several files share one pack.
		if( data.NeedDownload == true )
		{
			data.immediate = immediate;
			
			if( immediate == true )
			{
				data.refcount ++;
			}
			
			data.dlgt += dlgt;
			
			if( m_List.Contains( data ) == false )
			{
				m_List.Add( data );
			}
			
			return true;
		}
		
		// An entry already downloading is updated but not re-queued, so the new callback is
		// attached to the running fetch. Entries in any other state return false and get no
		// callback.
		if( data.Downloading == true )
		{
			data.immediate = immediate;

			if( immediate == true )
			{
				data.refcount ++;
			}
			
			data.dlgt += dlgt;
			
			return true;
		}
		
		return false;
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	public void AddDownload( DownloadData[] data )
	{
		AddDownload( data, false );
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	public void AddDownload( DownloadData[] data, bool immediate )
	{
		if( ResourceLoader.NeedDownloadData == false )
		{
			return;	
		}
		
		if( data == null )
		{
			return;	
		}
		
		for( int i = 0; i < data.Length; i++ )
		{
			AddDownload( data[ i ], immediate );
		}
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	public void AddDownload( List<DownloadData> data )
	{
		AddDownload( data, false );
	}
	
	/////////////////////////////////////////////////////////////////////////////
	public void AddDownload( List<DownloadData> data, bool immediate )
	{
		if( ResourceLoader.NeedDownloadData == false )
		{
			return;	
		}
		
		if( data == null )
		{
			return;	
		}
		
		for( int i = 0; i < data.Count; i++ )
		{
			AddDownload( data[ i ], immediate );
		}
	}
	
	/////////////////////////////////////////////////////////////////////////////
	public void ClearDownload()
	{
		// Drops the queue and the dealing position without touching the routines, the spinner or
		// the downloading flag, unlike EndProcess.
		m_List.Clear();
		m_Index = 0;
	}
	
	/////////////////////////////////////////////////////////////////////////////
	public bool AddDownload( string file )
	{
		return AddDownload( file, false );
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	public bool AddDownload( string file, bool immediate )
	{
		return AddDownload( file, immediate, null );
	}

	
	/////////////////////////////////////////////////////////////////////////////
	public bool AddDownload( string file, bool immediate, Action<DownloadData> dlgt )
	{	
		if( ResourceLoader.NeedDownloadData == false )
		{
			return false;
		}
		
		return AddDownload( ABD.GetDataFullPath( file ), immediate, dlgt );
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	public void AddDownload( string[] files )
	{
		AddDownload( files, false );
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	public void AddDownload( string[] files, bool immediate )
	{
		if( ResourceLoader.NeedDownloadData == false )
		{
			return;
		}
		
		if( files == null )
		{
			return;	
		}
		
		for( int i = 0; i < files.Length; i++ )
		{
			AddDownload( files[ i ], immediate );
		}
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	public void AddDownloadDirectory( string path )
	{
		AddDownloadDirectory( path, false );
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	public void AddDownloadDirectory( string path, bool immediate )
	{	
		if( ResourceLoader.NeedDownloadData == false )
		{
			return;
		}
		
		// The dictionary indexer throws KeyNotFoundException for an unknown directory; the
		// category and tag lookups below behave the same way.
		AddDownload( ABD.DirectoryDictionary[ path ], immediate );
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	public void AddDownloadDirectory( string[] paths )
	{
		AddDownloadDirectory( paths, false );
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	public void AddDownloadDirectory( string[] paths, bool immediate )
	{
		if( ResourceLoader.NeedDownloadData == false )
		{
			return;	
		}
		
		if( paths == null )
		{
			return;	
		}
		
		for( int i = 0; i < paths.Length; i++ )
		{
			AddDownloadDirectory( paths[ i ], immediate );
		}
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	public void AddDownloadCategory( string category )
	{
		AddDownloadCategory( category, false );
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	public void AddDownloadCategory( string category, bool immediate )
	{
		if( ResourceLoader.NeedDownloadData == false )
		{
			return;
		}
		
		AddDownload( ABD.CategoryDictionary[ category ], immediate );
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	public void AddDownloadCategory( string[] categories )
	{
		AddDownloadCategory( categories, false );
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	public void AddDownloadCategory( string[] categories, bool immediate )
	{
		if( ResourceLoader.NeedDownloadData == false )
		{
			return;
		}
		
		if( categories == null )
		{
			return;	
		}
		
		for( int i = 0; i < categories.Length; i++ )
		{
			AddDownloadCategory( categories[ i ], immediate );
		}
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	public void AddDownloadTag( string tag )
	{
		AddDownloadTag( tag, false );
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	public void AddDownloadTag( string tag, bool immediate )
	{
		if( ResourceLoader.NeedDownloadData == false )
		{
			return;
		}
		
		AddDownload( ABD.TagDictionary[ tag ], immediate );
	}
	
    public void AddDownloadCategoryTag( string category, string tag)
    {
		AddDownloadCategoryTag(category, tag, false);
    }
	
#region CategoryTag Check
    public void AddDownloadCategoryTag (string category, string tag, bool immediate)
    {
		if( ResourceLoader.NeedDownloadData == false )
		{
			return;
		}

		// Queues only the tag's entries whose category is equal under string.Compare. For example,
		// tag entries in categories "bgm" and "ui" with category "ui" queue just the "ui" ones.
		AddDownload(ABD.TagDictionary[ tag ].FindAll( (t) => string.Compare( t.category, category ) == 0 ), immediate);
	}
#endregion
}
