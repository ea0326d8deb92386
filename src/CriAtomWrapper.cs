/*
 * Wraps the CRI Atom audio library: it registers the shared ACF file once, loads and unloads BGM
 * and SE cue sheets by name, and sets volume and mute per category. Sound files are looked up
 * under a fixed download folder plus an Android subfolder. Each cue sheet is registered under the
 * bare file name, which is also the key used to unload it. SetCurrentVolume copies the saved
 * option values into the SE and BGM categories.
 */
using UnityEngine;

public class CriAtomWrapper
{
	private const string DATA_PATH = "Assets/Download/Sounds/";
	private const string EXT_ACB = ".acb";
	private const string EXT_AWB = ".awb";

	/// <summary>
	/// OSで分けるため
	/// </summary>
	private static string ENVNAME
	{
		get
		{
			return "Android/";
		}
	}

	/// <summary>
	/// Set only once the ACF file has been found and registered, so if the file is missing a later
	/// call tries again.
	/// </summary>
	private static bool mInitialiazed = false;

	/// <summary>
	/// 管理ファイルを読み込む
	/// </summary>
	public static bool InitializeACF()
	{
		if (!mInitialiazed)
		{
			var fullpath = ResourceLoader.GetRawFilePath(DATA_PATH + "Jack_Audio.acf");
			if (System.IO.File.Exists(fullpath))
			{
				// 登録
				CriAtomEx.RegisterAcf(null, fullpath);
				mInitialiazed = true;
			}
		}
		return mInitialiazed;
	}

	/// <summary>
	/// 音量をセット
	/// </summary>
	public static void SetCurrentVolume()
	{
        SetSEMute(!OptionContext.enableSE);
        // Scales the stored volume into 0 to 1; for example, volumeSE 5 with VOLUME_MAX 10 gives
        // 0.5. The float casts stop the division from truncating when the values are integers.
        SetSEVolume((float)OptionContext.volumeSE / (float)OptionContext.VOLUME_MAX);
        SetBGMMute(!OptionContext.enableBGM);
        SetBGMVolume((float)OptionContext.volumeBGM / (float)OptionContext.VOLUME_MAX);
	}

	/// <summary>
	/// BGMを1つ読み込む
	/// </summary>
	public static bool LoadBGM(string bgm_name)
	{
		string fileName = bgm_name;
		string pathAcb = DATA_PATH + "Bgm/" + ENVNAME + fileName + EXT_ACB;
		string pathAwb = DATA_PATH + "Bgm/" + ENVNAME + fileName + EXT_AWB;

		// The ACB path is checked against ABD's record first; if there is no record, or the file
		// is not present, registration is skipped.
		var data = ABD.GetDataFullPath(pathAcb);
		if (data != null)
		{
			data.CheckState();
			if (data.Exists)
			{
				// An already registered sheet is skipped, so loading the same name more than once
				// does no harm.
				if (CriAtom.GetCueSheet( fileName ) == null)
				{
					var fullpathAcb = ResourceLoader.GetRawFilePath( pathAcb );
					var fullpathAwb = ResourceLoader.GetRawFilePath( pathAwb );
					CriAtom.AddCueSheet( fileName , fullpathAcb , fullpathAwb );
				}
			}
		}
		// True whenever a sheet with this name is registered, including one loaded earlier, even
		// if the file check above failed this time.
		return (CriAtom.GetCueSheet(fileName) != null);
	}

	/// <summary>
	/// BGMを1つ破棄する
	/// </summary>
	public static void UnloadBGM(string bgm_name)
	{
		string fileName = bgm_name;
		CriAtom.RemoveCueSheet( fileName );
	}

	/// <summary>
	/// SEを1つ読み込む
	/// </summary>
	public static bool LoadSE(string se_name)
	{
		string fileName = se_name;
		// Same flow as LoadBGM, but using the Se folder.
		string pathAcb = DATA_PATH + "Se/" + ENVNAME + fileName + EXT_ACB;
		string pathAwb = DATA_PATH + "Se/" + ENVNAME + fileName + EXT_AWB;

		var data = ABD.GetDataFullPath(pathAcb);
		if (data != null)
		{
			data.CheckState();
			if (data.Exists)
			{
				if (CriAtom.GetCueSheet(fileName) == null)
				{
					var fullpathAcb = ResourceLoader.GetRawFilePath(pathAcb);
					var fullpathAwb = ResourceLoader.GetRawFilePath(pathAwb);
					CriAtom.AddCueSheet(fileName, fullpathAcb, fullpathAwb);
				}
			}
		}
		return (CriAtom.GetCueSheet(fileName) != null);
	}

	/// <summary>
	/// SEを1つ破棄する
	/// </summary>
	public static void UnloadSE(string se_name)
	{
		string fileName = se_name;
		CriAtom.RemoveCueSheet(fileName);
	}

	/// <summary>
	/// SEの音量
	/// </summary>
	public static void SetSEVolume(float volume)
	{
		CriAtomExCategory.SetVolume("SE", volume);
	}

	/// <summary>
	/// BGMの音量
	/// </summary>
	public static void SetBGMVolume(float volume)
	{
		CriAtomExCategory.SetVolume("BGM", volume);
	}

	/// <summary>
	/// SEのミュート
	/// </summary>
	public static void SetSEMute(bool mute)
	{
		CriAtomExCategory.Mute("SE", mute);
	}

	/// <summary>
	/// BGMのミュート
	/// </summary>
	public static void SetBGMMute(bool mute)
	{
		CriAtomExCategory.Mute("BGM", mute);
	}
}
