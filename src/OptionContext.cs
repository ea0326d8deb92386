/*
 * Reads and writes the player's sound and graphics options through SystemFunction.LoadInt and
 * SaveInt, keyed by the private key strings. It also keeps push notification choices in memory.
 * Flags are stored as 1 or 0 and read back as true for any non-zero value. A key never saved
 * yields the default passed to LoadInt. The stored properties read storage on every get, so a
 * value that was set is seen on the next read.
 */
using UnityEngine;
using System.Collections.Generic;

public class OptionContext
{
	// 音量MAX
	public static readonly int VOLUME_MAX = 100;

	// デフォルトのBGM音量
	public static readonly int DEFAULT_VOLUME_BGM = 70;
	// デフォルトのSE音量
	public static readonly int DEFAULT_VOLUME_SE = 80;

	// BGM再生フラグのデフォルト値
	public static readonly bool DEFAULT_ENABLE_BGM = true;
	// SE再生フラグのデフォルト値
	public static readonly bool DEFAULT_ENABLE_SE = true;


	/// <summary>
	/// These key strings name the saved entries, so renaming one makes previously saved values read
	/// as defaults.
	/// </summary>
	private static readonly string keySoundEnableBGM = "sound_enable_bgm";
	private static readonly string keySoundEnableSE = "sound_enable_se";
	private static readonly string keySoundVolumeBGM = "sound_volume_bgm";
	private static readonly string keySoundVolumeSE = "sound_volume_se";
	private static readonly string keyGraphicsModelOutline = "graphics_model_outline";
	private static readonly string keyGraphicsShaderQuality = "graphics_shader_quality";
	public const string keyNotificationCPItem = "cp_notify";
	public const string keyPushNoticeAll = "push_enable";
	public const string keyPrefixPushNoticeCat = "pushcat_"; 		  // + 項目ID

	/**
	 * @brief ユーザーが選択したシェーダー品質の一覧
	 */
	public enum SHADER_QUALITY
	{
		/// <summary>
		/// Also the value read when nothing has been saved yet, which IsQualityUnknown reports.
		/// </summary>
		UNKNOWN = -1,
		LOW = 0,   // GPU負荷優先
		HIGH = 1   // 見栄え優先
	}

	/**
	 * @brief BGM再生フラグ
	 */
	public static bool enableBGM
	{
		get
		{
			return SystemFunction.LoadInt(keySoundEnableBGM, DEFAULT_ENABLE_BGM ? 1 : 0) == 0 ? false : true;
		}
		set
		{
			SystemFunction.SaveInt(keySoundEnableBGM, value ? 1 : 0);
		}
	}
	
	/**
	 * @brief SE再生フラグ
	 */
	public static bool enableSE
	{
		get
		{
			return SystemFunction.LoadInt(keySoundEnableSE, DEFAULT_ENABLE_SE ? 1 : 0) == 0 ? false : true;
		}
		set
		{
			SystemFunction.SaveInt(keySoundEnableSE, value ? 1 : 0);
		}
	}
	

	/**
	 * @brief BGM音量
	 */
	public static int volumeBGM
	{
		get
		{
			// Volumes are stored as given, and nothing here limits them to 0 through VOLUME_MAX.
			return SystemFunction.LoadInt(keySoundVolumeBGM, DEFAULT_VOLUME_BGM);
		}
		set
		{
			SystemFunction.SaveInt(keySoundVolumeBGM, value);
		}
	}
	
	/**
	 * @brief SE音量
	 */
	public static int volumeSE
	{
		get
		{
			return SystemFunction.LoadInt(keySoundVolumeSE, DEFAULT_VOLUME_SE);
		}
		set
		{
			SystemFunction.SaveInt(keySoundVolumeSE, value);
		}
	}


	/**
	 * @brief モデルの輪郭線表示
	 */
	public static bool modelOutline
	{
		get
		{
			// The outline is on when it has never been saved.
			return SystemFunction.LoadInt(keyGraphicsModelOutline, 1) == 0 ? false : true;
		}
		set
		{
			SystemFunction.SaveInt(keyGraphicsModelOutline, value ? 1 : 0);
		}
	}

	/**
	 * @brief シェーダー品質関連
	 */
	public static SHADER_QUALITY shaderQuality
	{
		get
		{
			// The stored int is cast straight back, so a saved value outside -1 to 1 yields an
			// enum value for which IsQualityHigh, IsQualityLow and IsQualityUnknown all return
			// false.
			return (SHADER_QUALITY)SystemFunction.LoadInt(keyGraphicsShaderQuality, (int)SHADER_QUALITY.UNKNOWN);
		}
		set
		{
			SystemFunction.SaveInt(keyGraphicsShaderQuality, (int)value);
		}
	}

	public static bool IsQualityHigh
	{
		get
		{
			return shaderQuality == SHADER_QUALITY.HIGH;
		}
	}

	public static bool IsQualityLow
	{
		get
		{
			return shaderQuality == SHADER_QUALITY.LOW;
		}
	}

	public static bool IsQualityUnknown
	{
		get
		{
			return shaderQuality == SHADER_QUALITY.UNKNOWN;
		}
	}

	/**
	 * @brief コントロールパネル用プレミアムアイテム通知フラグ
	 */
	public static bool notificationCPItem
	{
		// Held in memory only and false at each start, like pushEnabled. The key constants above
		// are not read by this class.
		get;
		set;
	}

	/**
	 * @brief プッシュ通知を使用するかどうか
	 */
	public static bool pushEnabled
	{
		get;
		set;
	}

	// プッシュ通知のカテゴリの状態を格納するディクショナリ
	private static Dictionary<string, bool> pushCategoryEnabled = new Dictionary<string, bool>();

	// プッシュ通知のカテゴリに対する状態をセット
	public static void setPushNoticeTypeEnable(string type, bool enabled)
	{
		// Overwrites any earlier value for the same category.
		pushCategoryEnabled[type] = enabled;
	}

	// プッシュ通知のカテゴリに対する状態を取得
	public static bool getPushNoticeTypeEnable(string type)
	{
		// A category never set reads as false, so push for it counts as off.
		return pushCategoryEnabled.ContainsKey(type) ? pushCategoryEnabled[type] : false;
	}
}
