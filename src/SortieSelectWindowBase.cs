/*
 * Wraps content in a shared window prefab that plays an open and close effect. The effect comes
 * from a legacy Animation clip found in the children or, when there is none, from a UIPlayTween,
 * together with an alpha tween on the wall sprite. Create loads and caches the window prefab,
 * reparents the content and passes it to SetContent, which puts the window where the content was
 * and nests the content under the window sprite; the window is then registered with UIManager.
 * While opening or closing, the base transition waits until the clip stops and both tween flags
 * are cleared, and close clicks are ignored meanwhile. Once opened it hides the scene's mesh
 * renderers, and on close it restores them.
 */
using UnityEngine;

/// <summary>
/// 派遣先選択画面での測定用ウィンドウ
/// </summary>
public class SortieSelectWindowBase : WindowSystem
{
	private const string DEFAULT_ANIMATION_NAME = "SortieWindowOpen";
	private const string WALL_SPRITE_NAME = "common_part_bg";

	/// <summary>表示アニメーション名</summary>
	[SerializeField]
	protected string m_AnimationName;

	/// <summary>ウィンドウ表示sprite</summary>
	[SerializeField]
	protected UISprite m_WindowSprite;

	/// <summary>一時半透明になる壁sprite</summary>
	[SerializeField]
	protected UISprite m_WallSprite;

	/// <summary>閉じるためのボタン</summary>
	[SerializeField]
	protected Collider m_ColliderButton;

	/// <summary>ウィンドウに表示するコンテンツ</summary>
	[SerializeField]
	protected GameObject m_Contents;

	/// <summary>アニメーション管理</summary>
	protected Animation m_Anim;
	/// <summary>
	/// Looked up by m_AnimationName in Awake; OnOpen and OnClose change its speed and time to play
	/// the same clip forward or backward.
	/// </summary>
	protected AnimationState m_AnimState;

	/// <summary>tween管理</summary>
	protected UIPlayTween m_Tween;
	/// <summary>
	/// Set when the tween starts and cleared only by OnTweenFinished; while true, Opening, Closing
	/// and OnClickClose return early.
	/// </summary>
	protected bool m_TweenPlaying;
	protected UITweener m_WallAnim;
	/// <summary>
	/// Same rule as m_TweenPlaying, cleared by OnWallTweenFinished.
	/// </summary>
	protected bool m_WallAnimPlaying;

	/// <summary>ウィンドウ表示用バナー</summary>
	public UISprite WindowSprite { get { return m_WindowSprite; } }
	/// <summary>閉じるボタンの有効無効設定</summary>
	public bool EnableCloseButton
	{
		get
		{
			return (m_ColliderButton.gameObject.activeSelf);
		}
		set
		{
			m_ColliderButton.gameObject.SetActive(value);
		}
	}

	/// <summary>
	/// Renderers hidden in OnOpened, kept so OnClose re-enables exactly that set; null until the
	/// first open.
	/// </summary>
	private MeshRenderer[] models;

	/// <summary>実際に適用する</summary>
	static Object s_prefab = null;

	protected override void Awake()
	{
		// An unset clip name falls back to the default open clip.
		if (string.IsNullOrEmpty(m_AnimationName))
		{
			m_AnimationName = DEFAULT_ANIMATION_NAME;
		}

		// The wall sprite must carry a TweenAlpha, whose finish callback clears m_WallAnimPlaying.
		m_WallAnim = m_WallSprite.gameObject.GetComponent<TweenAlpha>();
		m_WallAnim.onFinished.Add(new EventDelegate(this.OnWallTweenFinished));

		m_TweenPlaying = false;
		m_WallAnimPlaying = false;

		// アニメーション実行
		m_Anim = GetComponentInChildren<Animation>();
		if (m_Anim != null)
		{
			m_AnimState = m_Anim[m_AnimationName];
			// When the clip plays on its own, the wall fade starts with it; otherwise the wall
			// tween stays disabled until OnOpen plays it.
			if (m_Anim.playAutomatically)
			{
				m_WallAnim.enabled = true;
				m_WallAnimPlaying = true;
				m_WallAnim.Play(true);
			}
			else
			{
				m_WallAnim.enabled = false;
			}
		}

		// tween 再生
		else
		{
			// Without an Animation, a UIPlayTween on this object is required; because the trigger
			// is set to OnActivate just before the check below, the tween and the wall fade start
			// here.
			m_Tween = this.GetComponent<UIPlayTween>();
			m_Tween.trigger = AnimationOrTween.Trigger.OnActivate;
			m_Tween.playDirection = AnimationOrTween.Direction.Forward;
			m_Tween.includeChildren = true;
			m_Tween.onFinished.Add(new EventDelegate(this.OnTweenFinished));

			if (m_Tween.trigger == AnimationOrTween.Trigger.OnActivate)
			{
				m_TweenPlaying = true;
				m_Tween.Play(true);
				m_WallAnim.enabled = true;
				m_WallAnimPlaying = true;
			}
			else
			{
				m_WallAnim.enabled = false;
			}
		}

		// Base setup runs after the animation source and both flags are prepared.
		base.Awake();
	}

	protected override void OnDestroy()
	{
		m_Contents = null;
		m_AnimationName = null;
		m_Anim = null;
		m_AnimState = null;
		base.OnDestroy();
	}

	/// <summary>
	/// ウィンドウを生成して主張する
	/// 生成したコンテンツはウィンドウにぶら下げ．ウィンドウは親にぶら下げる
	/// UIManager経由なので他のUIと合わせて一括で消すことが出来る
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="content_prefab"></param>
	/// <param name="layer"></param>
	/// <param name="go_name"></param>
	/// <returns></returns>
	public static T Create<T>(string content_prefab_name, PANEL_TYPE layer,
										string go_name = null) where T : MonoBehaviour
	{
		// The content is instantiated from the given path and parented under the layer's centre
		// anchor before being wrapped.
		Object prefab = ResourceLoader.Load(content_prefab_name);
		GameObject content = (GameObject)Instantiate(prefab);
		Transform parent = UIManager.GetAnchorTransform(layer, UIAnchor.Side.Center);
		T component = Create<T>(content, parent);

		return (component);
	}

	/// <summary>
	/// ウィンドウを生成して主張する
	/// 生成したコンテンツはウィンドウにぶら下げ．ウィンドウは親にぶら下げる
	/// UIManager経由なので他のUIと合わせて一括で消すことが出来る
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="content"></param>
	/// <param name="parent"></param>
	/// <returns></returns>
	public static T Create<T>(GameObject content, Transform parent) where T : MonoBehaviour
	{
		// The window prefab is loaded once and cached in a static field for every later call.
		if (s_prefab == null)
		{
			string prefab_path = "Assets/Resources/Prefabs/Interfaces/Common/sortie_select_window_base.prefab";

			s_prefab = ResourceLoader.Load(prefab_path);
		}

		GameObject go_window_base = (GameObject)Instantiate(s_prefab);

		// For content named "shop" the window becomes "window_shop".
		go_window_base.name = "window_" + content.name;

		// サイズ計測
		Vector3 scale_container = content.transform.localScale;

		// ウィンドウにコンテンツを添える
		content.transform.parent = parent;
		// The content takes the parent's layer only when a parent is given.
		if (parent != null)
		{
			Utility.SetLayerRecursively(content, parent.gameObject.layer);
		}

		// コンテンツのサイズを変えない
		content.transform.localScale = scale_container;

		// ウィンドウのサイズ設定からのコンテンツ取得用コンポーネントの取得が必須になる
		SortieSelectWindowBase window = go_window_base.GetComponent<SortieSelectWindowBase>();

		// ウィンドウにコンテンツをくっつけつつウィンドウもくっつける(これで子供も無理やりウィンドウに見える)
		window.SetContent(content);
		// Registering with UIManager lets the window be removed together with other UI; the window
		// is then set to its parent's origin, overriding the position copied from the content in
		// SetContent.
		UIManager.Manage(go_window_base);

		go_window_base.transform.localPosition = Vector3.zero;

		// The result is the T component on the content, not the window, and is null when the
		// content has no T.
		T comp = (content.GetComponent(typeof(T)) as T);

		return (comp);
	}

	/// <summary>
	/// ウィンドウの明示的な削除
	/// 本来はUIManager経由で全て纏めて削除すべき
	/// </summary>
	/// <param name="window"></param>
	public static void Destroy(GameObject window)
	{
		UIManager.DestroyUIObject(window.gameObject);
	}

	/// <summary>
	/// ウィンドウに対してコンテンツをくっつける
	/// 単純な親子化なので大きさは変わらない
	/// </summary>
	/// <param name="content"></param>
	public void SetContent(GameObject content)
	{
		m_Contents = content;
		if (content != null)
		{
			// The window and all its children take the content's layer.
			Utility.SetLayerRecursively(this.gameObject, content.layer);

			// ぶら下げているウィンドウで親子関係を作る
			// 繋げたポジションはコンテンツのものに合わせる
			// ⇒アニメーションでコンテンツを動かすときにウィンドウの影響を受けないようにするために子化を逆にしない
			transform.parent = content.transform.parent;
			// The window copies the content's local position and scale; the content is then reset
			// to origin and unit scale under the window sprite, so it appears where it was while
			// the sprite's scaling effect does not act on the window's placement.
			transform.localPosition = content.transform.localPosition;
			transform.localScale = content.transform.localScale;

			// ウィンドウに親子化で引っ付けさせた後に，コンテンツにウィンドウの大きさをキープさせる
			// ⇒アニメーションによるウィンドウの拡大効果を被らないように
			content.transform.parent = m_WindowSprite.transform;
			content.transform.localPosition = Vector3.zero;
			content.transform.localScale = Vector3.one;
			// Content that is a SortieSelectWindow is given a reference back to this window.
			SortieSelectWindow comp = content.GetComponent<SortieSelectWindow>();
			if (comp != null)
			{
				comp.SetWindow(this);
			}

		}
		else
		{
		}
	}

	/// <summary>
	/// ウィンドウの展開演出
	/// </summary>
	protected override void OnOpen()
	{
		base.OnOpen();

		if (m_Anim != null)
		{
			// The open clip plays from the start at half speed.
			m_AnimState.speed = 0.5f;
			m_AnimState.time = 0.0f;
			m_Anim.Play(m_AnimationName);
		}
		else if (m_Tween != null)
		{
			m_TweenPlaying = true;
			m_Tween.Play(true);
		}

		if (m_WallAnim != null)
		{
			m_WallAnimPlaying = true;
			m_WallAnim.Play(true);
		}

		// Hiding the scene is left to OnOpened through OpenedDelegate rather than done at the
		// start of the effect.
		OpenedDelegate += this.OnOpened;
	}

	private void OnOpened()
	{

		if (SceneObject.Instance != null)
		{
			// The scene object component is disabled while the window is open.
			SceneObject.Instance.enabled = false;
		}

		if (SceneManager.Instance != null)
		{
			// Every MeshRenderer under the scene manager is captured and its GameObject
			// deactivated.
			models = SceneManager.Instance.gameObject.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer model in models)
			{
				model.gameObject.SetActive(false);
			}
		}

	}

	/// <summary>
	/// ウィンドウの折りたたみ演出
	/// </summary>
	protected override void OnClose()
	{
		// The scene is restored before the closing effect starts.
		if (SceneObject.Instance != null)
		{
			SceneObject.Instance.enabled = true;
		}

		if (models != null)
		{
			foreach (MeshRenderer model in models)
			{
				// Renderers destroyed while the window was open are skipped.
				if (model != null)
				{
					model.gameObject.SetActive(true);

					// モデルを再表示した場合、待機モーションが再生されないため明示的に再生を命じる
					SimChara[] charas = model.transform.GetComponentsInChildren<SimChara>();
					foreach (SimChara chara in charas)
					{
						chara.PlayIdleMotion();
					}
				}
			}
		}
		base.OnClose();

		if (m_Anim != null)
		{
			// Speed -1 with time set to the clip length plays the open clip backward from its end.
			m_AnimState.speed = -1.0f;
			m_AnimState.time = m_AnimState.length;
			m_Anim.Play(m_AnimationName);
		}
		else if (m_Tween != null)
		{
			m_TweenPlaying = true;
			// Play(false) runs the tween in reverse.
			m_Tween.Play(false);
		}

		if (m_WallAnim != null)
		{
			m_WallAnimPlaying = true;
			m_WallAnim.Play(false);
		}
	}

	/// <summary>
	/// ウィンドウの展開中
	/// </summary>
	protected override void Opening()
	{
		// The panel and its children are rebuilt every frame of the transition.
		m_WindowSprite.panel.Invalidate(true);
		if ((m_Anim != null) && m_Anim.IsPlaying(m_AnimationName))
		{ return; }
		if (m_TweenPlaying)
		{ return; }
		if (m_WallAnimPlaying)
		{ return; }
		// The base opening step runs only when the clip and both tweens have finished.
		base.Opening();
	}

	/// <summary>
	/// ウィンドウの折りたたみ中
	/// </summary>
	protected override void Closing()
	{
		// Same gating as Opening, applied to the closing transition.
		m_WindowSprite.panel.Invalidate(true);
		if ((m_Anim != null) && m_Anim.IsPlaying(m_AnimationName))
		{
			return;
		}

		if (m_TweenPlaying)
		{
			return;
		}

		if (m_WallAnimPlaying)
		{
			return;
		}

		base.Closing();
	}

	private void OnTweenFinished()
	{
		m_TweenPlaying = false;
	}

	private void OnWallTweenFinished()
	{
		m_WallAnimPlaying = false;
	}

	/// <summary>
	/// ウィンドウを閉じるを呼び出したタイミングで一つ制御が挟まる
	/// コンテンツの処理の割り込みで鍵をかける
	/// </summary>
	/// <param name="go"></param>
	protected override void OnClickClose(GameObject go)
	{
		// Close clicks are dropped while any open or close effect is still running.
		if ((m_Anim != null) && m_Anim.IsPlaying(m_AnimationName))
		{ return; }
		if (m_TweenPlaying)
		{ return; }
		if (m_WallAnimPlaying)
		{ return; }
		base.OnClickClose(go);
	}
}
