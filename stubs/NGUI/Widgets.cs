// Stands in for NGUI 3.5: widgets, panels, root, anchors and the UI camera; they keep their state, nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	GameObject mGo;
	Transform mTrans;
	UIRect mParent;
	bool mParentFound;

	public GameObject cachedGameObject { get { if (mGo == null) mGo = gameObject; return mGo; } }
	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	public UIRect parent
	{
		get
		{
			if (!mParentFound) { mParentFound = true; mParent = NGUITools.FindInParents<UIRect>(cachedTransform.parent); }
			return mParent;
		}
	}

	public abstract float alpha { get; set; }
	public abstract float CalculateFinalAlpha(int frameID);
	public abstract Vector3[] localCorners { get; }
	public Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			for (int i = 0; i < 4; ++i) c[i] = cachedTransform.TransformPoint(c[i]);
			return c;
		}
	}

	/// <summary>Centres of the left, top, right and bottom edges, in relativeTo's space (world when null).</summary>
	public virtual Vector3[] GetSides(Transform relativeTo)
	{
		Vector3[] c = worldCorners;
		Vector3[] s = new Vector3[4];
		for (int i = 0; i < 4; ++i)
		{
			s[i] = Vector3.Lerp(c[i], c[(i + 1) % 4], 0.5f);
			if (relativeTo != null) s[i] = relativeTo.InverseTransformPoint(s[i]);
		}
		return s;
	}

	public virtual void Invalidate(bool includeChildren) { }
	public virtual void ParentHasChanged() { mParentFound = false; }

	protected virtual void Awake() { mGo = gameObject; mTrans = transform; }
	protected virtual void OnEnable() { mParentFound = false; }
	protected virtual void OnDisable() { }
	protected void Start() { OnStart(); }
	public void Update() { OnUpdate(); }
	protected abstract void OnStart();
	protected virtual void OnUpdate() { }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;
	[SerializeField] protected Material mMat;
	[SerializeField] protected Shader mShader;

	UIPanel mPanel;
	[System.NonSerialized] public UIDrawCall drawCall;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	public UIPanel panel
	{
		get { if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(cachedTransform); return mPanel; }
		set { mPanel = value; }
	}

	public virtual Material material { get { return mMat; } set { mMat = value; } }
	public virtual Texture mainTexture { get { return mMat != null ? mMat.mainTexture : null; } set { } }
	public virtual Shader shader { get { return mMat != null ? mMat.shader : mShader; } set { mShader = value; } }
	/// <summary>
	/// Always false in this stub, which builds no geometry; NGUI's widget answers true once its
	/// geometry holds vertices.
	/// </summary>
	public virtual bool hasVertices { get { return false; } }

	/// <summary>Corners bottom-left, top-left, top-right, bottom-right, in local space.</summary>
	public override Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	/// <summary>
	/// frameID is ignored: the product of this alpha and the parents' alphas is worked out again on
	/// every call, whereas NGUI keeps the result for the rest of that frame.
	/// </summary>
	public override float CalculateFinalAlpha(int frameID)
	{
		UIRect p = parent;
		return p != null ? p.CalculateFinalAlpha(frameID) * mColor.a : mColor.a;
	}

	public override void ParentHasChanged() { base.ParentHasChanged(); mPanel = null; }
	protected override void OnEnable() { base.OnEnable(); mPanel = null; }
	protected override void OnStart() { }

	/// <summary>
	/// Empty in this stub; NGUI's widget marks itself as changed here so that its panel rebuilds
	/// the widget's geometry.
	/// </summary>
	public virtual void MarkAsChanged() { }

	public virtual void MakePixelPerfect()
	{
		Vector3 p = cachedTransform.localPosition;
		cachedTransform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}

	public Bounds CalculateBounds() { return CalculateBounds(null); }

	public Bounds CalculateBounds(Transform relativeParent)
	{
		Vector3[] c = relativeParent == null ? localCorners : worldCorners;
		if (relativeParent != null) for (int i = 0; i < 4; ++i) c[i] = relativeParent.InverseTransformPoint(c[i]);
		Bounds b = new Bounds(c[0], Vector3.zero);
		for (int i = 1; i < 4; ++i) b.Encapsulate(c[i]);
		return b;
	}

	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		Vector3[] c = localCorners;
		box.center = Vector3.Lerp(c[0], c[2], 0.5f);
		box.size = new Vector3(mWidth, mHeight, box.size.z);
	}

	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }
}

public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected Flip mFlip = Flip.Nothing;
	[SerializeField] protected float mFillAmount = 1f;

	public virtual Type type { get { return mType; } set { mType = value; } }
	public Flip flip { get { return mFlip; } set { mFlip = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : null; } set { } }
	public override Texture mainTexture { get { Material m = material; return m != null ? m.mainTexture : null; } set { } }
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;

	public override Texture mainTexture
	{
		get { return mTexture != null ? mTexture : (mMat != null ? mMat.mainTexture : null); }
		set { mTexture = value; }
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Texture tex = mainTexture;
		if (tex != null) { mWidth = tex.width; mHeight = tex.height; }
	}
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] Color mGradientTop = Color.white;
	[SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) FitToText();
		}
	}

	/// <summary>
	/// Gives the raw text unchanged in this stub; NGUI gives the text after it has been wrapped and
	/// fitted to the label's size.
	/// </summary>
	public string processedText { get { return mText; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
	public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }
	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; } }
	public Color gradientTop { get { return mGradientTop; } set { mGradientTop = value; } }
	public Color gradientBottom { get { return mGradientBottom; } set { mGradientBottom = value; } }

	public Vector2 printedSize { get { UpdateNGUIText(); return NGUIText.CalculatePrintedSize(mText); } }

	void FitToText()
	{
		Vector2 s = printedSize;
		if (mOverflow == Overflow.ResizeFreely) mWidth = Mathf.Max(2, Mathf.RoundToInt(s.x));
		mHeight = Mathf.Max(2, Mathf.RoundToInt(s.y));
	}

	/// <summary>Sets NGUIText's state from this label, as Prepare and the measuring calls read it.</summary>
	public void UpdateNGUIText()
	{
		NGUIText.fontSize = mFontSize;
		NGUIText.alignment = mAlignment;
	}

	/// <summary>Moves vertices laid out from the top-left corner to the label's pivot; returns the offset.</summary>
	public Vector2 ApplyOffset(BetterList<Vector3> verts, int start)
	{
		Vector2 po = pivotOffset;
		float fx = Mathf.Lerp(0f, -mWidth, po.x);
		float fy = Mathf.Lerp(mHeight, 0f, po.y);
		for (int i = start; i < verts.size; ++i) verts.buffer[i] = verts.buffer[i] + new Vector3(fx, fy);
		return new Vector2(fx, fy);
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) FitToText();
	}
}

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, SoftClip }
	public int renderQueue = 3000;
}

public class UIAtlas : MonoBehaviour
{
	[SerializeField] Material material;
	public Material spriteMaterial { get { return material; } set { material = value; } }
	public Texture texture { get { return material != null ? material.mainTexture : null; } }
}

public class UIPanel : UIRect
{
	public delegate void OnClippingMoved(UIPanel panel);

	public OnClippingMoved onClipMove;

	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }
	public float width { get { return GetViewSize().x; } }
	public float height { get { return GetViewSize().y; } }
	public Matrix4x4 worldToLocal { get { return cachedTransform.worldToLocalMatrix; } }

	/// <summary>Centre x, y and size of the visible area in the panel's space.</summary>
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping == UIDrawCall.Clipping.None)
			{
				Vector2 s = GetViewSize();
				return new Vector4(0f, 0f, s.x, s.y);
			}
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}

	public void SetRect(float x, float y, float width, float height) { mClipRange = new Vector4(x, y, width, height); }

	public Vector2 GetViewSize()
	{
		if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
		Vector2 size = new Vector2(Screen.width, Screen.height);
		UIRoot root = NGUITools.FindInParents<UIRoot>(cachedTransform);
		if (root != null) size *= root.GetPixelSizeAdjustment(Screen.height);
		return size;
	}

	public override Vector3[] localCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - cr.z * 0.5f, y0 = cr.y - cr.w * 0.5f, x1 = x0 + cr.z, y1 = y0 + cr.w;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	/// <summary>
	/// As in UIWidget, frameID is ignored and nothing is cached per frame, unlike NGUI's panel.
	/// </summary>
	public override float CalculateFinalAlpha(int frameID)
	{
		UIPanel p = cachedTransform.parent != null ? NGUITools.FindInParents<UIPanel>(cachedTransform.parent) : null;
		return p != null ? p.CalculateFinalAlpha(frameID) * mAlpha : mAlpha;
	}

	/// <summary>Whether the widget overlaps the visible area (always when the panel doesn't clip).</summary>
	public bool IsVisible(UIWidget w)
	{
		if (w == null) return false;
		if (mClipping == UIDrawCall.Clipping.None) return true;
		Vector4 cr = finalClipRegion;
		float hx = cr.z * 0.5f, hy = cr.w * 0.5f;
		Vector3[] c = w.worldCorners;
		Vector3 a = cachedTransform.InverseTransformPoint(c[0]), b = cachedTransform.InverseTransformPoint(c[2]);
		return Mathf.Max(a.x, b.x) >= cr.x - hx && Mathf.Min(a.x, b.x) <= cr.x + hx
			&& Mathf.Max(a.y, b.y) >= cr.y - hy && Mathf.Min(a.y, b.y) <= cr.y + hy;
	}

	/// <summary>Offset that moves content min..max (panel space) inside the visible area.</summary>
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 cr = finalClipRegion;
		float hx = cr.z * 0.5f, hy = cr.w * 0.5f;
		return NGUIMath.ConstrainRect(min, max, new Vector2(cr.x - hx, cr.y - hy), new Vector2(cr.x + hx, cr.y + hy));
	}

	protected override void OnStart() { }
}

public class UIRoot : MonoBehaviour
{
	public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	public int activeHeight
	{
		get
		{
			if (scalingStyle != Scaling.PixelPerfect) return manualHeight;
			int h = Mathf.Max(2, Screen.height);
			return h < minimumHeight ? minimumHeight : (h > maximumHeight ? maximumHeight : h);
		}
	}

	public float pixelSizeAdjustment { get { return GetPixelSizeAdjustment(Screen.height); } }

	public float GetPixelSizeAdjustment(int height)
	{
		height = Mathf.Max(2, height);
		if (scalingStyle == Scaling.FixedSize) return (float)manualHeight / height;
		// FixedSizeOnMobiles reaches this min/max clamp here even though platform reports Android;
		// NGUI's root in a mobile build returns manualHeight / height for it, as for FixedSize.
		if (height < minimumHeight) return (float)minimumHeight / height;
		if (height > maximumHeight) return (float)maximumHeight / height;
		return 1f;
	}

	/// <summary>Scales the root so that activeHeight pixels span two world units.</summary>
	protected virtual void Start()
	{
		// This stub sets the scale only once, at start; NGUI's root sets it again in every Update,
		// so here a later change of Screen.height or of the root's fields leaves the scale as it
		// was.
		float s = 2f / activeHeight;
		transform.localScale = new Vector3(s, s, s);
	}
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Camera uiCamera;
	public Side side = Side.Center;
	public bool runOnlyOnce = true;

	/// <summary>Puts the object on its side of the camera's screen.</summary>
	protected virtual void Update()
	{
		if (uiCamera != null)
		{
			float x = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? 0f : (side == Side.TopRight || side == Side.Right || side == Side.BottomRight ? 1f : 0.5f);
			float y = side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight ? 0f : (side == Side.TopLeft || side == Side.Top || side == Side.TopRight ? 1f : 0.5f);
			Vector3 sp = new Vector3(x * Screen.width, y * Screen.height, 0f);
			Vector3 wp = uiCamera.ScreenToWorldPoint(sp);
			wp.z = transform.position.z;
			transform.position = wp;
		}
		if (runOnlyOnce && Application.isPlaying) enabled = false;
	}
}

public class UIViewport : MonoBehaviour
{
	public Transform topLeft;
	public Transform bottomRight;
}

public class UICamera : MonoBehaviour
{
	public enum ClickNotification { None, Always, BasedOnDelta }

	public class MouseOrTouch
	{
		public Vector2 pos;
		public GameObject current;
		public GameObject pressed;
		public GameObject dragged;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	public static List<UICamera> list = new List<UICamera>();
	public static UICamera current;
	public static Camera currentCamera;
	public static MouseOrTouch currentTouch;
	public static GameObject fallThrough;
	public static Vector2 lastTouchPosition = Vector2.zero;

	public LayerMask eventReceiverMask = -1;
	public bool allowMultiTouch = true;
	public bool useMouse = true;
	public bool useTouch = true;
	public float mouseClickThreshold = 10f;
	public float touchClickThreshold = 40f;

	Camera mCam;
	public Camera cachedCamera { get { if (mCam == null) mCam = GetComponent<Camera>(); return mCam; } }

	public static UICamera eventHandler { get { return list.Count > 0 ? list[0] : null; } }
	public static Camera mainCamera { get { UICamera uc = eventHandler; return uc != null ? uc.cachedCamera : null; } }

	/// <summary>Headless there is nothing on screen to hit.</summary>
	public static bool Raycast(Vector3 inPos, out RaycastHit hit)
	{
		hit = default(RaycastHit);
		return false;
	}

	/// <summary>
	/// This stub sends the message even to an inactive object; NGUI's Notify skips objects that are
	/// not active.
	/// </summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null) return;
		if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Sends the press and/or release of currentTouch: OnPress, then OnClick when released over the pressed object.</summary>
	public void ProcessTouch(bool pressed, bool unpressed)
	{
		MouseOrTouch t = currentTouch;
		if (t == null) return;
		current = this;
		currentCamera = cachedCamera;
		lastTouchPosition = t.pos;
		if (pressed)
		{
			t.pressed = t.current;
			t.dragged = t.current;
			Notify(t.pressed, "OnPress", true);
		}
		if (unpressed)
		{
			if (t.pressed != null)
			{
				Notify(t.pressed, "OnPress", false);
				// BasedOnDelta is treated like Always here, because mouseClickThreshold and
				// touchClickThreshold are never read; NGUI drops the click when the touch has
				// moved further than the threshold.
				if (t.current == t.pressed) { if (t.clickNotification != ClickNotification.None) Notify(t.pressed, "OnClick", null); }
				else if (t.dragged != null) Notify(t.current, "OnDrop", t.dragged);
			}
			t.pressed = null;
			t.dragged = null;
		}
		current = null;
	}

	protected virtual void Awake() { if (!list.Contains(this)) list.Add(this); }
	protected virtual void OnDestroy() { list.Remove(this); }
}
