/*
 * Loads its own queue of DownloadData entries in order, one at a time, fills each entry's bytes or
 * asset bundle and calls its callback. Update runs m_Proc, and Init loads the head entry either
 * through a WWW coroutine or, when the static m_is_block is set, synchronously from the file.
 * Success removes the head and continues until the queue is empty. Any failure sets m_Error and
 * stops the routine, leaving the failing entry and the rest in the queue.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

///////////////////////////////////////////////////////////////////////////////////////

public class AssetBundleLoadRoutine : MonoBehaviour
{
	private List<DownloadData> m_List = new List<DownloadData>();
	private Procedure m_Proc	= new Procedure();	
	private bool m_Error    = false;
	private UnityEngine.WWW m_WWW;
	private long m_totalsize = 0;
	
	/// <summary>
	/// Shared by all routines: when true, every routine loads synchronously inside Init.
	/// </summary>
	public static bool m_is_block = false;
	
	void Update()
	{
		m_Proc.Execute();
	}
	
	void OnDestroy()
	{
		Clear();
	}
	
	private void Init()
	{
		if (!m_is_block)
		{
			StartCoroutine(Load(m_List[0]));
			m_Proc.Func = Wait;
		}
		else
			LoadImmediate(m_List[0]);
	}

	private void Wait() {}
	
	private void Success()
	{
		m_totalsize += m_List[0].file_size;
		m_List.RemoveAt(0);
		if (m_List.Count <= 0)
			m_Proc.FuncExec = Finish;
		else
			m_Proc.FuncExec = Init;
	}
	
	private void Error()
	{
		m_Error	= true;
		m_Proc.FuncExec = Finish;
	}
	
	private void Finish()
	{
		Dispose();
		m_Proc.Func = null;
	}
	
	private void Dispose()
	{
		if( m_WWW != null )
		{
			m_WWW.Dispose();
			m_WWW = null;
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
	
	public long ProgressTotalSize{
		get{
			long total = m_totalsize;
			if( m_List.Count > 0 && m_WWW != null ){
				total += (long)((float)m_List[0].file_size * m_WWW.progress);
			}
			return total;
		}
	}
	
	public bool IsLoadData
	{
		get{
			return (m_List.Count > 0)? true : false;
		}
	}

	public bool IsLoad
	{
		get{
			return (m_Proc.Func != null)? true : false;
		}
	}
	
	public bool IsError
	{
		get{
			return m_Error;
		}
	}
	
	public void Clear()
	{
		StopAllCoroutines();
		Dispose();
		m_Error		= false;
		m_List.Clear();
		m_Proc.Func = null;
	}
	
	public void LoadStart()
	{
		if (m_List.Count <= 0) return;
		if (m_Proc.Func != null) return;
		m_Proc.Func = Init;

		// m_Error is reset only when a run actually starts.
		m_Error = false;
	}
	
	public void AddLoad(DownloadData data)
	{
		if (data == null) return;
        m_List.Add(data);
	}

	private IEnumerator Load( DownloadData data )
	{ 
		string FilePath = ABD.GetWWWDataPath() + data.path + data.file + "." + data.ext;
		if(string.Compare(data.type, "rawdata") != 0) FilePath += ".unity3d";
		Dispose();
		m_WWW = new UnityEngine.WWW(FilePath);
		m_WWW.threadPriority = ThreadPriority.High;
		data.state = DownloadData.STATE.LOADING;
		yield return m_WWW;
		
		if(m_WWW != null && m_WWW.error == null)
		{
			if(string.Compare(data.type, "rawdata") == 0){
				data.bytes = m_WWW.bytes;
				data.state = DownloadData.STATE.LOADED;
			}else{
				data.asset = m_WWW.assetBundle;
				data.state = DownloadData.STATE.LOADED;
			}

			// The callback is cleared after the call so that it fires only once per load.
			if( data.dlgt != null )
			{
				data.dlgt( data );
				data.dlgt = null;
			}
			m_Proc.FuncExec = Success;
		}
		else if(m_WWW == null)
		{
			// A missing WWW and a WWW error both end as LOAD_ERROR and stop the routine.
			data.state = DownloadData.STATE.LOAD_ERROR;
			m_Proc.FuncExec = Error;
		}
		else if(m_WWW.error != null)
		{
			data.state = DownloadData.STATE.LOAD_ERROR;
			m_Proc.FuncExec = Error;
		}
		yield break;
	}
	
    void LoadImmediate(DownloadData data)
    {
		// Reads from ABD.GetFileLoadPath, not the WWW path that Load uses. A read failure marks
		// the entry and stops the routine without touching the asset.
		string FilePath = ABD.GetFileLoadPath() + data.path + data.file + "." + data.ext;
        if(string.Compare(data.type, "rawdata") != 0) FilePath += ".unity3d";

        byte[] bytes;
        try { bytes = File.ReadAllBytes(FilePath); }
        catch (System.Exception)
        {
            data.state = DownloadData.STATE.LOAD_ERROR;
            m_Proc.FuncExec = Error;
            return;
        }

        if (string.Compare(data.type, "rawdata") == 0)
        {
            data.bytes = bytes;
            data.state = DownloadData.STATE.LOADED;
        }
        else
        {
            data.asset = AssetBundle.CreateFromMemoryImmediate(bytes);
            data.state = DownloadData.STATE.LOADED;
        }

        if (data.dlgt != null)
        {
            data.dlgt(data);
            data.dlgt = null;
        }
        bytes = null;

        m_Proc.FuncExec = Success;
    }	
}
