/*
 * Builds, wires and styles clickable UI icons. The static Create instantiates an icon prefab
 * chosen by IconType and caches only the most recently loaded prefab. Awake attaches NGUI touch
 * handlers that feed press, drag and scroll into a timer, and Update turns that timer into a
 * long-press event. SetTexture and the polling in Update share m_crnt_pict_path to load and fade
 * in the main texture, and OnDestroy unloads it. SetButtonStyle switches between a pressable look
 * and a static look by changing the background sprite, widget positions and colliders together.
 */
using UnityEngine;
using System;

public abstract class IconBase : MonoBehaviour
{
	#region -
	/// <summary>
	/// 長押し秒数
	/// </summary>
	const float			LONG_HOVER_SEC = 0.9f;

	/// <summary>
	/// ホバリング経過時間
	/// </summary>
	float				hoveringTime;

	/// <summary>
	/// 押下中か否か
	/// </summary>
	protected bool		isPressed;
	#endregion
	
	#region Property
	/// <summary>
	/// Each subclass reports its kind. ItemIcon returns Item, and IconExtend_TouchInfoFrame picks
	/// its shared info window from this value.
	/// </summary>
	public abstract IconType	IconType { get; }
	#endregion
	
	#region Change to protected-set on the inherited class.
	/// <summary>
	/// 汎用: アイコンボタンのルート
	/// </summary>
	[SerializeField]
	protected Transform m_button_root = null;

	/// <summary>
	/// 汎用: アイコンのUIボタン
	/// </summary>
	[SerializeField]
	protected UIButton m_ui_button = null;

	/// <summary>
	/// 汎用: アイコンのUIボタン
	/// </summary>
	[SerializeField]
	protected UIButtonScale m_ui_button_scale = null;

	/// <summary>
	/// 汎用: ボタンテクスチャ(等級下地用テクスチャなど)
	/// </summary>
	[SerializeField]
	protected UISprite m_button_sprite = null;

	/// <summary>
	/// 汎用: オブジェクトのルート
	/// </summary>
	[SerializeField]
	protected GameObject m_obj_root = null;

	/// <summary>
	/// 汎用: メインテクスチャ
	/// </summary>
	[SerializeField]
	protected UITexture m_main_texture = null;
	#endregion
	
	#region -
	/// <summary>
	/// Touch listener. (Different from instance variable at each derived class)
	/// </summary>
	[HideInInspector]
	public UIEventListener	m_touch_listenter = null;
	
	/// <summary>
	/// 汎用: ステートラベル
	/// </summary>
	public UILabel	m_state_label = null;
	
	/// <summary>
	/// 長押し用 長押し確立時に呼ばれるイベント
	/// </summary>
	public Action<IconBase>	eventLongPush;
	
	/// <summary>
	/// クリック時に呼ばれるイベント
	/// </summary>
	public Action<IconBase>	eventClicked;
	
	/// <summary>
	/// 押下時に呼ばれるイベント
	/// </summary>
	public Action<IconBase>	eventPress;
	
	/// <summary>
	/// 押下解除時に呼ばれるイベント
	/// </summary>
	public Action<IconBase>	eventRelease;
	
	/// <summary>
	/// Encapsulate contents which have UIWidget.
	/// </summary>
	private	UIWidget[]	m_widgets = null;
	
	/// <summary>
	/// The current loading texture's path
	/// </summary>
	private string m_crnt_pict_path = string.Empty;
	#endregion

	#region Static
	/// <summary>
	///	前回生成したアイコンのタイプ
	/// </summary>
	static IconType		s_type;
	/// <summary>
	///	前回生成したアイコンのプレハブ
	/// </summary>
	static GameObject	s_prefab;
	#endregion

	#region Field
	/// <summary>
	/// ボタン押せるスタイルのときの等級背景用スプライト名
	/// </summary>
	protected	string	ButtonIconBG = "icon_bg_02";

	/// <summary>
	/// ボタン押せないスタイルのときの等級背景用スプライト名
	/// </summary>
	protected	string	NoButtonIconBG = "icon_bg";

	/// <summary>
	/// ボタンとして振る舞うスタイルか否か
	/// </summary>
	private bool		m_is_button = true;
	#endregion
	
	#region Property
	/// <summary>
	/// ボタンスタイルのときの位置
	/// </summary>
	protected Vector3 ButtonPos
	{
		get
		{
			// Falls back to the origin when no button root is assigned, so SetButtonStyle then
			// shifts widgets by the whole NoButtonPos offset.
			return m_button_root != null ? m_button_root.localPosition : Vector3.zero;
		}
	}
	
	/// <summary>
	/// ボタン押せないスタイルのときの位置
	/// </summary>
	protected Vector3 NoButtonPos
	{
		get
		{
			// Fixed static-style position. With the button root at (0,2,0), the offset used by
			// SetButtonStyle is (0,-4,0) minus (0,2,0), which gives (0,-6,0).
			return new Vector3( 0, -4.0f, 0 );
		}
	}
	#endregion

	#region Method

	#region Static Method
	public static T Create<T>(IconType type) where T : IconBase
	{
		// The cache keeps one prefab, for the last type requested. Create(Hero), then
		// Create(Item), then Create(Hero) therefore loads a prefab on all three calls.
		if(s_prefab == null || s_type != type ) {
			s_type = type;
			string path = GetPrefabPath(type);
			s_prefab = (GameObject)ResourceLoader.Load( path );
		}
		
		// Every call makes a new scene copy of the cached prefab.
		GameObject obj = MonoBehaviour.Instantiate(s_prefab) as GameObject;
		
		// If the prefab has no component of type T, the result is null and the instantiated object
		// stays in the scene.
		return obj.GetComponent<T>();
	}

	public static IconBase Create(IconType type)
	{
		// Returns whichever IconBase subclass the chosen prefab carries.
		return Create<IconBase>(type);
	}
	
	/// <summary>
	///	アイコンの種類からプレハブのPathを返す.
	/// </summary>
	private static string GetPrefabPath(IconType type)
	{
		// Types with no case here fall through to the item prefab below.
		switch (type)
		{
			case IconType.Hero:			return "Assets/Resources/Prefabs/Interfaces/Icon/hero_icon.prefab";
			case IconType.Crew:			return "Assets/Resources/Prefabs/Interfaces/Icon/crew_icon.prefab";
			case IconType.Item:			return "Assets/Resources/Prefabs/Interfaces/Icon/item_icon.prefab";
			case IconType.Ship:			return "Assets/Resources/Prefabs/Interfaces/Icon/ship_icon.prefab";
			case IconType.SortieShip:	return "Assets/Resources/Prefabs/Interfaces/Common/sortie_ship.prefab";
			case IconType.Obj:			return "Assets/Resources/Prefabs/Interfaces/Icon/obj_icon.prefab";

			case IconType.ItemLoginBonus:	return "Assets/Resources/Prefabs/Interfaces/Icon/item_icon_loginbonus.prefab";
			case IconType.ItemRtsResult:	return "Assets/Resources/Prefabs/Interfaces/Icon/item_icon_result.prefab";
		}

		// 見つからない場合はアイテム
		return "Assets/Resources/Prefabs/Interfaces/Icon/item_icon.prefab";
	}
	#endregion
	
	#region Unity Method
	protected virtual void Awake()
	{
		// The listener sits on the UIButton's object when one is assigned, and on the icon itself
		// otherwise. IconExtend_TouchInfoFrame adds its handlers to this same listener, so this
		// must be set before that component's Awake.
		GameObject targetObj = (m_ui_button == null) ? this.gameObject : m_ui_button.gameObject;
		m_touch_listenter    = UIEventListener.Get(targetObj);
		m_touch_listenter.onClick    += OnClickButton;
		m_touch_listenter.onDrag     += OnDragButton;
		m_touch_listenter.onScroll   += OnScrollButton;
		m_touch_listenter.onPress    += OnPressButton;

		// Cached once and without inactive children. SetButtonStyle moves only these widgets, so
		// widgets added or activated later are not shifted.
		m_widgets = this.GetComponentsInChildren<UIWidget>();
	}
	
	protected virtual void OnDestroy()
	{
		// Releases the bundle of the last path passed to SetTexture.
		if(!string.IsNullOrEmpty(m_crnt_pict_path)) {
			AssetBundleData.Unload(m_crnt_pict_path,true);
		}
	}

	protected virtual void Update()
	{
		////////////////////////////////////////
		// 長押し成立を検知.
		////////////////////////////////////////
		// isPressed が false (ボタンから指が離されている) ならば計測は行われない.
		if( isPressed )
		{
			// The timer keeps running while pressed. It resets on release only when eventLongPush
			// is set, on a positive scroll, on any drag, or when the threshold is crossed.
			hoveringTime += Time.fixedDeltaTime;

			// 長押し秒数を規定したら
			if( LONG_HOVER_SEC < hoveringTime )
			{
				// Clearing isPressed makes the long push fire once per press; another long push
				// needs a fresh press.
				hoveringTime = 0.0f;
				isPressed = false;
				if( eventLongPush != null )
				{
					eventLongPush( this );
				}
			}
		}

		////////////////////////////////////////
		// テクスチャのロード完了の検知.
		////////////////////////////////////////
		if (m_main_texture != null && m_main_texture.mainTexture == null)
		{
			// Polls every frame while no texture is shown, covering loads that SetTexture could
			// not complete at once. Once the texture is found, it fades in from alpha 0 to 1 over
			// 0.2 seconds.
			Texture2D tex = (Texture2D)ResourceLoader.Load(m_crnt_pict_path);
			if (tex != null)
			{
				m_main_texture.mainTexture = tex;
				m_main_texture.alpha = 0.0f;
				TweenAlpha tweenAlpha = TweenAlpha.Begin(m_main_texture.gameObject , 0.2f , 1.0f);
				// Makes the fade start from the alpha of 0 set just above.
				tweenAlpha.SetStartToCurrentValue();
				tweenAlpha.onFinished.Add(new EventDelegate(ForceUpdateColor));
			}
		}
	}

	protected void ForceUpdateColor()
	{
		// The colour updater is optional; without it this does nothing.
		NGUIColorInheritance updater = GetComponent<NGUIColorInheritance>();
		if( updater )
		{
			updater.UpdateChild( m_main_texture );
		}
	}
	#endregion

	#region Public Method
	public void SetDepth(UIWidget parent)
	{
		// Puts the icon above the given widget. A parent at depth 10 adds 11 to every icon widget.
		SetDepth(parent.depth + 1);
	}

	public void SetDepth(int depth)
	{
		// Includes inactive children and adds to existing depths, so their relative order is kept.
		// Widgets at 0 and 2 with SetDepth(5) become 5 and 7, and a second call adds again.
		UIWidget[]	widgets = this.GetComponentsInChildren<UIWidget>(true);
		foreach(UIWidget widget in widgets) {
			widget.depth += depth;
		}
	}

	// texture設定.
	protected void SetTexture(string path)
	{
		// A null path is ignored, and a path equal to the current one does nothing, so repeated
		// calls do not reload.
		if(path == null) return;
		
		if(!path.Equals(m_crnt_pict_path)) {
			// 以前のを覚えておく.
			if(m_main_texture.mainTexture != null && !string.IsNullOrEmpty(m_crnt_pict_path) == true) {
				// The previous bundle is unloaded only when a texture is showing and a previous
				// path exists.
				m_main_texture.mainTexture = null;
				AssetBundleData.Unload(m_crnt_pict_path,true);
			}
			m_crnt_pict_path = path;
			// The file is requested and then looked up at once. If it is not ready yet, the
			// texture is cleared and hidden with alpha 0, and the polling in Update later assigns
			// it with a fade.
			AssetBundleManager.LoadFile(path, true);
			Texture2D tex = (Texture2D)ResourceLoader.Load(m_crnt_pict_path);
			if (tex == null)
			{
				m_main_texture.mainTexture = null;
				m_main_texture.alpha = 0.0f;
			}else{
				m_main_texture.mainTexture = tex;
				m_main_texture.alpha = 1.0f;
			}
		}
	}
	
	public void Dispose()
	{
		// Destroys the whole icon object, not just this component.
		Destroy(this.gameObject);
	}
	
	public virtual void SetButtonStyle( bool is_button )
	{
		// Nothing happens when the style is unchanged. m_is_button starts true, so a first call
		// with true does nothing.
		if( m_is_button != is_button )
		{
			m_is_button = is_button;

			// ボタンコンポーネントの上書設定を反映する.
			if( m_ui_button != null )
			{
				m_ui_button.normalSprite = is_button ? ButtonIconBG : NoButtonIconBG;
			}

			// 等級背景を直接いじってる場合():ItemIcon等.
			if( m_button_sprite != null )
			{
				m_button_sprite.spriteName = is_button ? ButtonIconBG : NoButtonIconBG;
				m_button_sprite.MakePixelPerfect();
			}

			// 位置調整.
			Vector3	offset = NoButtonPos - ButtonPos;
			// Switching to the static style adds the offset, and switching back subtracts it. With
			// an offset of (0,-6,0), top-level widgets move down 6 and later return.
			foreach( var widget in m_widgets )
			{
				// Skips the object root itself, and skips widgets whose parent, other than the
				// object root, is a widget, because those move with their parent.
				if( widget.transform == m_obj_root.transform ) { continue; }
				
				if( widget.transform.parent != m_obj_root.transform )
				{
					var parent_widget = widget.transform.parent.GetComponent<UIWidget>();
					if( parent_widget != null ) { continue; }
				}
				widget.transform.localPosition += (is_button == true ? -offset : offset);
			}

			if( m_ui_button_scale != null )
			{
				m_ui_button_scale.enabled = is_button;
			}

			// Touch input follows the style, so the static style also stops clicks.
			SetActiveCollider( is_button );
		}
	}

	public void SetActiveCollider(bool active) {
		if( m_ui_button != null ) {
			// With a UIButton, both its collider and the component are toggled; otherwise only the
			// icon's own collider is.
			m_ui_button.collider.enabled	= active;
			m_ui_button.enabled	= active;
		} else {
			this.collider.enabled = active;
		}
	}

	public UIButton GetButton()
	{
		return m_ui_button;
	}

	public UISprite GetButtonSprite()
	{
		return m_button_sprite;
	}

	public UIButtonScale GetButtonScale()
	{
		return m_ui_button_scale;
	}
	#endregion

	#region Event Method
	/// <summary>
	/// Invoke an event eventClicked.
	/// </summary>
	protected virtual void OnClickButton( GameObject go )
	{
		if( eventClicked != null )
		{
			eventClicked(this);
		}
	}

	/// <summary>
	/// 押下イベント(UIEventListener.onPress)
	/// </summary>
	protected virtual void OnPressButton(GameObject go, bool isPressed)
	{
		this.isPressed = isPressed;
		// With a long-push handler set, eventPress and eventRelease are never raised, so the two
		// modes exclude each other. Release then only resets the timer.
		if( eventLongPush != null)
		{
			if( !isPressed )
			{
				hoveringTime = 0.0f;
			}
		}
		else
		{
			if( isPressed )
			{
				if( eventPress != null )
				{
					eventPress( this );
				}
			}
			else
			{
				if( eventRelease != null )
				{
					eventRelease( this );
				}
			}
		}
	}
	
	/// <summary>
	/// スクロール(ホイール)イベント
	/// </summary>
	protected virtual void OnScrollButton(GameObject go, float delta)
	{
		// 手前側からスクロールしたらキャンセル
		if( 0.0f < delta  )
		{
			// Only a positive delta cancels a pending long press; zero or a negative delta leaves
			// it running.
			hoveringTime = 0.0f;
			isPressed = false;
		}
	}

	/// <summary>
	/// ドラッグイベント
	/// </summary>
	protected virtual void OnDragButton(GameObject go, Vector2 deleta)
	{
		// A drag's magnitude is never negative, so any drag with movement cancels a pending long
		// press.
		OnScrollButton(go, deleta.magnitude);
	}
	#endregion

	#region Extend System
	/// <summary>
	/// 拡張: 対象タッチ時、画面にウィンドウを表示する.
	/// </summary>
	public void Extend_TouchInfoFrame()
	{
		// Adds at most one frame extension and enables the collider so touches reach it.
		IconExtend_TouchInfoFrame frame = this.gameObject.GetComponent<IconExtend_TouchInfoFrame>();
		if( frame == null ) {
			frame = this.gameObject.AddComponent<IconExtend_TouchInfoFrame>();
		}
		SetActiveCollider( true );
	}
	
	/// <summary>
	/// 拡張: 対象タッチ時、画面にウィンドウを表示する, 解除.
	/// </summary>
	public void Extend_Remove<T>() where T : IconExtend
	{
		T frame = this.gameObject.GetComponent<T>();
		if( frame != null ) {
			// Removes only the extension component; the icon stays.
			GameObject.DestroyObject(frame);
		}
	}
	
	/// <summary>
	/// 拡張: 対象タッチ時、画面にウィンドウを表示する, 解除.
	/// </summary>
	public void Extend_RemoveAll()
	{
		// Every IconExtend component on the icon is removed, whatever its subtype.
		IconExtend[]	extends = this.gameObject.GetComponents<IconExtend>();
		foreach( IconExtend ext in extends )
		{
			GameObject.DestroyObject(ext);
		}
	}
	#endregion
	
	#endregion
}
