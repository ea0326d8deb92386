//-----------------------------------------------------------------------------
// 再配置中に使用するtempファイルクラス
//-----------------------------------------------------------------------------
using UnityEngine;
using System;
using System.IO;

/// <summary>
/// Manages the shared work folder during a session. At Start it clears old work files, writes a
/// lock file and creates a temp directory. At quit it saves the formation data, copies results into
/// the project when needed, and removes what it created.
/// </summary>
public class EditFileManager : MonoBehaviour
{
    /// <summary>
    /// This path is relative to the process's working directory, and every work file and the temp
    /// directory live under it.
    /// </summary>
    const string WORK_PATH = "../../tools/Convert/Tool/temp/";
    const string CONST_PATH = "/Download/Data/GameConst/";
    const string SOURCE_PATH = "/Editor/Convert/Source/";

    const string LOCK_FILE = "tool.lock";
    const string PLACEMENT_CS = "ship_placement_data.cs";
    const string PLACEMENT_TXT = "placement_data.txt";
    const string UNIT_CS = "unit_data.cs";
    const string UNIT_TXT = "unit_data.txt";

    /// <summary>
    /// This is static, so other code can find the session's temp directory. It stays null until
    /// Start runs.
    /// </summary>
    public static string FORMATION_TMP_DIR;

    void Start()
    {
        // Leftovers from an earlier run are deleted before the new lock is written, so the delete
        // does not remove the fresh lock.
        DeleteWorkFile();
        CreateLockFile();
        CreateFormationTmpDir();
    }

    void CreateLockFile()
    {
        CreateFile(WORK_PATH + LOCK_FILE);
    }

    void CreateFile(string file_path)
    {
        // File.Create makes an empty file, or truncates an existing one, and the using block
        // releases the handle.
        using (FileStream fs = File.Create(file_path))
        {
            if (fs != null)
                fs.Close();
        }
    }

    void CreateFormationTmpDir()
    {
        // The name has one-second resolution, so two starts within the same second share one
        // directory.
        string dir_name = DateTime.Now.ToString("yyyyMMddHHmmss");
        FORMATION_TMP_DIR = WORK_PATH + dir_name;

        Directory.CreateDirectory(FORMATION_TMP_DIR);
    }

    void DeleteWorkFile()
    {
        DeleteFile(WORK_PATH + LOCK_FILE);

        DeleteFile(WORK_PATH + PLACEMENT_CS);
        DeleteFile(WORK_PATH + PLACEMENT_TXT);

        DeleteFile(WORK_PATH + UNIT_CS);
        DeleteFile(WORK_PATH + UNIT_TXT);
    }

    void DeleteFile(string file_path)
    {
        if (File.Exists(file_path))
        {
            File.Delete(file_path);
        }
    }

    public void CopyTxtFile()
    {
        // Both text files are copied into Application.dataPath + CONST_PATH, replacing any
        // existing copies. A source that does not exist is skipped.
        CopyFile(WORK_PATH + PLACEMENT_TXT, Application.dataPath + CONST_PATH + PLACEMENT_TXT);
        CopyFile(WORK_PATH + UNIT_TXT, Application.dataPath + CONST_PATH + UNIT_TXT);
    }

    void CopyCsFile()
    {
        CopyFile(WORK_PATH + PLACEMENT_CS, Application.dataPath + SOURCE_PATH + PLACEMENT_CS);
        CopyFile(WORK_PATH + UNIT_CS, Application.dataPath + SOURCE_PATH + UNIT_CS);
    }

    void CopyFile(string src_path, string dest_path)
    {
        if (File.Exists(src_path))
        {
            // The true argument lets the copy overwrite an existing destination.
            File.Copy(src_path, dest_path, true);
        }
    }

    void OnApplicationQuit()
    {
        // Formation data is written first. The copies happen only when IsReloaed is set, because
        // they read the work files.
        EditMain.Instance.FleetSetMng.WriteFormationData();
        if (EditMain.Instance.IsReloaed)
        {
            CopyTxtFile();
            CopyCsFile();
        }

        // The work files and the lock are deleted only after the copies, since the copies read
        // from them.
        DeleteWorkFile();

        // The recursive delete removes the timestamped directory together with everything inside
        // it.
        Directory.Delete(FORMATION_TMP_DIR, true);
    }
}
