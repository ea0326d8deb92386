/*
 * Answers two kinds of on/off question. Server feature switches come from a static
 * SvGameFunctionData set by SetGameFunctionData. Local option settings are saved through
 * SystemFunction under one key per Type. Listeners on eventUpdateSvGameFunctionData hear each
 * accepted update.
 */
using System;
using UnityEngine;

public static class GameFunction {
    public enum Type {
        BGM,
        SE,
        PUSH,
        SKIP,
        LANG,
        MAX
    }
    public enum Value {
        /// <summary>
        /// ON is 0 and OFF is 1, and these numbers are what get saved.
        /// </summary>
        ON,
        OFF,
        MAX
    }
    public enum EnableType {
        CHAT,           // チャット
        INVITE,         // 招待
        STORE,          // ストア
        PICTURE_BOOK,	//図鑑
		PVP,			//PVP
		RANKING,		//ランキング
    }
    /// <summary>
    /// Indexed by (int)Type, so the order must match the enum; MAX has no key and would index past
    /// the end.
    /// </summary>
    static readonly string[] OPTION_PREFS_NAME = { "OPTION_BGM", "OPTION_SE", "OPTION_PUSH", "OPTION_SKIP", "OPTION_LANG" };

    public static event Action<SvGameFunctionData> eventUpdateSvGameFunctionData;
	static SvGameFunctionData s_game_function_data = null;
	public static void SetGameFunctionData( SvGameFunctionData game_function_data)
	{
		// 更新
		if( game_function_data != null ) {
			// Only a non-null argument replaces the data and raises the event; null leaves both
			// unchanged.
			s_game_function_data = game_function_data;

			if( eventUpdateSvGameFunctionData != null ) {
				eventUpdateSvGameFunctionData( s_game_function_data );
			}
		}
	}

    public static bool IsEnabled( EnableType type) {
        // Before any data arrives every feature reads as disabled; a flag counts as on only when
        // it equals 1.
        if (s_game_function_data == null) {
            return false;
        }
        switch (type) {
        case EnableType.CHAT:
        return s_game_function_data.enable_chat == 1;
        case EnableType.INVITE:
        return s_game_function_data.enable_invite == 1;
        case EnableType.STORE:
        return s_game_function_data.enable_store == 1;
        case EnableType.PICTURE_BOOK:
        return s_game_function_data.enable_picture_book == 1;
		case EnableType.PVP:
		return s_game_function_data.enable_pvp == 1;
		case EnableType.RANKING:
		return s_game_function_data.enable_ranking == 1;
        default:
            return false;
        }
    }

    public static bool IsEnabled_BGM()
    {
        return IsEnabledFunction(Type.BGM);
    }

    public static bool IsEnabled_SE()
    {
        return IsEnabledFunction(Type.SE);
    }

    public static bool IsSkipDrama()
    {
        return IsEnabledFunction(Type.SKIP);
    }

    public static bool IsEnabledFunction(Type type)
    {
        int value = LoadPlayerPrefs(type);
        return value == (int)Value.ON;
    }

    public static void SetFunctionEnable(Type type, bool is_enable) {
        Value value = is_enable ? Value.ON : Value.OFF;
        SavePlayerPrefs(type, value);
    }

    static int LoadPlayerPrefs(Type type) {
        // Value.ON is passed as the fallback for a key with no saved value.
        int value = SystemFunction.LoadInt(OPTION_PREFS_NAME[(int)type], (int)Value.ON);
        return value;
    }

    static void SavePlayerPrefs(Type type, Value value) {
        SystemFunction.SaveInt(OPTION_PREFS_NAME[(int)type], (int)value);
    }
}
