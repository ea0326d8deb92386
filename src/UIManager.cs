/*
 * Keeps a static registry of UI objects under a root prefab, keyed by instance ID, along with
 * their panel depth bundles and group tags. Initialize, run from the singleton's awake, loads the
 * root and records its layer parents, camera and input defaults; the static methods that touch the
 * root or camera depend on it. Create instantiates a prefab under a layer anchor or a given
 * transform and hands it to Manage, which stacks its panel depths and tags it with the open group.
 * A counter locks and unlocks touch input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIManager : SingletonBase<UIManager>
{
	/// <summary>
	/// Pairs a panel layer with the depth its panels start from; GetLayerDepth matches entries on
	/// the lowercased enum name.
	/// </summary>
	[Serializable]
	public class LayerDepth
	{
		public PANEL_TYPE type;
		public int depth;
	}

	/// <summary> レイヤーの深さ </summary>
	private static LayerDepth[] m_LayerDepth = new LayerDepth[]
	{
		new LayerDepth(){ type = PANEL_TYPE.UI_MAIN },
		new LayerDepth(){ type = PANEL_TYPE.UI_DIALOG, depth = 700 },
		new LayerDepth(){ type = PANEL_TYPE.UI_DRAMA, depth = 800 },
		new LayerDepth(){ depth = 900 },
	};

	// 各レイヤー以下の設定
	private static string m_CrntGroup;
	/// <summary>
	/// Holds every UIGroup that Manage added while a group was open. Entries become null once their
	/// objects are destroyed elsewhere, and ClearGroup skips those.
	/// </summary>
	private static List<UIGroup> m_GroupList = new List<UIGroup>();

	//--------------------------------
	/// <summary> レイヤー情報（UI_MAINなど） </summary>
	private static List<Transform> m_LayerParents = new List<Transform>();

	//--------------------------------
	/// <summary>  NGUIのUIPanel情報 </summary>
	private static List<UIPanelBundle> m_Panels = new List<UIPanelBundle>();

	//--------------------------------
	/// <summary> 生成したUIオブジェクト管理 </summary>
	private static Dictionary<int, GameObject> m_UiList = new Dictionary<int, GameObject>();

	//--------------------------------
	/// <summary> UIのルート </summary>
	private static UIRoot m_Root;

	/// <summary> Getter </summary>
	public static UIRoot DefaultUIRoot2D
	{
		get { return m_Root; }
	}

	/// <summary>
	/// Invoked at the end of each Initialize, after the root and the dependent systems exist.
	/// </summary>
	private static Action m_InitializedDelegate;

	public static Action InitializedDelegate
	{
		get { return m_InitializedDelegate; }
		set { m_InitializedDelegate = value; }
	}

	//--------------------------------
	/// <summary> UIカメラ </summary>
	private static Camera m_MainCamera;

	/// <summary> Getter </summary>
	public static Camera MainCamera
	{
		get { return m_MainCamera; }
	}

	//--------------------------------
	// - static関数
	//--------------------------------
	// 親の変更
	public static void SetParent(Transform child, Transform parent)
	{
		// Assigning a parent keeps the world transform, so the local position and scale are saved
		// and restored to keep the child's values relative to the new parent. The child then takes
		// the parent's layer recursively.
		Vector3 scale = child.localScale;
		Vector3 position = child.localPosition;

		child.parent = parent;

		child.localPosition = position;
		child.localScale = scale;

		Utility.SetLayerRecursively(child.gameObject, parent.gameObject.layer, true);
	}

	/// <summary>
	/// グループ化を開始
	/// このメソッドから、EndGroupを掛けるまでの間に生成したUIは
	/// すべて引数のグループになる
	/// </summary>
	/// <param name="group">グループ名</param>
	public static void BeginGroup(string group)
	{
		// Manage tags new objects with this name until EndGroup clears it; an empty string also
		// means no group.
		m_CrntGroup = group;
	}

	//--------------------------------
	/// <summary>
	/// グループ化を終了
	/// グループタグを無しにする
	/// </summary>
	public static void EndGroup()
	{
		m_CrntGroup = null;
	}

	//--------------------------------
	/// <summary>
	/// UIObject存在確認(go)
	/// このインスタンスが管理しているか確認
	/// </summary>
	/// <param name="go">確認するGameObject</param>
	public static bool IsExist(GameObject go)
	{
		if( !m_UiList.ContainsValue(go) ){
			return false;
		}

		return true;
	}

	//--------------------------------
	/// <summary>
	/// グループ削除
	/// 引数のグループ以下のUIをすべて破棄する
	/// </summary>
	/// <param name="group">グループ名</param>
	public static void ClearGroup( string group )
	{
		//--------------------------------
		// リストのインスタンスが削除しているかもしれないので、Null判定をする
		for( int i = m_GroupList.Count - 1 ; i >= 0 ; --i )
		{
			UIGroup uiGroup = m_GroupList[i];
			if( uiGroup == null ){
				continue;
			}

			// グループが一致しているか
			if( uiGroup.IsEqualGroup(group) == false ){
				continue;
			}

			// 子供にUIGroupがある場合は、Destroyすると子供も消えるので
			// 親を変更する
			UIGroup[] childs = uiGroup.GetComponentsInChildren<UIGroup>();
			foreach( UIGroup child in childs ){
				if( child == uiGroup ){
					continue;
				}

				child.transform.parent = uiGroup.transform.parent;
			}

			// Removing the current entry is safe here because the loop walks from the end, so no
			// unvisited index shifts.
			m_GroupList.Remove( uiGroup );
			m_UiList.Remove(uiGroup.gameObject.GetInstanceID());
			m_Panels.Remove(uiGroup.gameObject.GetComponent<UIPanelBundle>());
			// Destroy is deferred to the end of the frame, but the object has already left all
			// three collections.
			GameObject.Destroy( uiGroup.gameObject );
		}
	}

	//--------------------------------
	/// <summary>
	/// UIObject破棄(go)
	/// 管理しているインスタンスを破棄
	/// </summary>
	/// <param name="go">破棄するGameObject</param>
	public static void DestroyUIObject(GameObject go)
	{
		if( go == null ){
			return;
		}

		DestroyUIObject(go.GetInstanceID());
	}

	//--------------------------------
	/// <summary>
	/// UIObject破棄(InstanceID)
	/// 管理しているインスタンスを破棄
	/// </summary>
	/// <param name="instance_id">uiのinstanceID</param>
	public static void DestroyUIObject(int instance_id)
	{
		int id = instance_id;
		// IDs not in the registry are ignored, so a second call for the same object does nothing.
		if(!m_UiList.ContainsKey(id))
		{
			return;
		}

		GameObject obj = m_UiList[id];
		
		// The object leaves the group, registry and panel collections before it is destroyed, so
		// later depth stacking in Manage no longer counts it.
		m_GroupList.Remove(obj.gameObject.GetComponent<UIGroup>());
		m_UiList.Remove(id);
		m_Panels.Remove(obj.gameObject.GetComponent<UIPanelBundle>());

		// 目視で確認できないとあれなのでデバッグモードなら即時に消す
		if ( TestDefine.TEST_MODE ) {
			GameObject.DestroyImmediate( obj );
		} else {
			GameObject.Destroy( obj );
		}
		obj = null;
	}

	//--------------------------------
	/// <summary>
	/// レイヤーのTransformを取得。
	/// Enum版
	/// </summary>
	/// <param name="layer">レイヤーEnum</param>
	public static Transform GetLayerTransform(PANEL_TYPE layer)
	{
		// The lowercased enum name is used as the Unity layer name, so UI_DIALOG becomes
		// ui_dialog. A name with no layer gives -1, which no transform has, so the result is null.
		string name = layer.ToString().ToLower();
		int searchLayer = LayerMask.NameToLayer(name);

		return GetLayerTransform(searchLayer);
	}

	/// <summary>
	/// レイヤーのTransformを取得。
	/// layer数指定
	/// </summary>
	/// <param name="layer">レイヤー層</param>
	public static Transform GetLayerTransform(int layer)
	{
		// Returns the first layer parent whose GameObject is on that layer, or null.
		foreach( Transform tra in m_LayerParents ){
			if( tra.gameObject.layer != layer ){
				continue;
			}

			return tra;
		}

		return null;
	}

	//--------------------------------
	/// <summary>
	/// マルチタッチのオンオフ
	/// </summary>
	/// <param name="enable">オンオフ</param>
	public static void SetMultiTouch(bool enable)
	{
		// Does nothing when no UIManager instance exists.
		if (SingletonBase<UIManager>.Instance == null)
		{
			return;
		}

		// allowMultiTouchしているのはUICameraなので
		UICamera ui_cam = m_MainCamera.GetComponent<UICamera>();
		ui_cam.allowMultiTouch = enable;
	}

	//--------------------------------
	/// <summary>
	/// タッチ制御
	/// </summary>
	/// <param name="enable">有効ならtrue、無効ならfalse</param>

	// 初期値
	private static bool pre_use_mouse;
	private static bool pre_use_touch;
	/// <summary>
	/// Enabling restores the mouse and touch settings the camera had at Initialize instead of
	/// forcing them on, while disabling turns both off. Without a camera the call does nothing.
	/// </summary>
	private static void SetTouchEnable(bool enable)
	{
		if (m_MainCamera == null)
		{
			return;
		}

		// タッチ制御しているのはUICameraなので
		UICamera ui_cam = m_MainCamera.GetComponent<UICamera>();
		if (enable)
		{
			ui_cam.useMouse = pre_use_mouse;
			ui_cam.useTouch = pre_use_touch;
		}
		else
		{
			ui_cam.useMouse = false;
			ui_cam.useTouch = false;
		}
	}
	/// <summary>
	/// Counts outstanding LockTouch calls; input stays off while the count is above zero.
	/// </summary>
	private static int lockTouch = 0;
	// 制御
	public static void LockTouch()
	{
		// Only the first lock disables input. Example: Lock, Lock, Unlock leaves the count at 1
		// with input off, and the next Unlock reaches 0 and restores it.
		if (lockTouch == 0)
		{
			SetTouchEnable(false);
		}
		lockTouch++;
	}
	// 制御の解除
	public static void UnlockTouch()
	{
		lockTouch--;

		// Extra unlocks clamp at zero, and each one reapplies the saved input settings.
		if (lockTouch < 0) {
			lockTouch = 0;
		}

		if (lockTouch == 0) {
			SetTouchEnable( true );
		}
	}
	// 強制解除
	public static void ForceUnlockTouch()
	{
		// Drops every pending lock at once and restores input; any later unlocks just clamp at
		// zero.
		lockTouch = 0;
		SetTouchEnable(true);
	}

	//--------------------------------
	/// <summary>
	/// GameObjectを生成
	/// </summary>
	/// <param name="path">PREFABパス</param>
	/// <param name="layer">配置階層[UI_MAIN]</param>
	/// <param name="anchor">配置場所[CENTER]</param>
	/// <param name="name">オブジェクト名[NULL]</param>
	public static GameObject Create(string path, PANEL_TYPE layer = PANEL_TYPE.UI_MAIN, UIAnchor.Side anchor = UIAnchor.Side.Center, string name = null)
	{
		// Loads the prefab by path, then places it under the anchor for the given layer and side.
		return Create(ResourceLoader.Load(path), layer, anchor, name);
	}
	public static GameObject Create(string path, Transform trs, string name = null)
	{
		return Create(ResourceLoader.Load(path), trs, name);
	}

	//--------------------------------
	/// <summary>
	/// GameObjectを生成
	/// </summary>
	/// <param name="obj">PREFABオブジェクト</param>
	/// <param name="layer">配置階層[UI_MAIN]</param>
	/// <param name="anchor">配置場所[CENTER]</param>
	/// <param name="name">オブジェクト名[NULL]</param>
	public static GameObject Create(UnityEngine.Object obj, PANEL_TYPE layer = PANEL_TYPE.UI_MAIN, UIAnchor.Side anchor = UIAnchor.Side.Center, string name = null)
	{
		return _Instantiate(obj, layer, anchor, name);
	}
	public static GameObject Create(UnityEngine.Object obj, Transform trs, string name = null)
	{
		// A null parent falls back to the UI root.
		if (trs != null)
		{
			return _Instantiate(obj, trs, name);
		}
		else
		{
			return _Instantiate(obj, m_Root.transform, name);
		}
	}

	//--------------------------------
	/// <summary>
	/// 指定したレイヤー下の、指定した位置にセットされたTransformを返す
	/// もし、位置が指定されていない場合は作成して配置を設定されたGameObjectを
	/// 作成したTransformが返る
	/// </summary>
	/// <param name="layer">レイヤー番号</param>
	/// <param name="anchor">UIの位置</param>
	public static Transform GetAnchorTransform(PANEL_TYPE layer, UIAnchor.Side anchor)
	{
		// If the layer has no parent transform, the object goes straight under the root.
		Transform layer_trans = GetLayerTransform(layer);
		if (layer_trans == null)
		{
			return m_Root.transform;
		}

		// Only direct children of the layer parent are searched, and the first anchor with a
		// matching side is reused.
		foreach (Transform trans in layer_trans.transform)
		{
			UIAnchor anc = trans.gameObject.GetComponent<UIAnchor>();
			if (anc == null)
			{
				continue;
			}

			if (anc.side == anchor)
			{
				return trans;
			}
		}

		// No anchor exists on that side yet, so one is created and named after the side; any side
		// not listed leaves the name as just anc_.
		string obj_name = string.Empty;
		switch (anchor)
		{
			case UIAnchor.Side.BottomLeft:  obj_name = "bottom_left";	break;
			case UIAnchor.Side.Left:		obj_name = "left";			break;
			case UIAnchor.Side.TopLeft:		obj_name = "top_left";		break;
			case UIAnchor.Side.Top:			obj_name = "top";			break;
			case UIAnchor.Side.TopRight:	obj_name = "top_right";		break;
			case UIAnchor.Side.Right:		obj_name = "right";			break;
			case UIAnchor.Side.BottomRight: obj_name = "bottom_right";	break;
			case UIAnchor.Side.Bottom:		obj_name = "bottom";		break;
			case UIAnchor.Side.Center:		obj_name = "center";		break;
		}

		GameObject anc_obj = new GameObject("anc_" + obj_name);
		anc_obj.transform.parent = layer_trans;
		// The new anchor takes the layer parent's Unity layer and a unit scale, and it is
		// positioned through the UI camera.
		anc_obj.layer = layer_trans.gameObject.layer;
		anc_obj.transform.localScale = Vector3.one;

		UIAnchor uiAnc = anc_obj.AddComponent<UIAnchor>();
		uiAnc.uiCamera = m_MainCamera;
		uiAnc.side = anchor;


		return uiAnc.transform;
	}

	//--------------------------------
	/// <summary>
	/// UIに衝突があるかTryで確認する
	/// </summary>
	public static bool TryGetHit(ref Vector2 screen_pos, out RaycastHit? hit)
	{
		// Sets bits 22 to 25, so the raycast only hits colliders on those four layers.
		int mask = (1 << 25);
		mask |= (1 << 24);
		mask |= (1 << 23);
		mask |= (1 << 22);

		//FingerGesturesのスクリーン座標はYが逆なので何かしらで初期化してあるカメラに投げるようにする。
		Ray ray = m_MainCamera.ScreenPointToRay(screen_pos);

		RaycastHit rayHit;
		// Takes the nearest hit along the ray at any distance; on a miss, hit is set to null.
		if (Physics.Raycast(ray, out rayHit, Mathf.Infinity, mask))
		{
			hit = rayHit;
			return true;
		}

		hit = null;
		return false;
	}

	//--------------------------------
	/// <summary>
	/// Layerの深さを取る
	/// </summary>
	/// <param name="layer">レイヤー</param>
	/// <returns>階層</returns>
	public static int GetLayerDepth(PANEL_TYPE layer)
	{
		return GetLayerDepth(layer.ToString().ToLower());
	}

	//--------------------------------
	/// <summary>
	/// Layerの深さを取る
	/// </summary>
	/// <param name="layer_name">レイヤー名</param>
	/// <returns>階層</returns>
	public static int GetLayerDepth(string layer_name)
	{
		// Returns the depth of the first entry whose lowercased type name equals the given name,
		// and 0 for an unknown name. Example: ui_dialog returns 700.
		foreach (LayerDepth depth in m_LayerDepth)
		{
			if (depth.type.ToString().ToLower() == layer_name)
			{
				return depth.depth;
			}
		}

		return 0;
	}

	//--------------------------------
	/// <summary>
	/// UIに衝突しているかを確認
	/// </summary>
	/// <param name="screen_pos">スクリーン座標</param>
	/// <returns>衝突しているか</returns>
	public static bool IsHit(ref Vector2 screen_pos)
	{
		// Uses the same mask and ray as TryGetHit but only reports whether anything was hit.
		int mask = (1 << 25);
		mask |= (1 << 24);
		mask |= (1 << 23);
		mask |= (1 << 22);

		//FingerGesturesのスクリーン座標はYが逆なので何かしらで初期化してあるカメラに投げるようにする。
		Ray ray = m_MainCamera.ScreenPointToRay(screen_pos);

		RaycastHit rayHit;
		if (Physics.Raycast(ray, out rayHit, Mathf.Infinity, mask))
		{
			return true;
		}

		return false;
	}

	//--------------------------------
	/// <summary>
	/// 生成したUIオブジェクトを取得
	/// </summary>
	/// <param name="go">取得したいUIのGameObject</param>
	/// <returns>UIのGameObject</returns>
	public static GameObject GetUIObject(GameObject go)
	{
		if( go == null ){
			return null;
		}

		// The lookup uses this object's own ID, so a child of a registered object returns null.
		if(!m_UiList.ContainsKey(go.GetInstanceID()))
		{
			return null;
		}

		return m_UiList[go.GetInstanceID()];
	}

	//--------------------------------
	/// <summary>
	/// 生成したUIオブジェクトを取得
	/// </summary>
	/// <param name="name">取得したいUIの名前</param>
	/// <returns>UIのGameObject</returns>
	public static GameObject GetUIObject(string name)
	{
		// Returns the first match in dictionary order and skips entries whose objects were
		// destroyed.
		foreach( GameObject go in m_UiList.Values ){
			if( go == null ){
				continue;
			}
			else if( go.name == name ){
				return go;
			}
		}

		return null;
	}

	//--------------------------------
	/// <summary>
	/// UIMANAGERで管理するようにする
	/// </summary>
	/// <param name="go">管理対象のGameObject</param>
	public static void Manage(GameObject go, bool add_panel = true)
	{
		if( go == null ){
			return;
		}

		//--------------------------------
		// レイヤー配下に追加した場合もレイヤーを下のオブジェクト変更する
		// Inspector上で追加設定する場合追加されないので。
		if( go.transform.parent != null ){
			Utility.SetLayerRecursively(go, go.transform.parent.gameObject.layer, true);
		}
		// Destroyed bundles are pruned first so they are not counted when depths are stacked
		// below.
		m_Panels.RemoveAll(i => i == null);

		UIPanel panel = go.GetComponent<UIPanel>();
		// With add_panel false and no UIPanel, no bundle or depth is assigned, but the object is
		// still tagged and registered.
		if (panel == null && add_panel)
		{
			panel = go.AddComponent<UIPanel>();
		}

		//--------------------------------
		// 管理するUIPanelの深さを考える
		if (panel != null)
		{
			UIPanelBundle bundle = go.AddComponent<UIPanelBundle>();

			// GameObjectのLayerだけで判断する
			string layerName = LayerMask.LayerToName(go.layer);
			// The base depth comes from the object's Unity layer name, so a layer missing from the
			// depth table starts at 0.
			int basis_depth = GetLayerDepth(layerName);

			//##################
			// 自身のレイヤーの現状の一番深い深さを測る
			// 自身のレイヤーでない場合は、そのレイヤーの基準値からスタートする
			int panel_depth = basis_depth;
			// panel_depth ends as the highest BasisDepth plus Thickness among bundles on the same
			// layer, or stays at the base if none is higher. Example: base 700 and one dialog
			// bundle at 700 with thickness 3 give 703.
			foreach (UIPanelBundle pan_bundle in m_Panels)
			{
				int pan_bundleLayer = pan_bundle.gameObject.layer;
				if (go.layer != pan_bundleLayer)
				{
					continue;
				}

				// 全UI深さの幅
				int bundle_thickness = pan_bundle.BasisDepth + pan_bundle.Thickness;
				if (panel_depth < bundle_thickness)
				{
					panel_depth = bundle_thickness;
				}
			}

			// Subtracting the base and adding it back means Calculate receives the stacking start
			// itself, 703 in the example.
			panel_depth -= basis_depth;

			//###################
			// 深さを再計算させる
			bundle.Calculate(basis_depth + panel_depth);
			m_Panels.Add(bundle);
		}

		//###################
		// 現在のグループを付ける
		if( string.IsNullOrEmpty( m_CrntGroup ) == false ){
			// The tag is added only while a group is open. The component is disabled because it
			// only holds data.
			UIGroup uiGroup = go.AddComponent<UIGroup>();
			uiGroup.Group = m_CrntGroup;
			uiGroup.enabled = false;

			m_GroupList.Add( uiGroup );
		}

		if( m_UiList.ContainsKey(go.GetInstanceID())){
			// 基本はここにはこないが、シーン遷移時にタイミングよくUIを破棄されると
			// このメソッドに伝わらない可能性があるので、Nullなら上書きする
			m_UiList[go.GetInstanceID()] = go;
		} else {
			m_UiList.Add(go.GetInstanceID(), go);
		}
	}

	public static void Unmanage(GameObject go)
	{
		// Removes the object from tracking without destroying it.
		int inst_id = go.GetInstanceID();
		if(!m_UiList.ContainsKey(inst_id))
		{
			return;
		}
		m_GroupList.Remove(m_UiList[inst_id].GetComponent<UIGroup>());
		m_Panels.Remove(m_UiList[inst_id].GetComponent<UIPanelBundle>());
		m_UiList.Remove(inst_id);
	}

	public static void Unmanage(string name)
	{
		// Matches are gathered first because Unmanage removes entries from the dictionary, which
		// cannot change while it is being enumerated.
		List<GameObject> remove_list = new List<GameObject>();
		
		// 探して、一致するものをすべて管理から外す
		foreach(GameObject go in m_UiList.Values)
		{
			if(go != null && go.name == name)
			{
				remove_list.Add(go);
			}
		}

		foreach(GameObject go in remove_list)
		{
			Unmanage(go);
		}
	}

	//--------------------------------
	// - メソッド
	//--------------------------------
	/// <summary>
	/// リストのUIを破棄する
	/// </summary>
	public void Clear()
	{
		// Keys are copied first because DestroyUIObject removes entries from the dictionary being
		// walked.
		int[] keys = new int[m_UiList.Keys.Count];
		m_UiList.Keys.CopyTo(keys, 0);
		foreach (int i in keys)
		{
			DestroyUIObject(i);
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		// All static state is cleared before loading, so a repeated Initialize starts from an
		// empty registry.
		m_CrntGroup = null;

		m_LayerParents.Clear();
		m_Panels.Clear();
		m_UiList.Clear();
		m_GroupList.Clear();

		GameObject root = Instantiate(ResourceLoader.Load("Assets/Resources/Prefabs/System/ui_root.prefab")) as GameObject;

		// Every direct child of the root except _camera is treated as a layer parent.
		foreach (Transform tra in root.transform)
		{
			if (tra.name == "_camera")
			{
				continue;
			}

			m_LayerParents.Add(tra);
		}

		m_MainCamera = root.GetComponentInChildren<Camera>();
		UICamera cam = m_MainCamera.GetComponent<UICamera>();
		// These are the values SetTouchEnable restores when the last touch lock is released.
		pre_use_mouse = cam.useMouse;
		pre_use_touch = cam.useTouch;

		root.transform.parent = this.transform;
		root.name = "ui_root";
		m_Root = root.GetComponent<UIRoot>();

		UIInstantMessage.Instantiate();
		UIPlayerParameter.Instantiate();
		ResourceConsumeManager.Initialize();

		Spinner.Create();

		if(m_InitializedDelegate != null)
		{
			m_InitializedDelegate();
		}
	}

	/// <summary>
	/// 破棄処理
	/// </summary>
	public void Termination()
	{
		m_CrntGroup = null;

		m_LayerParents.Clear();
		m_Panels.Clear();
		m_UiList.Clear();
		m_GroupList.Clear();

		// With the camera cleared, SetTouchEnable does nothing until the next Initialize.
		m_Root = null;
		m_MainCamera = null;

		// 子供にいるはず
		for( int i = transform.childCount - 1; i >= 0; --i ){
			// Children are walked from the end. Destroy is deferred, so the root stays in the
			// hierarchy until the frame ends.
			Transform tra = transform.GetChild(i);
			GameObject.Destroy( tra.gameObject );
		}
	}

	//--------------------------------
	// - SingletonBase設定
	//--------------------------------
	protected override void OnSingletonAwake()
	{
		Initialize();
	}
	protected override void OnSingletonDestroy()
	{
		Termination();
	}

	//--------------------------------
	// - _privateメソッド
	//--------------------------------
	private static GameObject _Instantiate(UnityEngine.Object obj, PANEL_TYPE layer, UIAnchor.Side anchor, string name)
	{
		// Resolves or creates the anchor for the layer and side, then parents the new object under
		// it.
		Transform anc_trans = GetAnchorTransform(layer, anchor);

		return _Instantiate(obj, anc_trans, name);
	}
	private static GameObject _Instantiate(UnityEngine.Object obj, Transform trs, string name)
	{
		GameObject main_obj = (GameObject)Instantiate(obj);
		if (string.IsNullOrEmpty(name))
		{
			// Without a name, Unity's (Clone) suffix is stripped so the object keeps its prefab
			// name.
			main_obj.name = main_obj.name.Replace("(Clone)", string.Empty);
		}
		else
		{
			main_obj.name = name;
		}

		//---------------
		// インスタンス化したオブジェクトを
		// そのまま親に設定すると、
		// 頭の大きいモデルが変になる現象が発生する為
		// 子供に付けて現在のスケール、アングル、ポジションはそのまま使う
		Vector3 pos = main_obj.transform.localPosition;
		Vector3 angle = main_obj.transform.localEulerAngles;
		Vector3 scale = main_obj.transform.localScale;

		main_obj.transform.parent = trs;
		main_obj.transform.localPosition = pos;
		main_obj.transform.localEulerAngles = angle;
		main_obj.transform.localScale = scale;

		// 管理しているオブジェクトを生成されたことを知らせ、その管理対象にする
		Manage(main_obj);

		return main_obj;
	}
}
