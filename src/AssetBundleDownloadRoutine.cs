/*
 * Downloads a queue of DownloadData entries one at a time from the patch server, saves each to
 * local storage and records its md5 and revision in a version file. DownloadStart arms the queue,
 * then Update runs m_Proc each frame. Init starts the Download coroutine for the head of m_List,
 * and the coroutine reports back by assigning Success or Error to m_Proc.FuncExec. Success removes
 * the head and returns to Init until the queue is empty, so the head of m_List is the entry in
 * flight.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

///////////////////////////////////////////////////////////////////////////////////////

//	AssetBundleデータダウンロードルーチン

public class AssetBundleDownloadRoutine : MonoBehaviour
{
	System.Exception m_Exception = null;
	DownloadData	m_CurrentDownloadData;
	List<DownloadData> m_List = new List<DownloadData>();
	Procedure m_Proc	= new Procedure();
	int m_RequestCount	= 0;
	int m_CompleteCount	= 0;
	bool m_RetryDownload	= false;
	long m_totalsize = 0;
	/// <summary>
	/// Seconds a download may go without its progress rising before it fails with a
	/// TimeoutException.
	/// </summary>
	const float TIME_OUT = 5f;
	
	void Update()
	{
		m_Proc.Execute();
	}

	void OnDestroy()
	{
		Clear();
	}
	
	void Dispose()
	{
		if (m_WWW != null)
		{
			m_WWW.Dispose();
			m_WWW = null;
		}
	}
	
	
	
	UnityEngine.WWW m_WWW;
	int m_index = 0;
	public System.Exception Exception
	{
		get{
			return m_Exception;
		}
	}
	public int Rest
	{
		get{
			return m_List.Count;
		}
	}
	public float Progress
	{
		get{
			if( m_WWW == null ) return 0;
			return m_WWW.progress;
		}
	}
	/// <summary>
	/// Bytes done so far are the sizes of finished entries plus the head entry's size scaled by its
	/// progress, e.g. 300 finished plus 1000 at 0.5 gives 800.
	/// </summary>
	public long ProgressTotalSize{
		get{
			long total = m_totalsize;
			if( m_List.Count > 0 && m_WWW != null ){
				total += (long)((float)m_List[0].file_size * m_WWW.progress);
			}
			return total;
		}
	}
	
	/// <summary>
	/// Returns false when the queue is empty or a run is already active. m_totalsize restarts at
	/// zero, so a second call after a RetryWait stop resumes at the remaining head entry but counts
	/// progress from zero again.
	/// </summary>
	public bool DownloadStart(bool enableRetry, int index)
	{
		if (m_List.Count <= 0) return false;
		if (m_Proc.Func != null) return false;
		
		m_index = index;
		m_totalsize = 0;
		m_RequestCount  = m_List.Count;
		m_CompleteCount = 0;
		m_Proc.Func     = Init;
		m_Exception     = null;
		m_RetryDownload = enableRetry;
		return true;
	}
	
	public bool IsDownloadData
	{
		get{
			return (m_List.Count > 0)? true : false;
		}
	}
	
	public bool IsDownload
	{
		get{
			return (m_Proc.Func != null)? true : false;
		}
	}
	
	public int DownloadRequestCount
	{
		get{
			return m_RequestCount;
		}
	}
		
	public int DownloadCompleteCount
	{
		get{
			return m_CompleteCount;
		}
	}
	
	public void AddDownload( DownloadData data )
	{
		if (data == null) return;
			m_List.Add(data);
	}
	
	/// <summary>
	/// Stops the coroutine and empties the queue, and lets the entry in flight update itself
	/// through CheckState before the reference is dropped.
	/// </summary>
	public void Clear()
	{
		StopAllCoroutines();
		if( m_CurrentDownloadData != null ){
			m_CurrentDownloadData.CheckState();
		}
		Dispose();
		m_Exception			= null;
		m_List.Clear();
		m_RequestCount		= 0;
		m_CompleteCount		= 0;
		m_CurrentDownloadData	= null;
		m_Proc.Func			= null;
	}
	
	void Init(){
		// If m_index is non-zero, the intro is not done and an "opening" scene object exists,
		// nothing starts and m_Proc.Func stays on Init.
		if (!(m_index != 0 && !TutorialManager.IsIntroDone && SceneManager.GetSceneObject("opening") != null)) {

			Dispose();
			m_Exception = null;
			m_CurrentDownloadData = m_List[0];
			StartCoroutine(Download(m_CurrentDownloadData));
			m_Proc.Func = Wait;
		}
	}

	void Wait(){}


	/// <summary>
	/// Adds the head entry's size to m_totalsize before removing it, then either finishes or starts
	/// the next head.
	/// </summary>
	void Success()
	{
		m_CompleteCount++;
		m_CurrentDownloadData	= null;
		m_totalsize += m_List[0].file_size;
		m_List.RemoveAt(0);
    
    	if (m_List.Count <= 0)
			m_Proc.FuncExec = Finish;
		else
			m_Proc.FuncExec = Init;
    }

	void Error()
	{
		// During the intro with the opening scene present, the error is not reported: the
		// exception is dropped and the same head entry goes back through Init.
		if( !TutorialManager.IsIntroDone && SceneManager.GetSceneObject("opening") != null){
			m_Exception = null;
			m_Proc.Func = Init;
			return;
		}else{
			m_CurrentDownloadData	= null;
			// With retry enabled the run stops with the failed entry still at the head and
			// m_Exception kept for the caller, while Finish empties the queue instead.
			if (m_RetryDownload)
				m_Proc.FuncExec = RetryWait;
			else
				m_Proc.FuncExec = Finish;
		}
	}
    
	void RetryWait()
	{
		m_Proc.Func = null;
	}
	
	void Finish()
	{
    	Dispose();
    	m_List.Clear();
    	m_Proc.Func = null;
	}
	
	private IEnumerator Download( DownloadData data )
	{ 
		string DownloadPath = string.Empty;
		try{
			// Creates the target folder first so that the later write only has to create the file.
			// Non-rawdata entries get ".unity3d" on both the URL and the local path.
			if (!Directory.Exists(ABD.GetAssetDownloadPath() + data.path)){
				Directory.CreateDirectory(ABD.GetAssetDownloadPath() + data.path);
			}
			Dispose();
			DownloadPath = ABD.PATCH_SERVER_URL + data.path + data.file + "." + data.ext;
			if(string.Compare(data.type, "rawdata") != 0) DownloadPath += ".unity3d";
			m_WWW = GetWWW(DownloadPath);
			data.state = DownloadData.STATE.DOWNLOADING;
		}
		catch( System.Exception e )
		{
			data.state  = DownloadData.STATE.DL_ERROR;
			m_Exception = e;
			m_Proc.FuncExec = Error;
		}
		if( m_Exception != null ) yield break;
		
		float timeout      = Time.time;
		float progress_old = m_WWW.progress;
		// The timer resets whenever progress rises, so progress stuck at 0.4 for more than 5
		// seconds fails the entry.
		while( m_WWW != null && !m_WWW.isDone )
		{
			if (progress_old < m_WWW.progress)
			{
				timeout = Time.time;
				progress_old = m_WWW.progress;
			}
			if (Time.time - timeout > TIME_OUT)
			{
				data.state = DownloadData.STATE.DL_ERROR;
				m_Exception = new System.TimeoutException();
				m_Proc.FuncExec = Error;
				yield break;
			}
			yield return null;
		}
		yield return m_WWW;
		
		if(m_WWW != null && m_WWW.error == null)
		{
			try
			{
				string FilePath = ABD.GetAssetDownloadPath() + data.path + data.file + "." + data.ext;
				if(string.Compare(data.type, "rawdata") != 0) FilePath += ".unity3d";
				using( FileStream fs = new FileStream(FilePath, FileMode.Create, FileAccess.ReadWrite))
				{
					fs.Write(m_WWW.bytes, 0, m_WWW.bytes.Length);
				}
				data.state = DownloadData.STATE.EXISTS;
				WriteVersion(data);
			}
			catch( System.Exception e )
			{
				data.state  = DownloadData.STATE.DL_ERROR;
				m_Exception = e;
				m_Proc.FuncExec = Error;
			}
			if( m_Exception != null ) yield break;
			
			// Immediate entries are handed to their callback straight from the downloaded data.
			// Rawdata entries with ext acf or acb are only saved, with no bytes kept and no
			// callback, but their immediate flag is still cleared.
			if(data.immediate){
				if(string.Compare(data.type, "rawdata") == 0){
					if( string.Compare(data.ext, "acf") != 0 && string.Compare(data.ext, "acb") != 0){
						data.bytes = m_WWW.bytes;
						data.file_size = m_WWW.bytesDownloaded;
						data.state = DownloadData.STATE.LOADED;
						if( data.dlgt != null )
						{
							data.dlgt( data );
							data.dlgt = null;
						}
					}
				}else{
					data.asset = m_WWW.assetBundle;
					data.file_size = m_WWW.bytesDownloaded;
					data.state = DownloadData.STATE.LOADED;
					if( data.dlgt != null )
					{
						data.dlgt( data );
						data.dlgt = null;
					}
				}
				data.immediate = false;
			}		
			
			m_Proc.FuncExec = Success;
		}else{
			data.state  = DownloadData.STATE.DL_ERROR;
			m_Exception = new AssetBundleDownloadException(m_WWW.error, AssetBundleDownloadException.ERRORCODE.UNKNOWN);
			m_Proc.FuncExec = Error;
		}
		yield break;
	}
	
	WWW GetWWW(string url)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["User-Agent"] = "Example Web Client 2015";
		return new WWW(url, null, dic);
	}
	
	/// <summary>
	/// Keeps VersionAssetBundleFiles.txt in step with ABD.FileMD5 and ABD.FileRevision, one
	/// "id:md5:revision" line per entry. A known id rewrites the whole file from the dictionaries,
	/// and a new id is appended as one line and then added to them.
	/// </summary>
	void WriteVersion(DownloadData data)
	{
		if (ABD.FileMD5.ContainsKey(data.id)){
			ABD.FileMD5[ data.id ] = data.md5;
			ABD.FileRevision[ data.id ] = data.revision;
			using (StreamWriter sw = new StreamWriter(ABD.GetAssetDownloadPath() + "VersionAssetBundleFiles.txt")){
				foreach( string key in ABD.FileMD5.Keys ){
					string str = key + ":" + ABD.FileMD5[key].ToString() + ":" + ABD.FileRevision[key].ToString();
					sw.WriteLine(str);
				}
				sw.Close();
			}
		}else{
			using (StreamWriter sw = new StreamWriter(ABD.GetAssetDownloadPath() + "VersionAssetBundleFiles.txt", true)){
				sw.WriteLine(data.id + ":" + data.md5.ToString() + ":" + data.revision.ToString());
				sw.Close();
			}		
			ABD.FileMD5[ data.id ] = data.md5;
			ABD.FileRevision[ data.id ] = data.revision;
		}
	}
}
