using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

/// <summary>
/// システム関数
/// </summary>
public class SystemFunction
{
	/// <summary>
	/// イベントの保存用クラス
	/// </summary>
	public class Event
	{
		public Collider collider;						///< コライダー
		public UIEventListener eventListener;			///< UIイベント
		public UIEventListener.VoidDelegate onSubmit;	///< 提出
		public UIEventListener.VoidDelegate onClick;	///< タップ
		public UIEventListener.VoidDelegate onDoubleClick;	///< ダブルタry
		public UIEventListener.BoolDelegate onHover;		///< ホバー
		public UIEventListener.BoolDelegate onPress;		///< プレス
		public UIEventListener.BoolDelegate onSelect;		///< セレクト
		public UIEventListener.FloatDelegate onScroll;		///< スクロール
		public UIEventListener.VectorDelegate onDrag;		///< ドラッグ
		public UIEventListener.ObjectDelegate onDrop;		///< ドロップ
		public UIEventListener.KeyCodeDelegate onKey;		///< キー
	}
	/// インジゲーター表示フラグ
	private static int s_Indicator = 0;
	/// ユーザーキー
	private static string UserKey{get{return "id=" + PlayerContext.userID.ToString() + ":";}}
	/// ワールドキー
	private static string WorldKey{get{return "world=" + SaveContext.loginWorld.ToString() + ":";}}
	/// イベント一時保管場所
	private static Dictionary<GameObject, List<Event>> s_DisableEventsStack = new Dictionary<GameObject, List<Event>>();
	
	//============================================
	// Instantiate
	//============================================
	
	/// <summary>
	/// オブジェクトの生成
	/// </summary>
	/// <returns>The instantiate.</returns>
	/// <param name="path">Path.</param>
	public static GameObject Instantiate(string path)
	{
		return Instantiate(path, null);
	}
	
	/// <summary>
	/// オブジェクトの生成
	/// </summary>
	/// <returns>The instantiate.</returns>
	/// <param name="path">Path.</param>
	/// <param name="trs">Trs.</param>
	public static GameObject Instantiate(string path, Transform trs)
	{
		return Instantiate(path, trs, null);
	}
	
	/// <summary>
	/// オブジェクトの生成
	/// </summary>
	/// <returns>The instantiate.</returns>
	/// <param name="path">Path.</param>
	/// <param name="trs">Trs.</param>
	/// <param name="name">Name.</param>
	public static GameObject Instantiate(string path, Transform trs, string name)
	{
		return Instantiate(ResourceLoader.Load(path), trs, name);
	}
	
	/// <summary>
	/// オブジェクトの生成
	/// </summary>
	/// <returns>The instantiate.</returns>
	/// <param name="obj">Object.</param>
	/// <param name="name">Name.</param>
	public static GameObject Instantiate(Object obj, Transform trs, string name)
	{
		return _Instantiate(obj, trs, name);
	}
	
	/// <summary>
	/// 差し替え生成
	/// </summary>
	/// <returns>The instantiate replacement.</returns>
	/// <param name="path">Path.</param>
	/// <param name="trs">Trs.</param>
	public static GameObject InstantiateReplacement(string path, Transform trs)
	{
		return InstantiateReplacement(path, trs, null);
	}
	
	/// <summary>
	/// 差し替え生成
	/// </summary>
	/// <returns>The instantiate replacement.</returns>
	/// <param name="path">Path.</param>
	/// <param name="trs">Trs.</param>
	/// <param name="name">Name.</param>
	public static GameObject InstantiateReplacement(string path, Transform trs, string name)
	{
		return InstantiateReplacement(path, trs, name, false);
	}
	
	/// <summary>
	/// 差し替え生成
	/// </summary>
	/// <returns>The instantiate replacement.</returns>
	/// <param name="path">Path.</param>
	/// <param name="trs">Trs.</param>
	/// <param name="name">Name.</param>
	/// <param name="destroy">If set to <c>true</c> destroy.</param>
	public static GameObject InstantiateReplacement(string path, Transform trs, string name, bool destroy)
	{
		return InstantiateReplacement(ResourceLoader.Load(path), trs, name, destroy);
	}
	
	/// <summary>
	/// 差し替え生成
	/// </summary>
	/// <returns>The instantiate replacement.</returns>
	/// <param name="path">Path.</param>
	/// <param name="trs">Trs.</param>
	/// <param name="name">Name.</param>
	/// <param name="destroy">If set to <c>true</c> destroy.</param>
	public static GameObject InstantiateReplacement(Object obj, Transform trs, string name, bool destroy)
	{
		return _InstantiateReplacement(obj, trs, name, destroy);
	}
	
	/// <summary>
	/// 座標を基準とする生成
	/// </summary>
	/// <returns>生成したオブジェクトを返す</returns>
	/// <param name="path">Path.</param>
	/// <param name="trs">Trs.</param>
	/// <param name="name">生成後の名前</param>
	public static GameObject InstantiateRefPosition(string path, Transform trs)
	{
		return InstantiateRefPosition(path, trs, null);
	}
	
	/// <summary>
	/// 座標を基準とする生成
	/// </summary>
	/// <returns>生成したオブジェクトを返す</returns>
	/// <param name="path">Path.</param>
	/// <param name="trs">Trs.</param>
	/// <param name="name">生成後の名前</param>
	public static GameObject InstantiateRefPosition(string path, Transform trs, string name)
	{
		return InstantiateRefPosition(ResourceLoader.Load(path), trs, name);
	}
	
	/// <summary>
	/// 座標を基準とする生成
	/// </summary>
	/// <returns>生成したオブジェクトを返す</returns>
	/// <param name="path">Path.</param>
	/// <param name="trs">Trs.</param>
	/// <param name="name">生成後の名前</param>
	public static GameObject InstantiateRefPosition(Object obj, Transform trs, string name)
	{
		return _InstantiateRefPosition(obj, trs, name);
	}
	
	/// <summary>
	/// 座標を基準としない生成
	/// </summary>
	/// <returns>The instantiate.</returns>
	/// <param name="path">Path.</param>
	/// <param name="trs">Trs.</param>
	public static GameObject InstantiateNonRefPosition(string path, Transform trs)
	{
		return InstantiateNonRefPosition(path, trs, null);
	}
	
	/// <summary>
	/// 座標を基準としない生成
	/// </summary>
	/// <returns>The instantiate.</returns>
	/// <param name="path">Path.</param>
	/// <param name="trs">Trs.</param>
	public static GameObject InstantiateNonRefPosition(string path, Transform trs, string name)
	{
		return InstantiateNonRefPosition(ResourceLoader.Load(path), trs, name);
	}
	
	/// <summary>
	/// 座標を基準としない生成
	/// </summary>
	/// <returns>The instantiate.</returns>
	/// <param name="obj">Object.</param>
	/// <param name="trs">Trs.</param>
	public static GameObject InstantiateNonRefPosition(Object obj, Transform trs, string name)
	{
		return _InstantiateNonRefPosition(obj, trs, name);
	}
	
	/// <summary>
	/// トランスフォームを基準とする生成
	/// </summary>
	/// <returns>The instantiate.</returns>
	/// <param name="path">Path.</param>
	/// <param name="trs">Trs.</param>
	public static GameObject InstantiateRefTransform(string path, Transform trs)
	{
		return InstantiateRefTransform(path, trs, null);
	}
	
	/// <summary>
	/// トランスフォームを基準とする生成
	/// </summary>
	/// <returns>The instantiate.</returns>
	/// <param name="path">Path.</param>
	/// <param name="trs">Trs.</param>
	/// <param name="name">Name.</param>
	public static GameObject InstantiateRefTransform(string path, Transform trs, string name)
	{
		return InstantiateRefTransform(ResourceLoader.Load(path), trs, name);
	}
	
	/// <summary>
	/// トランスフォームを基準とする生成
	/// </summary>
	/// <returns>The instantiate.</returns>
	/// <param name="path">Path.</param>
	/// <param name="trs">Trs.</param>
	/// <param name="name">Name.</param>
	public static GameObject InstantiateRefTransform(Object obj, Transform trs, string name)
	{
		return _InstantiateRefTransform(obj, trs, name);
	}
	
	//--------------------------
	// Function
	//--------------------------
	
	/// <summary>
	/// ボタンのイベント許可
	/// </summary>
	/// <param name="go">Go.</param>
	public static void EnableButton(GameObject go)
	{
		Collider collider = go.GetComponent<Collider>();
		if(collider == null || collider.enabled == true){
			return;
		}
		
		collider.enabled = true;
	}
	
	/// <summary>
	/// ボタンのイベント拒否
	/// </summary>
	/// <param name="go">Go.</param>
	public static void DisableButton(GameObject go)
	{
		Collider collider = go.GetComponent<Collider>();
		if(collider == null || collider.enabled == false){
			return;
		}
		
		collider.enabled = false;
	}
	
	/// <summary>
	/// オブジェクト以下のイベント許可
	/// イベントは無くなります。
	/// </summary>
	/// <param name="go">Go.</param>
	public static void EnableEvents(GameObject go)
	{
		EnableEvents(go, true);
	}
	
	/// <summary>
	/// オブジェクト以下のイベント許可
	/// </summary>
	/// <param name="go">Go.</param>
	public static void EnableEvents(GameObject go, bool release)
	{
		// Only state saved by DisableEvents(go, true) can be restored. A go disabled without
		// stacking stays disabled here.
		if(s_DisableEventsStack.ContainsKey(go) == false){
			return;
		}

		foreach(Event evt in s_DisableEventsStack[go]){
			if(evt == null){
				continue;
			}
			
			// 子供が居て消えて要素が残ってしまう場合があるので削除する
			if(evt.collider == null){
				continue;
			}

			evt.collider.enabled = true;
			// 前のイベントから復元する
			evt.eventListener.onSubmit = evt.onSubmit;
			evt.eventListener.onClick = evt.onClick;
			evt.eventListener.onDoubleClick = evt.onDoubleClick;
			evt.eventListener.onHover = evt.onHover;
			evt.eventListener.onPress = evt.onPress;
			evt.eventListener.onSelect = evt.onSelect;
			evt.eventListener.onScroll = evt.onScroll;
			evt.eventListener.onDrag = evt.onDrag;
			evt.eventListener.onDrop = evt.onDrop;
			evt.eventListener.onKey = evt.onKey;
		}

		// Passing release false keeps the saved handlers so they can be restored again later. A
		// later DisableEvents on the same go then returns early.
		if(release == true){
			s_DisableEventsStack[go].Clear();
			s_DisableEventsStack[go] = null;
			s_DisableEventsStack.Remove(go);
		}
	}

	/// <summary>
	/// オブジェクト以下のイベント拒否
	/// イベントは保存しません。
	/// </summary>
	/// <param name="go">Go.</param>
	public static void DisableEvents(GameObject go)
	{
		DisableEvents(go, false);
	}
	
	/// <summary>
	/// オブジェクト以下のイベント拒否
	/// </summary>
	/// <param name="go">Go.</param>
	public static void DisableEvents(GameObject go, bool stack)
	{
		// A go that already has a saved entry is left alone, so a second disable cannot overwrite
		// the original handlers with the cleared ones.
		if(s_DisableEventsStack.ContainsKey(go) == true){
			return;
		}
		
		if(stack == true){
			s_DisableEventsStack[go] = new List<Event>();
		}

		Collider[] colliders = go.GetComponentsInChildren<Collider>();
		foreach(Collider collider in colliders){
			// Colliders that are already disabled are neither recorded nor restored, so they stay
			// off after EnableEvents.
			if(collider.enabled == false){
				continue;
			}
			UIEventListener eventListener = collider.GetComponent<UIEventListener>();
			if(eventListener == null){
				continue;
			}
			
			// 前のイベントを保存する
			if(stack == true){
				Event evt = new Event();
				evt.collider = collider;
				evt.eventListener = eventListener;
				evt.onSubmit = eventListener.onSubmit;
				evt.onClick = eventListener.onClick;
				evt.onDoubleClick = eventListener.onDoubleClick;
				evt.onHover = eventListener.onHover;
				evt.onPress = eventListener.onPress;
				evt.onSelect = eventListener.onSelect;
				evt.onScroll = eventListener.onScroll;
				evt.onDrag = eventListener.onDrag;
				evt.onDrop = eventListener.onDrop;
				evt.onKey = eventListener.onKey;
				s_DisableEventsStack[go].Add(evt);
			}

			// The collider and every listener delegate are cleared together. With stack false the
			// handlers are lost for good.
			collider.enabled = false;
			eventListener.onSubmit = null;
			eventListener.onClick = null;
			eventListener.onDoubleClick = null;
			eventListener.onHover = null;
			eventListener.onPress = null;
			eventListener.onSelect = null;
			eventListener.onScroll = null;
			eventListener.onDrag = null;
			eventListener.onDrop = null;
			eventListener.onKey = null;
		}
	}
	
	/// <summary>
	/// 保存したイベントをクリアする
	/// </summary>
	public static void ClearEvents(GameObject go)
	{
		if(s_DisableEventsStack.ContainsKey(go) == false){
			return;
		}
		
		s_DisableEventsStack[go].Clear();
		s_DisableEventsStack[go] = null;
		s_DisableEventsStack.Remove(go);
	}
	
	/// <summary>
	/// 横方向のドラッグカメラのクリップサイズを返す
	/// </summary>
	/// <returns>The draggable camera clip width.</returns>
	/// <param name="camera">Camera.</param>
	public static float GetDraggableCameraClipWidth(Camera camera)
	{
		UIViewport viewport = camera.GetComponent<UIViewport>();
		Transform trans0 = viewport.topLeft;
		Transform trans1 = viewport.bottomRight;
		Transform tmp;
		
		float w0 = trans0.localPosition.x;
		float w1 = trans1.localPosition.x;
		UIRoot root = null;
		
		tmp = trans0;
		// The local offset is multiplied by each ancestor's x scale up to, but not including, the
		// UIRoot. This converts it into root space.
		while(tmp != null){
			root = tmp.GetComponent<UIRoot>();
			if(root != null){
				break;
			}
			w0 *= tmp.localScale.x;
			tmp = tmp.parent;
		}
		
		tmp = trans1;
		while(tmp != null){
			root = tmp.GetComponent<UIRoot>();
			if(root != null){
				break;
			}
			w1 *= tmp.localScale.x;
			tmp = tmp.parent;
		}
		
		// For example, x values of -200 and 200 under a parent with scale 0.5 give |100 - (-100)|
		// = 200.
		return Mathf.Abs(w1 - w0);
	}
	
	/// <summary>
	/// 縦方向のドラッグカメラのクリップサイズを返す
	/// </summary>
	/// <returns>The draggable camera clip height.</returns>
	/// <param name="camera">Camera.</param>
	public static float GetDraggableCameraClipHeight(Camera camera)
	{
		UIViewport viewport = camera.GetComponent<UIViewport>();
		Transform trans0 = viewport.topLeft;
		Transform trans1 = viewport.bottomRight;
		Transform tmp;
		
		float h0 = trans0.localPosition.y;
		float h1 = trans1.localPosition.y;
		UIRoot root = null;
		
		tmp = trans0;
		while(tmp != null){
			root = tmp.GetComponent<UIRoot>();
			if(root != null){
				break;
			}
			h0 *= tmp.localScale.y;
			tmp = tmp.parent;
		}
		
		tmp = trans1;
		while(tmp != null){
			root = tmp.GetComponent<UIRoot>();
			if(root != null){
				break;
			}
			h1 *= tmp.localScale.y;
			tmp = tmp.parent;
		}
		
		return Mathf.Abs(h1 - h0);
	}
	
	/// <summary>
	/// ドラッグカメラに表示できるアイテムを計算して返す
	/// </summary>
	/// <returns>The draggable camera in items.</returns>
	/// <param name="camera">Camera.</param>
	/// <param name="grid">Grid.</param>
	public static int GetDraggableCameraInItems(Camera camera, UIGrid grid)
	{
		if(grid.arrangement == UIGrid.Arrangement.Horizontal){
			// Partial cells are dropped. A clip of 250 with cellWidth 100 gives 2 items.
			return Mathf.FloorToInt(GetDraggableCameraClipWidth(camera) / grid.cellWidth);
		}else{
			return Mathf.FloorToInt(GetDraggableCameraClipHeight(camera) / grid.cellHeight);
		}
	}
	
	/// <summary>
	/// タッチしているかを返す
	/// </summary>
	/// <returns><c>true</c> if this instance is touch; otherwise, <c>false</c>.</returns>
	public static bool IsTouch()
	{
		for(int i = 0; i < FingerGestures.Instance.MaxFingers; i++){
			FingerGestures.Finger finger = FingerGestures.GetFinger(i);
			// A finger counts as touching in any phase other than None or Ended.
			if(finger.Phase == FingerGestures.FingerPhase.None){
				continue;
			}
			if(finger.Phase == FingerGestures.FingerPhase.Ended){
				continue;
			}
			return true;
		}
		return false;
	}
	
	#region 端末内保存
	
	/// <summary>
	/// Sets the int.
	/// </summary>
	/// <returns>The int.</returns>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public static void SaveInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}
	
	/// <summary>
	/// Sets the float.
	/// </summary>
	/// <returns>The float.</returns>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public static void SaveFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}
	
	/// <summary>
	/// Sets the string.
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public static void SaveString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}
	
	/// <summary>
	/// Gets the int.
	/// </summary>
	/// <returns>The int.</returns>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public static int LoadInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}
	
	/// <summary>
	/// Gets the float.
	/// </summary>
	/// <returns>The float.</returns>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public static float LoadFloat(string key, float defaultValue)
	{
		return PlayerPrefs.GetFloat(key, defaultValue);
	}
	
	/// <summary>
	/// Gets the string.
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public static string LoadString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}
	
	/// <summary>
	/// Deletes the key.
	/// </summary>
	/// <returns>The key.</returns>
	/// <param name="key">Key.</param>
	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}
	
	/// <summary>
	/// Determines whether the specified key has key.
	/// </summary>
	/// <returns><c>true</c> if this instance has key the specified key; otherwise, <c>false</c>.</returns>
	/// <param name="key">Key.</param>
	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}
	
	#endregion User
	
	#region ユーザー毎端末保存
	
	/// <summary>
	/// Sets the User * save.
	/// </summary>
	/// <returns>The User int.</returns>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public static void SaveUserInt(string key, int value)
	{
		PlayerPrefs.SetInt(UserKey + key, value);
	}
	
	/// <summary>
	/// Sets the float.
	/// </summary>
	/// <returns>The float.</returns>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public static void SaveUserFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(UserKey + key, value);
	}
	
	/// <summary>
	/// Sets the string.
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public static void SaveUserString(string key, string value)
	{
		PlayerPrefs.SetString(UserKey + key, value);
	}
	
	/// <summary>
	/// Gets the int.
	/// </summary>
	/// <returns>The int.</returns>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public static int LoadUserInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(UserKey + key, defaultValue);
	}
	
	/// <summary>
	/// Gets the float.
	/// </summary>
	/// <returns>The float.</returns>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public static float LoadUserFloat(string key, float defaultValue)
	{
		return PlayerPrefs.GetFloat(UserKey + key, defaultValue);
	}
	
	/// <summary>
	/// Gets the string.
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public static string LoadUserString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(UserKey + key, defaultValue);
	}
	
	/// <summary>
	/// Deletes the User key.
	/// </summary>
	/// <returns>The User key.</returns>
	/// <param name="key">Key.</param>
	public static void DeleteUserKey(string key)
	{
		PlayerPrefs.DeleteKey(UserKey + key);
	}
	
	/// <summary>
	/// Determines whether the specified key has Userhas key.
	/// </summary>
	/// <returns><c>true</c> if this instance have User key the specified key; otherwise, <c>false</c>.</returns>
	/// <param name="key">Key.</param>
	public static bool HasUserKey(string key)
	{
		return PlayerPrefs.HasKey(UserKey + key);
	}
	
	#endregion User
	
	#region ユーザー・ワールド毎端末保存
	
	/// <summary>
	/// Sets the User * save.
	/// </summary>
	/// <returns>The User int.</returns>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public static void SaveLocalInt(string key, int value)
	{
		// The key nests user then world. For example, key "bgm" becomes
		// "id=<userID>:world=<loginWorld>:bgm".
		PlayerPrefs.SetInt(UserKey + WorldKey + key, value);
	}
	
	/// <summary>
	/// Sets the float.
	/// </summary>
	/// <returns>The float.</returns>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public static void SaveLocalFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(UserKey + WorldKey + key, value);
	}
	
	/// <summary>
	/// Sets the string.
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public static void SaveLocalString(string key, string value)
	{
		PlayerPrefs.SetString(UserKey + WorldKey + key, value);
	}
	
	/// <summary>
	/// Gets the int.
	/// </summary>
	/// <returns>The int.</returns>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public static int LoadLocalInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(UserKey + WorldKey + key, defaultValue);
	}
	
	/// <summary>
	/// Gets the float.
	/// </summary>
	/// <returns>The float.</returns>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public static float LoadLocalFloat(string key, float defaultValue)
	{
		return PlayerPrefs.GetFloat(UserKey + WorldKey + key, defaultValue);
	}
	
	/// <summary>
	/// Gets the string.
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public static string LoadLocalString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(UserKey + WorldKey + key, defaultValue);
	}
	
	/// <summary>
	/// Deletes the Local key.
	/// </summary>
	/// <returns>The Local key.</returns>
	/// <param name="key">Key.</param>
	public static void DeleteLocalKey(string key)
	{
		PlayerPrefs.DeleteKey(UserKey + WorldKey + key);
	}
	
	/// <summary>
	/// Determines whether the specified key has Localhas key.
	/// </summary>
	/// <returns><c>true</c> if this instance have Local key the specified key; otherwise, <c>false</c>.</returns>
	/// <param name="key">Key.</param>
	public static bool HasLocalKey(string key)
	{
		return PlayerPrefs.HasKey(UserKey + WorldKey + key);
	}
	
	#endregion User
	
	/// <summary>
	/// すべてのKeyを削除します
	/// </summary>
	/// <returns>The all.</returns>
	public static void DeleteAll()
	{
		// This removes every stored preference, including the per-user and per-world ones.
		PlayerPrefs.DeleteAll();
	}
	
	/// <summary>
	/// 端末内保存処理を行う
	/// 通常はタイミングで行われますが、強制保存が必要な場合に使用する
	/// </summary>
	public static void Save()
	{
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// インジゲーターを表示する
	/// </summary>
	/// <param name="tf">If set to <c>true</c> tf.</param>
	public static void ShowIndicator(bool tf, Spinner.Msg msg)
	{
		if(tf == true){
			// This is a reference count. The spinner starts on the first show and stops when the
			// count falls back to zero.
			if(s_Indicator == 0){
				Spinner.Activate(msg);
			}
			s_Indicator++;
		}else{
			s_Indicator--;
			if(s_Indicator <= 0){
				Spinner.Deactivate();
				// An unmatched hide still deactivates the spinner and resets the count to zero, so
				// the next show starts it again.
				if(s_Indicator < 0){
					s_Indicator = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// インジゲーターを非表示にする
	/// </summary>
	public static void ClearIndicator()
	{
		Spinner.Deactivate();
		s_Indicator = 0;
	}
	
	/// <summary>
	/// 改行コードを文中の文字列から置き換える
	/// </summary>
	/// <returns>The new line.</returns>
	/// <param name="text">Text.</param>
	public static string ParseNewLine(string text){
		return text == null ? null : text.Replace("<BR>", "\n");
	}
	
	/// <summary>
	/// オブジェクトの生成
	/// </summary>
	/// <returns>The instantiate.</returns>
	/// <param name="obj">Object.</param>
	/// <param name="name">Name.</param>
	static GameObject _Instantiate(Object obj, Transform trs, string name)
	{
		GameObject ret = Object.Instantiate(obj) as GameObject;
		if(string.IsNullOrEmpty(name) == true){
			// With no name given, only the "(Clone)" suffix that Unity appends is removed.
			ret.name = ret.name.Replace("(Clone)", string.Empty);
		}else{
			ret.name = name;
		}

		if(trs != null){
			Vector3 pos = ret.transform.localPosition;
			Quaternion rot = ret.transform.localRotation;
			Vector3 scale = ret.transform.localScale;
			// Assigning parent keeps the world pose, so the prefab's local values are saved first
			// and applied again under trs.
			ret.transform.parent = trs;
			ret.transform.localPosition = pos;
			ret.transform.localRotation = rot;
			ret.transform.localScale = scale;
			
			// The layer of trs is applied to the whole new hierarchy so the UI camera that renders
			// trs also renders it.
			NGUITools.SetLayer(ret, trs.gameObject.layer);
		}

		return ret;
	}
	
	/// <summary>
	/// 差し替え生成
	/// </summary>
	/// <returns>The instantiate replacement.</returns>
	/// <param name="obj">Object.</param>
	/// <param name="trs">Trs.</param>
	/// <param name="name">Name.</param>
	/// <param name="destroy">If set to <c>true</c> destroy.</param>
	static GameObject _InstantiateReplacement(Object obj, Transform trs, string name, bool destroy)
	{
		GameObject ret = Object.Instantiate(obj) as GameObject;
		if(string.IsNullOrEmpty(name) == true){
			ret.name = ret.name.Replace("(Clone)", string.Empty);
		}else{
			ret.name = name;
		}
		
		if(trs != null){
			// The new object takes the local pose of trs and becomes a sibling under the same
			// parent.
			Vector3 pos = trs.localPosition;
			Quaternion rot = trs.localRotation;
			Vector3 scale = trs.localScale;
			ret.transform.parent = trs.parent;
			ret.transform.localPosition = pos;
			ret.transform.localRotation = rot;
			ret.transform.localScale = scale;
			
			NGUITools.SetLayer(ret, trs.gameObject.layer);
			
			if(destroy == true){
				// Destroy is deferred to the end of the frame, so trs is still valid for the rest
				// of this frame.
				UnityEngine.Object.Destroy(trs.gameObject);
			}
		}
		
		return ret;
	}
	
	/// <summary>
	/// 座標を基準とする生成
	/// </summary>
	/// <returns>The instantiate ref position.</returns>
	/// <param name="obj">Object.</param>
	/// <param name="trs">Trs.</param>
	/// <param name="name">Name.</param>
	static GameObject _InstantiateRefPosition(Object obj, Transform trs, string name)
	{
		GameObject ret = Object.Instantiate(obj) as GameObject;
		if(string.IsNullOrEmpty(name) == true){
			ret.name = ret.name.Replace("(Clone)", string.Empty);
		}else{
			ret.name = name;
		}
		
		if(trs != null){
			Quaternion rot = ret.transform.localRotation;
			Vector3 scale = ret.transform.localScale;
			ret.transform.parent = trs;
			// The rotation and scale of the prefab are kept, but the object is placed at the
			// origin of trs.
			ret.transform.localPosition = Vector3.zero;
			ret.transform.localRotation = rot;
			ret.transform.localScale = scale;
			
			NGUITools.SetLayer(ret, trs.gameObject.layer);
		}

		return ret;
	}
	
	/// <summary>
	/// 座標を基準としない生成
	/// </summary>
	/// <returns>The instantiate non ref position.</returns>
	/// <param name="obj">Object.</param>
	/// <param name="trs">Trs.</param>
	static GameObject _InstantiateNonRefPosition(Object obj, Transform trs, string name)
	{
		GameObject ret = Object.Instantiate(obj) as GameObject;
		if(string.IsNullOrEmpty(name) == true){
			ret.name = ret.name.Replace("(Clone)", string.Empty);
		}else{
			ret.name = name;
		}
		
		if(trs != null){
			Quaternion rot = ret.transform.localRotation;
			Vector3 scale = ret.transform.localScale;
			// No position is restored, so the world position is kept and the local position comes
			// from the parent change.
			ret.transform.parent = trs;
			ret.transform.localRotation = rot;
			ret.transform.localScale = scale;
			
			NGUITools.SetLayer(ret, trs.gameObject.layer);
		}
		
		return ret;
	}
	
	/// <summary>
	/// トランスフォームを基準とする生成
	/// </summary>
	/// <returns>The instantiate ref transform.</returns>
	/// <param name="obj">Object.</param>
	/// <param name="trs">Trs.</param>
	/// <param name="name">Name.</param>
	static GameObject _InstantiateRefTransform(Object obj, Transform trs, string name)
	{
		GameObject ret = Object.Instantiate(obj) as GameObject;
		if(string.IsNullOrEmpty(name) == true){
			ret.name = ret.name.Replace("(Clone)", string.Empty);
		}else{
			ret.name = name;
		}
		
		if(trs != null){
			// The full local transform is reset to identity under trs.
			ret.transform.parent = trs;
			ret.transform.localPosition = Vector3.zero;
			ret.transform.localRotation = Quaternion.identity;
			ret.transform.localScale = Vector3.one;
			
			NGUITools.SetLayer(ret, trs.gameObject.layer);
		}
		
		return ret;
	}
}
