/*
 * Singleton that collects DownloadData entries to load from local storage and spreads them over up
 * to eight AssetBundleLoadRoutine components on its GameObject. Callers queue entries through the
 * AddLoad family, which redirects to packs, refuses acf and acb, checks the cache and counts
 * references. They then call LoadStart to hand the queued entries to the routines. Once
 * AssetBundleData is complete, Update polls the routines. When none is still loading, or one
 * reports an error, EndProcess resets everything and the stored callback receives true on success.
 */
using UnityEngine;
using System.Collections.Generic;

///////////////////////////////////////////////////////////////////////////////////////

public class AssetBundleLoad : MonoBehaviour
{
    /// <summary>
    /// Upper bound on parallel routines and the width of the round-robin in LoadStart.
    /// </summary>
    private const int LOAD_ROUTINE_NUM = 8;
    private static AssetBundleLoad m_Instance = null;

    private List<DownloadData> m_List       = new List<DownloadData>();
    private AssetBundleLoadRoutine[] m_Routine = new AssetBundleLoadRoutine[LOAD_ROUTINE_NUM];
    private bool m_Error = false;
    private bool m_Loading  = false;
    /// <summary>
    /// Number of m_List entries already handed to routines, so a later LoadStart only dispatches
    /// entries queued since then.
    /// </summary>
    private int m_Index = 0;
    private bool m_Indicator = false;
    private int m_RoutineIndex    = 0;
    private System.Action<bool> m_LoadDelegate = null;

    public static AssetBundleLoad Instance{
        get{ return m_Instance; }
    }

    void Awake(){
        // A second instance leaves the first as Instance and stays active without replacing it.
        if (m_Instance != null) return;
            m_Instance = this;
    }

    void Start(){}

    void Update(){
        if (!AssetBundleData.Instance.IsComplete) return;	// AssetBundleデータ初期化中
        if (!m_Loading) return;

        bool dist = false;
        for (int i = 0; i < m_Routine.Length; i++)
        {
            if (m_Routine[i] == null) continue;
            // The first routine error ends the whole load at once, even while others are still
            // loading, because EndProcess clears every routine.
            if (m_Routine[i].IsError)
            { 
                m_Error = true;
                dist = false;
                break;
            }
            if (m_Routine[i].IsLoad) dist = true;
        }
        if (!dist)
        {
            EndProcess();
            if (m_LoadDelegate != null)
            {
                m_LoadDelegate(!m_Error);
                m_LoadDelegate = null;
            }
        }
    }

    //	読み込みの異常終了関数
    public void Abort()
    {
        EndProcess();
    }

    //	読み込み終了共通関数
    private void EndProcess()
    {
        m_Loading	   = false;
        m_List.Clear();
        m_Index		   = 0;
        m_RoutineIndex = 0;
        if(m_Indicator){
            SystemFunction.ShowIndicator(false, Spinner.Msg.Loading);
            m_Indicator = false;
        }
        for (int i = 0; i < m_Routine.Length; i++)
        {
            if (m_Routine[i] == null) continue;
            m_Routine[i].Clear();
        }
    }

    public bool LoadStart()
    {
        return LoadStart(null);
    }

    public bool LoadStart(System.Action<bool> dlgt)
    {
        return LoadStart(dlgt, false);
    }

    public bool LoadStart(System.Action<bool> dlgt, bool indicator)
    {
        return LoadStart(dlgt, indicator, false);
    }

    public bool LoadStart(System.Action<bool> dlgt, bool indicator, bool single)
    {
        // Returns false when nothing has been queued beyond m_Index.
        if (m_List.Count <= 0 || m_Index >= m_List.Count) return false;
        m_Loading = true;
        m_Error   = false;
        if (indicator && !m_Indicator)
        {
            m_Indicator = true;
            SystemFunction.ShowIndicator(true, Spinner.Msg.Loading);
        }
        while (m_Index < m_List.Count)
        {
            DownloadData data = m_List[m_Index++];
            if (single)
            {
                if (m_Routine[0] == null)
                    m_Routine[0] = gameObject.AddComponent<AssetBundleLoadRoutine>();
                m_Routine[0].AddLoad(data);
            }
            else
            {
                // Round-robin that carries on from the previous call. From a fresh start, ten
                // entries go to routines 0 through 7 and then to 0 and 1 again, and a routine is
                // created only when it first receives an entry.
                m_RoutineIndex = m_RoutineIndex % m_Routine.Length;
                if (m_Routine[m_RoutineIndex] == null)
                    m_Routine[m_RoutineIndex] = gameObject.AddComponent<AssetBundleLoadRoutine>();
                
                m_Routine[m_RoutineIndex].AddLoad(data);
                m_RoutineIndex++;
            }
           
            
           
        }
        // Starts every existing routine. A routine that is already running or has nothing queued
        // ignores the call.
        for (int i = 0; i < m_Routine.Length; i++)
        {
            if (m_Routine[i] == null) continue;
            m_Routine[i].LoadStart();
        }
        // Callbacks are combined, so every LoadStart caller during one load receives the final
        // result.
        if (dlgt != null) m_LoadDelegate += dlgt;
        return true;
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
            return m_Loading;
        }
    }

    public bool IsError
    {
        get{
            return m_Error;
        }
    }
    
    public int TotalCount
    {
        get{
            return m_List.Count;
        }
    }

    public long TotalSize
    {
        get{
            long result = 0;
            foreach( DownloadData data in m_List ){
                result += data.file_size;
            }
            return result;
        }
    }
	
    /// <summary>
    /// Entries finished so far are the queue length minus the entries still held by routines, e.g.
    /// 10 queued with 3 left gives 7.
    /// </summary>
    public int GetCurrentCount()
    {
        if (!IsLoadData) return 0;

        int count = 0;
        for (int i = 0; i < m_Routine.Length; i++)
        {
            if (m_Routine[i] == null) continue;
            count += m_Routine[i].Rest;
        }

        return m_List.Count - count;
    }

    /// <summary>
    /// Sums each routine's 0 to 1 progress, so the result can reach the number of routines rather
    /// than 1.
    /// </summary>
    public float GetProgress()
    {
        if (!IsLoadData) return 0;

        float count = 0.0f;
        for (int i = 0; i < m_Routine.Length; i++)
        {
            if (m_Routine[i] == null) continue;
            count += m_Routine[i].Progress;
        }
        return count;
    }

    public long GetProgressFileSize()
    {
        if (!IsLoadData) return 0;

        long size = 0;
        for (int i = 0; i < m_Routine.Length; i++)
        {
            if (m_Routine[i] == null) continue;
            size += m_Routine[i].ProgressTotalSize;
        }
        return size;
    }

    public bool AddLoad(DownloadData data)
    {
        return AddLoad(data, null);
    }

    public bool AddLoad(DownloadData data, System.Action<DownloadData> dlgt)
    {
        if (data == null) return false;
        // acf and acb entries are refused here, so they never reach a load routine.
        if (string.Compare(data.ext, "acf") == 0 || string.Compare(data.ext, "acb") == 0) return false;
        // An entry that belongs to a pack loads the pack instead and passes on its expect_cache
        // request.
        if (data.pack != null){
            if( data.expect_cache ){
                data.pack.expect_cache = true; 
            }
            return AddLoad(data.pack, dlgt);
        }
        AssetBundleData.CheckCache(data);
        // Every accepted request increments refcount. If the asset is already present the callback
        // runs at once; otherwise it is chained onto data.dlgt and the entry is queued once,
        // however often it is requested.
        if (data.asset != null)
        {
            data.refcount++;
            if (dlgt != null) dlgt(data);
        }
        else
        {
            data.refcount++;
            data.dlgt += dlgt;
            if (!m_List.Contains(data))
            {
                m_List.Add(data);
            }
        }
        return true;
    }

    public void AddLoad(DownloadData[] data)
    {
        if (data == null) return;
        for (int i = 0; i < data.Length; i++)
            AddLoad(data[i]);
    }

    public void AddLoad(List<DownloadData> data)
    {
        if (data == null) return;
        for (int i = 0; i < data.Count; i++)
            AddLoad(data[i]);
    }

    public bool AddLoad(string file)
    {
        return AddLoad(file, null);
    }

    public bool AddLoad(string file, System.Action<DownloadData> dlgt)
    {
        // Names resolve through ABD.GetDataFullPath, and only when ResourceLoader.NeedDownloadData
        // is set; otherwise this returns false.
        if (!ResourceLoader.NeedDownloadData) return false;
        return AddLoad(ABD.GetDataFullPath(file), dlgt);
    }

    public void AddLoad(string[] files)
    {
        if (files == null) return;
        for (int i = 0; i < files.Length; i++)
            AddLoad(files[i]);
    }

    public void AddLoadDirectory(string path)
    {
        if (!ResourceLoader.NeedDownloadData) return;
        AddLoad(ABD.DirectoryDictionary[path]);
    }

    public void AddLoadDirectory(string[] paths)
    {
        if (paths == null) return;
        for (int i = 0; i < paths.Length; i++)
            AddLoadDirectory(paths[i]);
    }

    public void AddLoadCategory(string category)
    {
        if (!ResourceLoader.NeedDownloadData) return;
        AddLoad(ABD.CategoryDictionary[category]);
    }

    public void AddLoadCategory(string[] categories)
    {
        if (categories == null) return;
        for (int i = 0; i < categories.Length; i++)
            AddLoadCategory(categories[i]);
    }

    public void AddLoadTag(string tag)
    {
        if (!ResourceLoader.NeedDownloadData) return;
        AddLoad(ABD.TagDictionary[tag]);
    }

    public void AddLoadCategoryTag(string category, string tag)
    {
        if (!ResourceLoader.NeedDownloadData) return;
        // Narrows the tag's entries to those whose category matches.
        AddLoad(ABD.TagDictionary[tag].FindAll(t => string.Compare(t.category, category) == 0));
    }
}
