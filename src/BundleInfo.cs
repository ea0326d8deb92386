/*
 * Exposes app build and device identity values through static methods, most of which forward to
 * one Android Java plugin object created on first use. GetUUID caches the plugin's identifier in
 * local storage through SystemFunction under a single key, so once a value is saved the plugin is
 * no longer asked; GetAnotherUUID overwrites that stored value with a fresh random one. Build
 * revision and branch come from BuildTime constants rather than the plugin.
 */
using UnityEngine;
using System;

//------------------------------------------------------------------------------
//      非MonoBehaviour用静的クラス定義
//      Bundle Info API単一呼び出しIF
//------------------------------------------------------------------------------
public class BundleInfo
{
	//------------------------------------------------------------------------------
//  Plugin内シーケンス制御用
//------------------------------------------------------------------------------
	private static UnityEngine.AndroidJavaObject sm_AndroidPlugin = null;
	/// <summary>
	/// Built on first access from the current Unity activity, which is passed to the Java class's
	/// static instance method, then cached and reused. It relies on Unity's Android Java bridge, so
	/// it only works when running on Android.
	/// </summary>
	private static UnityEngine.AndroidJavaObject AndroidPlugin
	{
		get
		{
			if (sm_AndroidPlugin == null)
			{
                AndroidJavaClass unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
				AndroidJavaObject activity = unityPlayer.GetStatic< AndroidJavaObject >( "currentActivity" );
                AndroidJavaClass bundleVersion = new AndroidJavaClass( "jp.co.dorbetor.lanvania.jack.BundleVersion" );
				sm_AndroidPlugin = bundleVersion.CallStatic< AndroidJavaObject >( "instance", activity );
			}
			return sm_AndroidPlugin;
		}
	}

	//保存用UUIDのキー
	private static string uuid_key = "__uuid__";

	//------------------------------------------------------------------------------
	//      [[ function ]]
	//      ビルドバージョン取得 コード上での定義でない場合は.BundleVersion参照
    //      AndroidManifestのversionNameと同じ
	// [ret ]  str     バージョン情報
	//------------------------------------------------------------------------------
	public static string GetBuildVersion()
	{
		return AndroidPlugin.Call< string >( "VersionName" );
	}
	
	//------------------------------------------------------------------------------
	//      [[ function ]]
	//      UUID取得
	// [ret ]  value    UUIDの文字列
	//------------------------------------------------------------------------------
	public static string GetUUID()
	{
		// An empty stored value counts as missing, so the plugin is asked only when nothing has
		// been saved yet.
		string value = SystemFunction.LoadString( uuid_key , string.Empty );
		if ( string.IsNullOrEmpty( value ) )
		{	value = AndroidPlugin.Call< string >( "getUUID" ).ToUpper();
			SystemFunction.SaveString( uuid_key , value );
		}
		return value;
	}

	//------------------------------------------------------------------------------
	//      [[ function ]]
	//      通信のないRanomなUUID取得
	// [ret ]  value    UUIDの文字列
	//------------------------------------------------------------------------------
	public static string GetAnotherUUID()
	{
		// Unlike GetUUID, this always asks the plugin and overwrites the saved identifier.
		string value = AndroidPlugin.Call< string >( "getRandomUUID" ).ToUpper();
		SystemFunction.SaveString( uuid_key , value );
		return value;
	}

	//------------------------------------------------------------------------------
	//      [[ function ]]
	//      Bundle ID取得
	// [ret ]  str     Bundle ID
	//------------------------------------------------------------------------------
	public static string GetBundleIdentifier()
	{
		return AndroidPlugin.Call<string>( "PackageName" );
	}
	
	//------------------------------------------------------------------------------
	//      [[ function ]]
	//      アプリ名取得
	// [ret ]  str     アプリ名
	//------------------------------------------------------------------------------
	public static string GetBundleName()
	{
		var bundle = GetBundleIdentifier();
		// Takes the text after the last dot: for an identifier a.b.game the result is game, and
		// with no dot LastIndexOf gives -1, so the whole string is returned.
		return bundle.Substring( bundle.LastIndexOf( '.' ) + 1 );
	}

	//------------------------------------------------------------------------------
	//      [[ function ]]
	//      UUID削除
	//------------------------------------------------------------------------------
	public static void DeleteUUID()
	{
	}
	
    //------------------------------------------------------------------------------
	//      [[ function ]]
	//      ビルドリビジョン取得
	// [ret ]  str     バージョン情報
	//------------------------------------------------------------------------------
	public static string GetBuildRevision()
	{
		// Comes from a BuildTime value fixed in code, not from the device.
		return BuildTime.BUILD_REVISION;
	}

	//------------------------------------------------------------------------------
	//      [[ function ]]
	//      ビルドブランチ取得
	// [ret ]  str     バージョン情報
	//------------------------------------------------------------------------------
	public static string GetBuildBranch()
	{
		return BuildTime.BUILD_BRANCH;
	}

	//日付の表記スタイル
	public enum DateStyle
	{
		FULL = 0,
		LONG = 1,
		MEDIUM = 2,
		SHORT = 3,
	}
}
