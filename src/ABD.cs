/*
 * Holds the static asset-bundle catalogue and builds the server URL and local file paths for it.
 * The active PackData supplies the entry list and the lookups by path, directory, category and
 * tag, which the Data, DataDictionary, DirectoryDictionary, CategoryDictionary and TagDictionary
 * properties read and replace. PackDictionary holds further PackData that GetDataFullPath searches
 * when a path is not in the active pack. FileMD5 maps ids to recorded hashes, and
 * DownloadData.CheckState compares against it to decide whether a local file is current. The path
 * helpers switch on Application.platform, so one call returns an editor project folder, a
 * persistent-data folder or the temporary cache depending on where the game runs.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class ABD
{
	public enum PHASE
	{
		NONE,
		START,
		WAIT,
		SUCCESS,
		ERROR,
		FINISH,
	}
	
	public const string PATCH_SERVER_ID = "PATCH_SERVER_ID_PLACEHOLDER";
	public const string PATCH_SERVER_PW = "PATCH_SERVER_PW_PLACEHOLDER";
	public const string PATCH_SERVER_INDIVIDUAL = "";
	public const string PATCH_SERVER_LANGUAGE_JAPANESE = "jp";
	public const string PATCH_SERVER_LANGUAGE_ENGLISH = "en";
	public const string PATCH_SERVER_LANGUAGE_CHINESE_TRADITIONAL = "tw";
		
	public const string PATCH_SERVER_PLATFORM_WINDOWS = "Windows";
	public const string PATCH_SERVER_PLATFORM_OSX = "OSX";
	public const string PATCH_SERVER_PLATFORM_ANDROID = "Android";
	public const string PATCH_SERVER_PLATFORM_IOS = "iOS";
	public const string PATCH_SERVER_PLATFORM_WEBPLAYER = "WebPlayer";
	
	/// <summary>
	/// Maps SaveContext.language to the server's language folder: JPN gives "jp", TRA gives "tw",
	/// and every other value falls back to "jp", so the "en" constant is never returned by this
	/// property.
	/// </summary>
	public static string PATCH_SERVER_LANGUAGE {
		get {
			switch (SaveContext.language)
			{
			case SaveContext.LANGUAGE.JPN:
				return PATCH_SERVER_LANGUAGE_JAPANESE;
			case SaveContext.LANGUAGE.TRA:
				return PATCH_SERVER_LANGUAGE_CHINESE_TRADITIONAL;
			default:
				return PATCH_SERVER_LANGUAGE_JAPANESE;
			}
		}
	}
	
	/// <summary>
	/// Fixed to the Android folder name whatever Application.platform is, so DOWNLOAD_TEXT_FILE and
	/// PATCH_SERVER_URL use "Android" everywhere; for example DOWNLOAD_TEXT_FILE is
	/// "DownloadAssetBundleFilesAndroid.txt".
	/// </summary>
	public static string PATCH_SERVER_PLATFORM {
		get {
			// Android
			return PATCH_SERVER_PLATFORM_ANDROID;
		}
	}
	
	public const string VERSION_TEXT_FILE = "VersionAssetBundleFiles.txt";
	public static string DOWNLOAD_TEXT_FILE {
		get {
			return "DownloadAssetBundleFiles" + PATCH_SERVER_PLATFORM + ".txt";
		}
	}
	
	public const string FILE_TYPE_ASSET = "asset";
	public const string FILE_TYPE_RAWDATA = "rawdata";
	public const string FILE_TYPE_SCENE = "scene";
	public const string FILE_TYPE_PACK = "pack";
	
	
	/// <summary>
	/// The tested string is an empty literal, so the first format is the one taken: asset base URL,
	/// then language, platform and client data version, each followed by a slash. For a base B,
	/// language jp and data version 12 this gives B + "jp/Android/12/".
	/// </summary>
	public static string PATCH_SERVER_URL {
		get {
			if (string.IsNullOrEmpty("")) {
				return string.Format("{0}{1}/{2}/{3}/", NetworkContext.assetURL, PATCH_SERVER_LANGUAGE, PATCH_SERVER_PLATFORM, DataContext.clDataVer);
			} else {
				return string.Format("{0}{1}/{2}/{3}/", NetworkContext.assetURL, "", PATCH_SERVER_LANGUAGE, PATCH_SERVER_PLATFORM);
			}
		}
	}
	
	/////////////////////////////////////////////////////////////////////////////
	private static int m_MajorVer = 0;
	private static int m_MinorVer = 0;
	private static int m_RevisionVer = 0;
	
	
	/////////////////////////////////////////////////////////////////////////////
	private static PackData m_PackData = new PackData();
	/// <summary>
	/// Extra packs keyed by string; GetDataFullPath falls back to them in enumeration order when
	/// the active pack lacks a path.
	/// </summary>
	private static Dictionary<string, PackData> m_PackDictionary = new Dictionary<string, PackData>();
	/// <summary>
	/// Maps an id to its recorded hash; CheckState treats a file on disk as current only when this
	/// entry equals the DownloadData.md5 for the same id.
	/// </summary>
	private static Dictionary<string, string> m_FileMD5 = new Dictionary<string, string>();
	private static Dictionary<string, int> m_FileRevision = new Dictionary<string, int>();
	
	public static PackData Pack {
		get {
			return m_PackData;	
		}
	}
	
	/// <summary>
	/// Empties the active pack's collections in place, plus the three tables above; the version
	/// numbers are left as they are. The PackData object itself is kept, so references obtained
	/// through Pack see the emptied state.
	/// </summary>
	public static void Clear() {
		m_PackData.Clear();
		m_PackDictionary.Clear();
		m_FileMD5.Clear();
		m_FileRevision.Clear();
	}
	
	/// <summary>
	/// These setters replace the collection inside the active PackData, so a collection fetched
	/// earlier keeps its old contents.
	/// </summary>
	public static List<DownloadData> Data
	{
		get {
			return m_PackData.data_list;
		}
		set {
			m_PackData.data_list = value;
		}
	}
	
	public static int MajorVer
	{
		get
		{
			return m_MajorVer;	
		}
		set
		{
			m_MajorVer = value;
		}
	}
	
	public static int MinorVer
	{
		get
		{
			return m_MinorVer;	
		}
		set
		{
			m_MinorVer = value;
		}
	}
	
	public static int RevisionVer
	{
		get
		{
			return m_RevisionVer;	
		}
		set
		{
			m_RevisionVer = value;
		}
	}
	
	public static Dictionary<string, DownloadData> DataDictionary
	{
		get
		{
			return m_PackData.data_dic;	
		}
		set
		{
			m_PackData.data_dic = value;
		}
	}
	
	public static Dictionary<string, List<DownloadData>> DirectoryDictionary
	{
		get
		{
			return m_PackData.directory_dic;	
		}
		set
		{
			m_PackData.directory_dic = value;
		}
	}
	
	public static Dictionary<string, List<DownloadData>> CategoryDictionary
	{
		get
		{
			return m_PackData.category_dic;	
		}
		set
		{
			m_PackData.category_dic = value;
		}
	}
	
	public static Dictionary<string, List<DownloadData>> TagDictionary
	{
		get
		{
			return m_PackData.tag_dic;	
		}
		set
		{
			m_PackData.tag_dic = value;
		}
	}
	
	public static Dictionary<string, PackData> PackDictionary
	{
		get
		{
			return m_PackDictionary;	
		}
		set
		{
			m_PackDictionary = value;
		}
	}
	
	public static Dictionary<string, string> FileMD5
	{
		get
		{
			return m_FileMD5;	
		}
		set
		{
			m_FileMD5 = value;
		}
	}
	
	public static Dictionary<string, int> FileRevision
	{
		get
		{
			return m_FileRevision;	
		}
		set
		{
			m_FileRevision = value;
		}
	}
	
	/////////////////////////////////////////////////////////////////////////////
	public static DownloadData GetDataFullPath(string path)
	{
		// Looks in the active pack first, then in each pack of PackDictionary, and returns the
		// first match. A path found nowhere logs an error and yields null, so callers must check
		// the result.
		if( DataDictionary.ContainsKey( path ) == true )
		{
			return DataDictionary[ path ];
		}
		
		foreach( PackData pack in PackDictionary.Values )
		{
			if( pack.data_dic.ContainsKey( path ) == false )
			{
				continue;
			}
			
			return pack.data_dic[ path ];
		}
		
		Debug.LogError( "File not found : " + path );
		return null;
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	// public methods
	public static string GetDownloadTextDirPath()
	{
		// A project-relative folder that does not depend on the platform.
		return "Assets/Resources/";
	}
	
	/// <summary>
	/// Where downloaded bundles are written. Editor values are relative to Application.dataPath,
	/// going one level up into AssetBundles. Standalone players use persistentDataPath, mobile uses
	/// the temporary cache, and unlisted platforms get an empty string.
	/// </summary>
	private static string GetDownloadRelPath()
	{
		switch( Application.platform )
		{
		    case RuntimePlatform.WindowsEditor:
		    case RuntimePlatform.OSXEditor:
				return "/../AssetBundles/";
		    case RuntimePlatform.WindowsWebPlayer:
		    case RuntimePlatform.OSXWebPlayer:
		    	return "/StreamingAssets/";
			case RuntimePlatform.WindowsPlayer:
			case RuntimePlatform.OSXPlayer:
				return Application.persistentDataPath + "/StreamingAssets/";
			case RuntimePlatform.IPhonePlayer:
				return Application.temporaryCachePath + "/";
			case RuntimePlatform.Android:
				return Application.temporaryCachePath + "/";
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Same as GetDownloadRelPath, except that standalone players get a bare "/StreamingAssets/".
	/// GetFileLoadPath and GetWWWDataPath prefix persistentDataPath themselves, and prefixing it
	/// here as well would double it.
	/// </summary>
	private static string GetDataReadRelPath()
	{
		switch( Application.platform )
		{
		    case RuntimePlatform.WindowsEditor:
		    case RuntimePlatform.OSXEditor:
				return "/../AssetBundles/";
		    case RuntimePlatform.WindowsWebPlayer:
		    case RuntimePlatform.OSXWebPlayer:
		    	return "/StreamingAssets/";
			case RuntimePlatform.WindowsPlayer:
			case RuntimePlatform.OSXPlayer:
				return "/StreamingAssets/";
			case RuntimePlatform.IPhonePlayer:
				return Application.temporaryCachePath + "/";
			case RuntimePlatform.Android:
				return Application.temporaryCachePath + "/";
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Editor results are made absolute by prepending Application.dataPath, for example
	/// &lt;project&gt;/Assets + "/../AssetBundles/"; other platforms return the relative part
	/// unchanged.
	/// </summary>
	public static string GetAssetDownloadPath()
	{
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
			return Application.dataPath + GetDownloadRelPath();
		}
		else {
			return GetDownloadRelPath();
		}
	}
	
	/// <summary>
	/// For every platform the switches handle, this ends at the same folder as
	/// GetAssetDownloadPath, so files written there are read back from the same place.
	/// </summary>
	public static string GetFileLoadPath()
	{
		//開発用
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
		{
		    return Application.dataPath + GetDownloadRelPath();
		}
		else if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			return Application.persistentDataPath + GetDataReadRelPath();
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			return GetDataReadRelPath();
		}
		
		return GetDataReadRelPath();
	}
	
	public static string GetWWWDataPath()
	{
		if( Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer )
		{
			return Application.persistentDataPath + GetDataReadRelPath();
		}
		else if( Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor )
		{
			return "file://" + Application.dataPath + GetDataReadRelPath();
		}
		else if( Application.platform == RuntimePlatform.WindowsPlayer )
		{
			return "file:///" + Application.persistentDataPath + GetDataReadRelPath();
		}
		else if( Application.platform == RuntimePlatform.OSXPlayer )
		{
			return "file://" + Application.persistentDataPath + GetDataReadRelPath();
		}
		
		return "file://" + GetDataReadRelPath();
		
	}
	
	/////////////////////////////////
	public static string ConvertPlatformName(string path)
	{
		switch( Application.platform )
		{
		    case RuntimePlatform.WindowsEditor:
		    case RuntimePlatform.OSXEditor:
		    case RuntimePlatform.WindowsPlayer:
		    case RuntimePlatform.OSXPlayer:
		    case RuntimePlatform.WindowsWebPlayer:
		    case RuntimePlatform.OSXWebPlayer:
		    	return path.Replace( "{platform}", "Win" );
			case RuntimePlatform.IPhonePlayer:
				return path.Replace( "{platform}", PATCH_SERVER_PLATFORM_IOS );
			case RuntimePlatform.Android:
				return path.Replace( "{platform}", PATCH_SERVER_PLATFORM_ANDROID );
		}
		
		return null;
	}
	
}
