/*
 * Applies the game's language setting to NGUI Localization and loads the localization CSV from the
 * asset bundle path.
 */
using UnityEngine;


public static class LocalizationManager
{
	public static void SetLanguage( int gamedef_language )
	{
		var localize_str = string.Empty;
		// 0 maps to "JA" and 1 to "TW"; any other code assigns an empty string.
		switch( gamedef_language )
		{
			case 0:
				localize_str = "JA";
				break;
			case 1:
				localize_str = "TW";
				break;
			default:
				break;
		}

		Localization.language = localize_str;
	}

	public static void LoadAssetBundle()
	{
		var localizationCsv = ResourceLoader.Load( "Assets/Download/Data/Localization_AssetBundle.txt" ) as TextAsset;
		Localization.LoadCSV( localizationCsv );
	}
}
