/*
 * Holds app-wide static state behind a singleton component. Each frame, Update refreshes screen
 * and DPI scale factors against a 960x640, 320 DPI base. It also sends the Escape key to the top
 * of a back stack unless a lock count is held, and copies TimeManager's clock. Pause and focus
 * events together measure time spent in the background and can open a reboot dialog. A write-once,
 * read-once string buffer passes values between callers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// スタティックマネージャ
/// </summary>
public class StaticManager : SingletonBase<StaticManager>
{
	/// 基準となる画面横サイズ
	public const float BASE_SCREEN_WIDTH = 960f;
	/// 基準となる画面縦サイズ
	public const float BASE_SCREEN_HEIGHT = 640f;
	/// 基準となるDPI
	public const float BASE_DPI = 320f;
	/// 基準となるフレームレイト
	public const int BASE_FRAME_RATE = 60;
	/// 画面に対する幅
	private static float s_ScreenScaleH;
	/// <summary>
	/// 画面に対する幅を取得する
	/// </summary>
	public static float ScreenScaleH{ get{return s_ScreenScaleH;}}
	/// 画面に対する高さ
	private static float s_ScreenScaleV;
	/// <summary>
	/// 画面に対する高さを取得する
	/// </summary>
	public static float ScreenScaleV{ get{return s_ScreenScaleV;}}
	/// ベースに対するスケール
	private static float s_DpiScale;
	/// <summary>
	/// DPIのスケールを取得する
	/// </summary>
	public static float DpiScale{ get{return s_DpiScale;}}
	/// 低メモリ警告
	private static bool s_LowMemoryWarning;
	/// <summary>
	/// Set by OnLowMemoryWarning and not cleared anywhere in this class, so callers reset it
	/// through this setter.
	/// </summary>
	public static bool LowMemoryWarning{ get{return s_LowMemoryWarning;} set{s_LowMemoryWarning = value;} }
	/// 現在時間
	public static long CurrentTime { get; set; }
	/// 一時バッファ
	static Dictionary<string, string> s_TemporaryBuffer = new Dictionary<string, string>();
	/// バックスタック
	static List<GameObject> m_BackStack = new List<GameObject>();
	/// 中断中の日時
	static long s_PauseTime;
	/// <summary>
	/// Stays true after a pause until a focus event finds rebootTime above 0.
	/// </summary>
	static bool s_Pause;
	/// <summary>
	/// Tracks the open reboot dialog so a second one isn't opened, and is cleared when its yes
	/// action runs.
	/// </summary>
	static GameObject s_DialogObject;
	
	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		LocalizationManager.SetLanguage(1);
		DataContext.clDataVer = BuildTime.BUILD_VERSION;
		Application.targetFrameRate = BASE_FRAME_RATE;
		Time.timeScale = 1.0f;
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
		// Recomputed every frame so resolution changes are picked up; a 1920-wide screen gives
		// 960/1920 = 0.5.
		s_ScreenScaleH = BASE_SCREEN_WIDTH / Screen.width;
		s_ScreenScaleV = BASE_SCREEN_HEIGHT / Screen.height;
		// Screen.dpi is 0 when the platform can't report it, and the previous scale (initially 0)
		// is then kept instead of dividing by zero.
		if(Screen.dpi != 0.0f){
			s_DpiScale = BASE_DPI / Screen.dpi;
		}
		
		// Escape is ignored while LockBackKey has been called more times than UnlockBackKey.
		if(Input.GetKeyUp(KeyCode.Escape) && StaticManager.IsBackKeyLocked() == false){
			StaticManager.Back();
		}
		
		CurrentTime = TimeManager.CurrentTime;
	}
	
	/// <summary>
	/// アプリのポーズイベント
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if(pause == true){
			s_Pause = true;
			s_PauseTime = TimeManager.CurrentTime;
		}
	}
	
	/// <summary>
	/// アプリのフォーカスイベント
	/// </summary>
	void OnApplicationFocus(bool focus)
	{
		if(focus == true){
			if(s_Pause == true && NetworkContext.rebootTime > 0){
				s_Pause = false;
				// Example: paused at 1000 and focused at 1700 with rebootTime 600 gives dif 700,
				// which opens the dialog; a gap exactly equal to rebootTime doesn't.
				long dif = TimeManager.CurrentTime - s_PauseTime;
				if(dif > NetworkContext.rebootTime){
					OpenRebootDialog();
				}
			}
		}
	}
	
	/// <summary>
	/// 一時データの保存
	/// 上書きは出来ません
	/// </summary>
	public static void SetTemporaryBuffer(string key, string value)
	{
		// An existing key keeps its first value, and the new value is dropped silently.
		if(s_TemporaryBuffer.ContainsKey(key) == true){
			return;
		}
		s_TemporaryBuffer.Add(key, value);
	}
	
	/// <summary>
	/// 一時データの読込
	/// </summary>
	public static string GetTemporaryBuffer(string key, string defaultValue)
	{
		if(s_TemporaryBuffer.ContainsKey(key) == false){
			return defaultValue;
		}
		// Reading consumes the entry, so a second read of the same key returns defaultValue.
		string result = s_TemporaryBuffer[key];
		s_TemporaryBuffer.Remove(key);
		return result;
	}
	
	/// <summary>
	/// 一時データの削除
	/// </summary>
	public static void RemoveTemporaryBuffer(string key)
	{
		if(s_TemporaryBuffer.ContainsKey(key) == false){
			return;
		}

		s_TemporaryBuffer.Remove(key);
	}
	
	
	/// <summary>
	/// 一時データのクリア
	/// </summary>
	public static void ClearTemporaryBuffer()
	{
		s_TemporaryBuffer.Clear();
	}
	
	/// <summary>
	/// バックスタックにPush
	/// 同一のものはPushできません
	/// </summary>
	public static void Push(GameObject go)
	{
		if(m_BackStack == null){
			return;
		}
		if(go == null){
			return;
		}
		if(m_BackStack.Contains(go) == true){
			return;
		}
		// Newest entries go to index 0, which Back and GetStackTop treat as the top.
		m_BackStack.Insert(0, go);
	}
	
	/// <summary>
	/// バックスタックのPop
	/// </summary>
	public static void Pop(GameObject go)
	{
		if(m_BackStack == null){
			return;
		}
		if(go == null){
			return;
		}
		if(m_BackStack.Count <= 0){
			return;
		}
		if(m_BackStack.Contains(go) == false){
			return;
		}
		// Removes the object wherever it sits, not only at the top.
		m_BackStack.Remove(go);
	}
	
	/// <summary>
	/// バックスタックの戻る
	/// </summary>
	public static void Back()
	{
		// Back is ignored while either overlay is not fully transparent.
		if(Fade.GetColor() != Color.clear || Loading.GetColor() != Color.clear){
			return;
		}

		// 先頭を抜取る
		if(m_BackStack.Count > 0){
			GameObject go = m_BackStack[0];
			if(go == null){
				return;
			}
			// The top entry isn't removed here; it stays until Pop is called for it.
			go.SendMessage("SendMessageBack", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// バックスタックのトップを返す
	/// </summary>
	public static GameObject GetStackTop()
	{
		if(m_BackStack.Count > 0){
			return m_BackStack[0];
		}
		return null;
	}
	
	static int backKeyLock = 0;
	/// <summary>
	/// バックキーのロック
	/// </summary>
	public static void LockBackKey()
	{
		backKeyLock++;
	}
	
	/// <summary>
	/// バックキーのアンロック
	/// </summary>
	public static void UnlockBackKey()
	{
		backKeyLock--;
		// Raises a negative count to 0, so extra unlocks don't cancel a later lock.
		backKeyLock = Mathf.Clamp(backKeyLock, 0, backKeyLock);
	}
	
	/// <summary>
	/// バックキーのロックの状態を返す
	/// </summary>
	public static bool IsBackKeyLocked()
	{
		return backKeyLock > 0;
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public static void Initialize()
	{
		// Setting rebootTime to 0 turns off the background-timeout check until it is set again.
		backKeyLock = 0;
		StaticManager.ClearTemporaryBuffer();
		// 通信ダウンロードの停止設定
		NetworkContext.rebootTime = 0;
	}

	/// <summary>
	/// シングルトンの生成時
	/// </summary>
	protected override void OnSingletonAwake() {

	}
	
	/// <summary>
	/// シングルトンの削除時
	/// </summary>
	protected override void OnSingletonDestroy() {
		m_BackStack.Clear();
		// After this, Push and Pop return without doing anything.
		m_BackStack = null;
	}
	
	void OnLowMemoryWarning()
	{
		s_LowMemoryWarning = true;
		AssetBundleData.EmergencyPargeCache();
	}
	
	void OpenRebootDialog()
	{
		if(s_DialogObject != null){
			return;
		}
		
		Action yes = () =>{
			s_DialogObject = null;
			SceneManager.ReDownload();
		};
		
		s_DialogObject = SystemDialog.Open(Localization.Get("OTHER_TIMEOUT_REBOOT_MESSAGE"), null, null, yes, "hoge").gameObject;
	}
}
