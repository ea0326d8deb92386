// Stands in for the Unity engine: Application, Debug, PlayerPrefs, Screen, SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum LogType { Error, Assert, Warning, Log, Exception }
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		static LogCallback s_log;
		static string s_data;

		public static string dataPath
		{
			get
			{
				if (s_data != null) return s_data;
				string env = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
				if (!string.IsNullOrEmpty(env)) return s_data = Path.GetFullPath(env);
				foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
					for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
					{
						if (d.Name == "Assets") return s_data = d.FullName;
						var a = Path.Combine(d.FullName, "Assets");
						if (Directory.Exists(a)) return s_data = a;
					}
				return s_data = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
			}
		}
		public static string persistentDataPath
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				string p = !string.IsNullOrEmpty(env) ? env : Path.Combine(dataPath, "..", "Temp", "persistentData");
				p = Path.GetFullPath(p);
				Directory.CreateDirectory(p);
				return p;
			}
		}
		// the device's own cache, where Android keeps the downloads: one for each phone, like the persistent data
		public static string temporaryCachePath { get { var p = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(p); return p; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
#if UNITY_EDITOR
		public static bool isEditor { get { return true; } }	// the editor build (-c Editor): the game runs in the Unity editor
#else
		public static bool isEditor { get { return false; } }
#endif
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;

		public static void RegisterLogCallback(LogCallback handler) { s_log = handler; }
		internal static void Log(string condition, string stackTrace, LogType type)
		{
			var h = s_log;
			if (h != null) try { h(condition, stackTrace, type); } catch (Exception e) { Console.Error.WriteLine(e); }
		}
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static void Quit() { EngineLoop.QuitRequested = true; PlayerPrefs.Save(); }
		// scenes are not shipped: a level load does nothing and is done at once
		public static void LoadLevel(string name) { }
		public static void LoadLevelAdditive(string name) { }
		public static AsyncOperation LoadLevelAsync(string name) { return new AsyncOperation(true); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return new AsyncOperation(true); }
		public static AsyncOperation LoadLevelAsync(int index) { return new AsyncOperation(true); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return new AsyncOperation(true); }
		internal static void Reset() { s_log = null; s_data = null; targetFrameRate = -1; }
	}

	public static class Debug
	{
		static void Write(LogType type, object message)
		{
			string s = message == null ? "Null" : message.ToString();
			string trace = type == LogType.Error || type == LogType.Exception || type == LogType.Assert ? Environment.StackTrace : "";
			(type == LogType.Log ? Console.Out : Console.Error).WriteLine(type == LogType.Log ? s : type + ": " + s);
			Application.Log(s, trace, type);
		}
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { LogException(exception, null); }
		public static void LogException(Exception exception, Object context)
		{
			Console.Error.WriteLine(exception);
			Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
		}
		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
		public static void Break() { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}

	// kept in a file under Application.persistentDataPath
	public static class PlayerPrefs
	{
		class Store { public Dictionary<string, int> ints { get; set; } = new(); public Dictionary<string, float> floats { get; set; } = new(); public Dictionary<string, string> strings { get; set; } = new(); }
		static Store s_store;
		static bool s_dirty;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Store S
		{
			get
			{
				if (s_store != null) return s_store;
				try { if (File.Exists(FilePath)) s_store = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)); } catch (Exception e) { Console.Error.WriteLine(e.Message); }
				return s_store ??= new Store();
			}
		}
		static void Remove(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }
		public static void SetInt(string key, int value) { Remove(key); S.ints[key] = value; s_dirty = true; }
		public static void SetFloat(string key, float value) { Remove(key); S.floats[key] = value; s_dirty = true; }
		public static void SetString(string key, string value) { Remove(key); S.strings[key] = value ?? ""; s_dirty = true; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return S.ints.TryGetValue(key, out var v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return S.floats.TryGetValue(key, out var v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return S.strings.TryGetValue(key, out var v) ? v : defaultValue; }
		public static bool HasKey(string key) { return S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { Remove(key); s_dirty = true; }
		public static void DeleteAll() { s_store = new Store(); s_dirty = true; }
		public static void Save() { s_dirty = true; Flush(); }
		internal static void Flush()
		{
			if (!s_dirty) return;
			s_dirty = false;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(S));
		}
		internal static void Reload() { Flush(); s_store = null; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1136;
		public static int height { get; set; } = 640;
		public static float dpi { get { return 326f; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}
	public sealed class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public static class SystemInfo
	{
		static string s_id;
		public static int systemMemorySize { get { return 2048; } }
		public static string deviceModel { get { return "Headless"; } }
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_id != null) return s_id;
				using (var sha = System.Security.Cryptography.SHA1.Create())
					return s_id = Convert.ToHexString(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes("device:" + Environment.MachineName))).ToLowerInvariant();
			}
		}
	}
}
