using UnityEngine;
using System.IO;

public class ResourceLoader{
	// Resorces以下を利用する引数は、この値からはじめる
	private const string resourcePath_ = "Assets/Resources/";

	public static bool NeedDownloadData{
		get {
#if (!UNITY_EDITOR && UNITY_ANDROID)
			return true;
#else
			// エディタでビルドしたアプリではtrueにする
			DirectoryInfo di = new DirectoryInfo( ABD.GetFileLoadPath() + TextFiles.ROOT );
			return di.Exists;
#endif
		}
	}

	/**
	 * AssetBundle のパスかどうか判定.
	 */
	public static bool IsAssetBundle( string file )
	{
		if (!file.StartsWith (resourcePath_) && NeedDownloadData) 
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// リソースのロード
	/// 内部で IsExits は行わない
	/// </summary>
	public static UnityEngine.Object Load( string file )
	{
		if( file.StartsWith(resourcePath_) )
		{
			string directory = Path.GetDirectoryName(file);
			string tmp_dir = ( !string.IsNullOrEmpty(directory) && directory.Length > resourcePath_.Length ) ? directory.Substring(resourcePath_.Length) : string.Empty;
			string tmp_file = Path.GetFileNameWithoutExtension(file);
			string path = tmp_dir.Length > 0 ? tmp_dir + "/" + tmp_file : tmp_file;
			return Resources.Load( path, typeof(UnityEngine.Object) );
		}
		else
		{
			// Resouces以下じゃない場合はAsset Bundle をチェック
			if (!NeedDownloadData) {
#if UNITY_EDITOR
				// エディタではプロジェクトのファイルを直接読む.
				return Resources.LoadAssetAtPath( file, typeof(UnityEngine.Object) );
#else
				// この経路は無し.
				return null;
#endif
			} else {
				UnityEngine.Object obj = AssetBundleData.Load( file );
				return obj;
			}
		}
	}

	/// <summary>
	/// リソースのロードと生成
	/// </summary>
	public static UnityEngine.Object Instantiate( string file )
	{
		UnityEngine.Object obj = Load( file );
		if( obj == null )
		{
			return null;
		}
		return GameObject.Instantiate( obj );
	}

	public static string GetRawFilePath( string path )
	{
		string str = string.Empty;

		if( path.StartsWith(resourcePath_) )
		{
			string directory = Path.GetDirectoryName(path);
			string tmp_dir = ( !string.IsNullOrEmpty(directory) && directory.Length > resourcePath_.Length ) ? directory.Substring(resourcePath_.Length) : string.Empty;
			string tmp_file = Path.GetFileNameWithoutExtension(path);
			str = tmp_dir.Length > 0 ? tmp_dir + "/" + tmp_file : tmp_file;
		}
		else
		{
			if (!NeedDownloadData) {
				str = Application.dataPath + "/../" + path;
			}
			else 
			{
				str = ABD.GetFileLoadPath() + path;
			}
		}

		return str;
	}
}
