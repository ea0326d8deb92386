/*
 * Coordinates asset bundle loading for scenes and for direct requests. Load and Unload map a scene
 * name to a routine that queues DownloadData by file, directory, category or tag, and
 * LoadStorageOrDownloadStart then starts AssetBundleDownload and AssetBundleLoad together. Each
 * queued item is offered to the downloader first and goes to the loader when the downloader
 * declines it. Static mode and success flags are reset when a batch starts and set by
 * CallbackDownload and CallbackLoad; callers poll them through IsDone and IsSuccess, and the
 * WaitForLoad coroutines spin on IsDone. Unloading passes data to AssetBundleData.AddUnload and
 * then, in most scene routines, calls AssetBundleData.UnloadExec.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;

using UnityEngine;

public class AssetBundleManager : SingletonBase<AssetBundleManager>
{
    /// <summary>
    /// True only when neither phase is in Loading. Both modes start as Wait, so this is also true
    /// before any batch has been started.
    /// </summary>
    public static bool IsDone
    {
        get
        {
            return m_DownloadMode == Mode.Wait && m_LoadMode == Mode.Wait;
        }
    }

    /// <summary>
    /// Both flags are cleared by LoadStorageOrDownloadStart and set to true only in the completion
    /// callbacks, so this value is meaningful only after IsDone turns true.
    /// </summary>
    public static bool IsSuccess
    {
        get
        {
            return m_DownloadSuccess && m_LoadSuccess;
        }
    }

    /// <summary>
    /// One mode per phase. A mode becomes Loading when its Start call returns true, and it returns
    /// to Wait in its callback or through Abort or Complete.
    /// </summary>
    static Mode m_DownloadMode = Mode.Wait;
    static Mode m_LoadMode = Mode.Wait;

    /// <summary>
    /// Cleared at the start of every batch. Only CallbackDownload and CallbackLoad can make them
    /// true.
    /// </summary>
    static bool m_DownloadSuccess;
    static bool m_LoadSuccess;
    
    static System.Action m_RetryDelegate;
    public static System.Action RetryDelegate
    { set { m_RetryDelegate = value; } get { return m_RetryDelegate; } }

    /// <summary>
    /// Invoked first in CallbackDownload on any download exception, before the error dialog is
    /// requested. Cleared when the singleton is destroyed.
    /// </summary>
    static System.Action m_ErrorDelegate;
    public static System.Action ErrorDelegate
    { set { m_ErrorDelegate = value; } get { return m_ErrorDelegate; } }

    /// <summary>
    /// Starts true and can only be switched off, in OnSingletonAwake. While it is false,
    /// expect_cache requests are never written onto DownloadData.
    /// </summary>
    private static bool m_enable_cache = true;
    public static bool EnableCache { get { return m_enable_cache; } }

    /// <summary>
    /// Queues one file and starts both phases. When LoadFile reports that neither phase is running,
    /// the coroutine ends without yielding; otherwise it yields one frame at a time until IsDone.
    /// Because IsDone is global, it also waits for any other batch that is in flight.
    /// </summary>
    public static IEnumerator WaitForLoad(string path, bool expect_cache = false)
    {
        if (LoadFile(path, expect_cache))
        {
            while (!IsDone)
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Same as the single-path version, except that all paths are queued before a single start
    /// call.
    /// </summary>
    public static IEnumerator WaitForLoad(string[] paths, bool expect_cache = false)
    {
        if (LoadFile(paths, expect_cache))
        {
            while (!IsDone)
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Drains WaitForLoad, yielding null each frame, and then yields ResourceLoader.Load cast with
    /// as, which gives null when the object is not a T. The caller's last Current value is the
    /// asset.
    /// </summary>
    public static IEnumerator<T> LoadAsset<T>(string path, bool expect_cache = false) where T : UnityEngine.Object
    {
        IEnumerator itr = WaitForLoad(path, expect_cache);

        while (itr.MoveNext())
            yield return null;

        yield return ResourceLoader.Load(path) as T;
    }

    /// <summary>
    /// Set from Time.realtimeSinceStartup just before the load phase starts. CallbackLoad turns the
    /// elapsed seconds into the millisecond text stored in m_LoadTimeText.
    /// </summary>
    static double m_LoadStartTime = 0;
    public static string m_LoadTimeText;

    // Load.
    public static bool Load(string scene, Dictionary<string, object> args)
    {
        // Returns whatever the scene routine returns. Title and opening always return true without
        // queuing anything, the four map-type scenes share LoadMap, and an unknown scene returns
        // false.
        switch (scene)
        {
            case "common_load":
                return LoadCommonLoad(args);

            case "title":
                return LoadTitle(args);

            case "battle":
                return LoadBattle(args);

            case "map":
            case "event_map":
            case "expedition_map":
            case "travel_map":
                return LoadMap(args);

            case "sim":
                return LoadHomeport(args);

            case "drama":
                return LoadDrama(args);

            case "compose":
                return LoadCompose(args);

            case "sim_friend":
                return LoadFriendHome(args);

            case "opening":
                return LoadOpening(args);

            default:
                break;
        }
        return false;
    }

    /// <summary>
    /// Mirrors Load, and an unknown scene does nothing. For drama and compose, args must describe
    /// the same files that were passed to Load so that those files are released.
    /// </summary>
    public static void Unload(string scene, Dictionary<string, object> args)
    {
        switch (scene)
        {
            case "common_load":
                UnloadCommonLoad();
                break;

            case "title":
                UnloadTitle();
                break;
                
            case "battle":
                UnloadBattle();
                break;

            case "map":
            case "event_map":
            case "expedition_map":
            case "travel_map":
                UnloadMap();
                break;

            case "sim":
                UnloadHomeport(args);
                break;

            case "drama":
                UnloadDrama(args);
                break;

            case "compose":
                UnloadCompose(args);
                break;

            case "sim_friend":
                UnloadFriendHome(args);
                break;

            case "opening":
                UnloadOpening(args);
                break;
        }
    }

    /// <summary>
    /// Queues the const and common categories without expect_cache, then starts with the indicator
    /// off. The download callback is routed through CallbackDownloadCommonLoad.
    /// </summary>
    public static bool LoadCommonLoad(Dictionary<string, object> args)
    {
        LoadStorageOrDownloadCategory("const", false);
        LoadStorageOrDownloadCategory("common", false);
        return LoadStorageOrDownloadStart(new System.Action<System.Exception>(CallbackDownloadCommonLoad), CallbackLoad, false);
    }

    public static void UnloadCommonLoad()
    {
    }

    /// <summary>
    /// Its success branch is empty, so every outcome is forwarded unchanged to CallbackDownload.
    /// </summary>
    static void CallbackDownloadCommonLoad(System.Exception exception)
    {
        if (exception == null)
        {
        }

        CallbackDownload(exception);
    }

    // Title.
    public static bool LoadTitle(Dictionary<string, object> args)
    {
        return true;
    }

    public static void UnloadTitle()
    {
    }

    // Battle.
    public static bool LoadBattle(Dictionary<string, object> args)
    {
        // Adds no data of its own and only makes the start call.
        return LoadStorageOrDownloadStart(CallbackDownload, CallbackLoad, false);
    }

    public static void UnloadBattle()
    {
        UnloadExec();
    }

    // Map.
    public static bool LoadMap(Dictionary<string, object> args)
    {
        // Ship assets from MapShip are queued file by file, and the shared map category after
        // them, all with expect_cache, before the single start call.
        foreach (string asset in MapShip.GetAssetsPath())
        {
            LoadStorageOrDownloadFile(asset, true);
        }

        LoadStorageOrDownloadCategory("map", true);    // Common tex / mesh / battle.

        return LoadStorageOrDownloadStart(CallbackDownload, CallbackLoad, false);
    }

    /// <summary>
    /// Releases the same ship list and category that LoadMap queued, so MapShip.GetAssetsPath must
    /// return the same paths at unload time.
    /// </summary>
    public static void UnloadMap()
    {
        foreach (string asset in MapShip.GetAssetsPath())
        {
            UnloadFile(asset);
        }

        UnloadCategory("map");    // Common tex / mesh / battle.

        UnloadExec();
    }

    public static bool LoadHomeport(Dictionary<string, object> args)
    {
        // Values that are not a List<string> are skipped. Each list is queued with expect_cache.
        foreach (var pair in SimMain.GetAssetBundleLoadList())
        {
            var list = pair.Value as List<string>;
            if (list != null)
            {
                LoadStorageOrDownloadFile(list.ToArray(), true);
            }
        }

        return LoadStorageOrDownloadStart(CallbackDownload, CallbackLoad, false);
    }

    public static void UnloadHomeport(Dictionary<string, object> args)
    {
        // Each value in the unload list is expected to be a List<string>, because the cast result
        // is iterated directly. DisposeAssetBundleList runs only after every file has been queued.
        foreach (var pair in SimMain.GetAssetBundleUnloadList())
        {
            foreach (string file in pair.Value as List<string>)
            {
                UnloadFile(file);
            }
        }

        SimMain.DisposeAssetBundleList();
        UnloadExec();
    }

    public static bool LoadFriendHome(Dictionary<string, object> args)
    {
        // Same pattern as LoadHomeport, using FriendSimMain's lists.
        foreach (var pair in FriendSimMain.GetAssetBundleLoadList())
        {
            var list = pair.Value as List<string>;
            if (list != null)
            {
                LoadStorageOrDownloadFile(list.ToArray(), true);
            }
        }
        return LoadStorageOrDownloadStart(CallbackDownload, CallbackLoad, false);
    }

    public static void UnloadFriendHome(Dictionary<string, object> args)
    {
        foreach (var pair in FriendSimMain.GetAssetBundleUnloadList())
        {
            foreach (string file in pair.Value as List<string>)
            {
                UnloadFile(file);
            }
        }
        FriendSimMain.DisposeAssetBundleList();
        UnloadExec();
    }

    // Opening.
    public static bool LoadOpening(Dictionary<string, object> args)
    {
        return true;
    }

    public static void UnloadOpening(Dictionary<string, object> args)
    {
        UnloadCategory("opening");
    }
    
    static bool LoadDrama(Dictionary<string, object> args)
    {
        // args must hold an IEnumerator<string> under the string.Empty key. It is drained to queue
        // each file without expect_cache, and the start call uses indicator false and single
        // false.
        var itr = (IEnumerator<string>)args[string.Empty];

        while (itr.MoveNext())
        {
            LoadStorageOrDownloadFile(itr.Current, false);
        }

        return LoadStorageOrDownloadStart(CallbackDownload, CallbackLoad, false, false);
    }

    static void UnloadDrama(Dictionary<string, object> args)
    {
        // Reads the enumerator from the same key and queues each file it yields for unload before
        // UnloadExec.
        var itr = (IEnumerator<string>)args[string.Empty];

        while (itr.MoveNext())
        {
            UnloadFile(itr.Current);
        }

        UnloadExec();
    }

    static bool LoadCompose(Dictionary<string, object> args)
    {
        // Only the keys of args are used, as file paths; the values are ignored.
        foreach (string path in args.Keys)
        {
            LoadStorageOrDownloadFile(path, true);
        }

        return LoadStorageOrDownloadStart(CallbackDownload, CallbackLoad, false);
    }

    static void UnloadCompose(Dictionary<string, object> args)
    {
        foreach (string path in args.Keys)
        {
            UnloadFile(path);
        }

        UnloadExec();
    }

	// LoadStorageOrDownload.
    public static bool LoadFile(string[] paths, bool expect_cache = false)
    {
        // Queues every path and then makes one start call with the indicator on. The result, true
        // when either phase entered Loading, is what WaitForLoad checks before it polls.
        foreach (string path in paths)
        {
            LoadStorageOrDownloadFile(path, expect_cache);
        }

        return LoadStorageOrDownloadStart(CallbackDownload, CallbackLoad, true, false);
    }

    public static bool LoadFile(string path, bool expect_cache)
    {
        // Single-path form that uses the same start arguments.
        LoadStorageOrDownloadFile(path, expect_cache);

        return LoadStorageOrDownloadStart(CallbackDownload, CallbackLoad, true, false);
    }
	
    public static bool LoadStorageOrDownloadStart()
    {
        // Starts whatever has been queued, using the default callbacks and the indicator on. It
        // serves callers that queue through the LoadStorageOrDownload methods directly.
        return LoadStorageOrDownloadStart(CallbackDownload, CallbackLoad, true, false);
    }

    public static void Abort()
    {
        // Aborts both workers and forces both modes to Wait, which makes IsDone true. The success
        // flags are left as they were.
        AssetBundleDownload.Instance.Abort();
        AssetBundleLoad.Instance.Abort();

        m_DownloadMode = Mode.Wait;
        m_LoadMode = Mode.Wait;
    }

    public static void Complete()
    {
        // Forces both modes to Wait without touching the workers or the success flags.
        m_DownloadMode = Mode.Wait;
        m_LoadMode = Mode.Wait;
    }

    protected override void OnSingletonAwake()
    {
        // Cache use is switched off once, at singleton awake, when Memory.TotalMemory() is at or
        // below 1024 * 1024.
        if (Memory.TotalMemory() <= 1024 * 1024)    // 低機種.
        {
            m_enable_cache = false;
        }
    }

    protected override void OnSingletonDestroy()
    {
        // Clears both delegates when the singleton is destroyed.
        m_RetryDelegate = null;
        m_ErrorDelegate = null;
    }

    public static void LoadStorageOrDownload(DownloadData data, bool expect_cache)
    {
        // Null data is ignored.
        if (data == null)
        {
            return;
        }

        // expect_cache is written only when both the global flag and the argument are true, so a
        // false argument never clears a flag already set on the data.
        if (m_enable_cache && expect_cache)
        {
            data.expect_cache = expect_cache;
        }

        // The downloader is tried first. When AddDownload returns false, the data goes straight to
        // the loader queue.
        if (!AssetBundleDownload.Instance.AddDownload(data, immediate: true, dlgt: null))
        {
            AssetBundleLoad.Instance.AddLoad(data);
        }
    }

    public static void LoadStorageOrDownloadFile(string file, bool expect_cache)
    {
        // Nothing is queued while ResourceLoader.NeedDownloadData is false. Otherwise the file is
        // resolved to its DownloadData through ABD.GetDataFullPath.
        if (!ResourceLoader.NeedDownloadData)
        {
            return;
        }

        LoadStorageOrDownload(ABD.GetDataFullPath(file), expect_cache);
    }

    public static void LoadStorageOrDownloadFile(string[] files, bool expect_cache)
    {
        // A null array is ignored, and each element is handled by the single-file form.
        if (files == null)
        {
            return;
        }

        for (int i = 0; i < files.Length; ++i)
        {
            LoadStorageOrDownloadFile(files[i], expect_cache);
        }
    }

    public static void LoadStorageOrDownloadDirectory(string path, bool expect_cache)
    {
        if (!ResourceLoader.NeedDownloadData)
        {
            return;
        }

        // Queues every entry listed under this path in ABD.DirectoryDictionary.
        foreach (var data in ABD.DirectoryDictionary[path])
        {
            LoadStorageOrDownload(data, expect_cache);
        }
    }

    public static void LoadStorageOrDownloadDirectory(string[] paths, bool expect_cache)
    {
        if (paths == null)
        {
            return;
        }

        for (int i = 0; i < paths.Length; ++i)
        {
            LoadStorageOrDownloadDirectory(paths[i], expect_cache);
        }
    }
 
    public static void LoadStorageOrDownloadCategory(string category, bool expect_cache)
    {
        if (!ResourceLoader.NeedDownloadData)
        {
            return;
        }

        // Queues every entry listed under this category in ABD.CategoryDictionary.
        foreach (var data in ABD.CategoryDictionary[category])
        {
            LoadStorageOrDownload(data, expect_cache);
        }
    }

    public static void LoadStorageOrDownloadCategory(string[] categories, bool expect_cache)
    {
        if (categories == null)
        {
            return;
        }

        for (int i = 0; i < categories.Length; ++i)
        {
            LoadStorageOrDownloadCategory(categories[i], expect_cache);
        }
    }
    
    public static void LoadStorageOrDownloadTag(string tag, bool expect_cache)
    {
        if (!ResourceLoader.NeedDownloadData)
        {
            return;
        }

        // Queues every entry listed under this tag in ABD.TagDictionary.
        foreach (var data in ABD.TagDictionary[tag])
        {
            LoadStorageOrDownload(data, expect_cache);
        }
    }
    
    public static void LoadStorageOrDownloadCategoryTag(string category, string tag, bool expect_cache)
    {
        if (!ResourceLoader.NeedDownloadData)
        {
            return;
        }

        foreach (var data in ABD.TagDictionary[tag])
        {
            // Keeps only the tag's entries whose category equals the argument under
            // string.Compare, which is culture-sensitive and case-sensitive. For example, with tag
            // entries in categories map and common and category map, only the map ones are queued.
            if (string.Compare(data.category, category) != 0)
            {
                continue;
            }

            LoadStorageOrDownload(data, expect_cache);
        }
    }

    public static bool LoadStorageOrDownloadStart(System.Action<System.Exception> download, System.Action<bool> load, bool indicator)
    {
        // Three-argument form, with single false.
        return LoadStorageOrDownloadStart(download, load, indicator, false);
    }

    public static bool LoadStorageOrDownloadStart(System.Action<System.Exception> download, System.Action<bool> load, bool indicator, bool single)
    {
        // Each success flag is cleared just before its phase starts. A phase whose Start call
        // returns false keeps its current mode.
        m_DownloadSuccess = false;

        // Every download start passes enableRetry true.
        if (AssetBundleDownload.Instance.DownloadStart(download, indicator, enableRetry: true))    // リトライを繰り返し続ける.
        {
            m_DownloadMode = Mode.Loading;
        }

        m_LoadSuccess = false;

        m_LoadStartTime = Time.realtimeSinceStartup;

        if (AssetBundleLoad.Instance.LoadStart(load, /*unload*/false, single))
        {
            m_LoadMode = Mode.Loading;
        }

        // True if either phase is Loading afterwards. For example, a download that started with a
        // declined load still returns true.
        return (m_DownloadMode == Mode.Loading) || (m_LoadMode == Mode.Loading);
    }

    // Unload.
    public static void Unload(DownloadData data)
    {
        AssetBundleData.AddUnload(data);
    }

    public static void UnloadFile(string file)
    {
        if (!ResourceLoader.NeedDownloadData)
        {
            return;
        }

        // Uses the same NeedDownloadData gate as the load side.
        Unload(ABD.GetDataFullPath(file));
    }

    public static void UnloadFile(string[] files)
    {
        // A null array is ignored, and null elements are skipped.
        if (files == null)
        {
            return;
        }

        for (int i = 0; i < files.Length; ++i)
        {
            if (files[i] == null)
            {
                continue;
            }
            UnloadFile(files[i]);
        }
    }

    public static void UnloadDirectory(string path)
    {
        if (!ResourceLoader.NeedDownloadData)
        {
            return;
        }

        // Unloads every entry listed under this path.
        foreach (var data in ABD.DirectoryDictionary[path])
        {
            Unload(data);
        }
    }

    public static void UnloadDirectory(string[] paths)
    {
        if (paths == null)
        {
            return;
        }

        for (int i = 0; i < paths.Length; ++i)
        {
            UnloadDirectory(paths[i]);
        }
    }

    public static void UnloadCategory(string category)
    {
        if (!ResourceLoader.NeedDownloadData)
        {
            return;
        }

        // Unloads every entry listed under this category.
        foreach (var data in ABD.CategoryDictionary[category])
        {
            Unload(data);
        }
    }

    public static void UnloadCategory(string[] categories)
    {
        if (categories == null)
        {
            return;
        }

        for (int i = 0; i < categories.Length; ++i)
        {
            UnloadCategory(categories[i]);
        }
    }

    public static void UnloadTag(string tag)
    {
        if (!ResourceLoader.NeedDownloadData)
        {
            return;
        }

        foreach (var data in ABD.TagDictionary[tag])
        {
            Unload(data);
        }
    }
    
    public static void UnloadCategoryTag(string category, string tag)
    {
        if (!ResourceLoader.NeedDownloadData)
        {
            return;
        }

        // Uses the same category filter as LoadStorageOrDownloadCategoryTag.
        foreach (var data in ABD.TagDictionary[tag])
        {
            if (string.Compare(data.category, category) != 0)
            {
                continue;
            }

            Unload(data);
        }
    }

    public static void UnloadExec()
    {
        // Passes true to AssetBundleData.UnloadExec. Scene unload routines call this after queuing
        // their files.
        AssetBundleData.UnloadExec(true);
    }

    static void CallbackDownload(System.Exception exception)
    {
        // On success, marks the download phase done. On failure the mode stays Loading, so IsDone
        // stays false until a retry succeeds or Abort or Complete runs.
        if (exception == null)
        {
            m_DownloadSuccess = true;
            m_DownloadMode = Mode.Wait;
        }
        else
        {
            if (m_ErrorDelegate != null)
                m_ErrorDelegate();

            var extended_exception = exception as AssetBundleDownloadException;
            var ioexception = exception as System.IO.IOException;

            // IO failures, meaning a raw IOException or a download exception tagged FILEIO, get a
            // dialog with no retry action.
            if ((ioexception != null) || ((extended_exception != null) && (extended_exception.errorCode == AssetBundleDownloadException.ERRORCODE.FILEIO)))
            {
                // A raw IOException is rewrapped so that the dialog always receives an
                // AssetBundleDownloadException with the FILEIO code.
                if (ioexception != null)
                    exception = new AssetBundleDownloadException(ioexception.Message, AssetBundleDownloadException.ERRORCODE.FILEIO);

                NetworkExceptionDialog.Request(NetworkExceptionDialog.CALLER_ID.ABMGR_DL, exception, null, null);
            }
            else
            {
                // Any other error is flagged retry and shown with a retry button, which calls
                // RetryDownload with this same callback.
                if (extended_exception != null)
                    extended_exception.retry = true;

                NetworkExceptionDialog.Request(NetworkExceptionDialog.CALLER_ID.ABMGR_DL,
                    exception,
                    () => { AssetBundleDownload.Instance.RetryDownload(CallbackDownload); },
                    Localization.Get("ERROR_BUTTON_RETRY"));            
            }

        }
    }

    static void CallbackLoad(bool success)
    {
        // Records the elapsed time in milliseconds. For example, a start at 10.0 s and a callback
        // at 10.25 s give a text ending in 250ms.
        m_LoadTimeText = "AssetBundle Loading Time = " + ((Time.realtimeSinceStartup - m_LoadStartTime) * 1000.0) + "ms";

        // Stores the loader's result and returns the load mode to Wait.
        m_LoadSuccess = success;
        m_LoadMode = Mode.Wait;
    }

    /// <summary>
    /// Phase state. Loading is set only when a Start call returns true.
    /// </summary>
    enum Mode
    {
        Wait,
        Loading,
    }
}
