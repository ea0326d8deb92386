// Stands in for NGUI 3.5: event delegates, UIEventListener/UIEventTrigger and the controls (buttons, toggle, input, bars, popup list, play tween/animation).
using System.Collections.Generic;
using System.Reflection;
using AnimationOrTween;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	Callback mCallback;
	public bool oneShot;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mCallback = null; } }
	public string methodName { get { return mMethodName; } set { mMethodName = value; mCallback = null; } }

	public void Set(Callback call)
	{
		mCallback = call;
		mTarget = call != null ? call.Target as MonoBehaviour : null;
		mMethodName = call != null ? call.Method.Name : null;
	}

	public void Set(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; mCallback = null; }

	/// <summary>Calls the callback, or the target's parameterless method of that name (whatever its access).</summary>
	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		for (System.Type t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (m != null) { m.Invoke(mTarget, null); return true; }
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj is Callback c) { return mCallback != null ? mCallback.Equals(c) : (mTarget == c.Target as MonoBehaviour && mMethodName == c.Method.Name); }
		EventDelegate d = obj as EventDelegate;
		if (d == null) return false;
		if (mCallback != null || d.mCallback != null) return mCallback != null && mCallback.Equals(d.mCallback);
		return mTarget == d.mTarget && mMethodName == d.mMethodName;
	}

	public override int GetHashCode() { return mCallback != null ? mCallback.GetHashCode() : (mMethodName ?? "").GetHashCode(); }

	/// <summary>Runs every delegate of the list once; one-shot delegates leave the list after running.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del == null) continue;
			del.Execute();
			if (i >= list.Count || list[i] != del) continue;
			if (del.oneShot) { list.RemoveAt(i); --i; }
		}
	}

	public static void Set(List<EventDelegate> list, Callback callback) { if (list != null) { list.Clear(); list.Add(new EventDelegate(callback)); } }
	public static void Set(List<EventDelegate> list, EventDelegate del) { if (list != null) { list.Clear(); list.Add(del); } }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	/// <summary>Adds the callback unless an equal one is already in the list.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate del in list) if (del != null && del.Equals(callback)) return del;
		EventDelegate ed = new EventDelegate(callback);
		ed.oneShot = oneShot;
		list.Add(ed);
		return ed;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev != null && ev.oneShot); }

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate del in list) if (del != null && del.Equals(ev)) return;
		EventDelegate copy = new EventDelegate();
		copy.mCallback = ev.mCallback;
		copy.mTarget = ev.mTarget;
		copy.mMethodName = ev.mMethodName;
		copy.oneShot = oneShot;
		list.Add(copy);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list != null) for (int i = 0; i < list.Count; ++i) if (list[i] != null && list[i].Equals(callback)) { list.RemoveAt(i); return true; }
		return false;
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate ev)
	{
		if (list != null) for (int i = 0; i < list.Count; ++i) if (list[i] != null && list[i].Equals(ev)) { list.RemoveAt(i); return true; }
		return false;
	}
}

/// <summary>Delegates the game sets, fired when NGUI's messages (SendMessage) reach the object.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void FloatDelegate(GameObject go, float delta);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);
	public delegate void ObjectDelegate(GameObject go, GameObject draggedObject);
	public delegate void KeyCodeDelegate(GameObject go, KeyCode key);

	public object parameter;
	public VoidDelegate onSubmit;
	public VoidDelegate onClick;
	public VoidDelegate onDoubleClick;
	public BoolDelegate onHover;
	public BoolDelegate onPress;
	public BoolDelegate onSelect;
	public FloatDelegate onScroll;
	public VectorDelegate onDrag;
	public ObjectDelegate onDrop;
	public KeyCodeDelegate onKey;

	void OnSubmit() { if (onSubmit != null) onSubmit(gameObject); }
	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
	void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
	void OnScroll(float delta) { if (onScroll != null) onScroll(gameObject, delta); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
	void OnDrop(GameObject go) { if (onDrop != null) onDrop(gameObject, go); }
	void OnKey(KeyCode key) { if (onKey != null) onKey(gameObject, key); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;

	public List<EventDelegate> onHoverOver = new List<EventDelegate>();
	public List<EventDelegate> onHoverOut = new List<EventDelegate>();
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onSelect = new List<EventDelegate>();
	public List<EventDelegate> onDeselect = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onDoubleClick = new List<EventDelegate>();

	void Fire(List<EventDelegate> list)
	{
		if (current != null) return;
		current = this;
		try { EventDelegate.Execute(list); } finally { current = null; }
	}

	void OnHover(bool isOver) { Fire(isOver ? onHoverOver : onHoverOut); }
	void OnPress(bool pressed) { Fire(pressed ? onPress : onRelease); }
	void OnSelect(bool selected) { Fire(selected ? onSelect : onDeselect); }
	void OnClick() { Fire(onClick); }
	void OnDoubleClick() { Fire(onDoubleClick); }
}

// Sends the function named to the target (this object if none) with this object, on a click.
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren;

	/// <summary>
	/// Only the OnClick trigger sends here; NGUI's UIButtonMessage also sends on hover, press,
	/// release and double-click as the trigger asks.
	/// </summary>
	void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject go = target != null ? target : gameObject;
		if (includeChildren) go.BroadcastMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;

	protected Color mColor;
	protected bool mInitDone;
	protected UIWidget mWidget;
	protected State mState = State.Normal;

	public State state { get { return mState; } set { SetState(value, false); } }

	public Color defaultColor
	{
		get { if (!mInitDone) OnInit(); return mColor; }
		set { if (!mInitDone) OnInit(); mColor = value; }
	}

	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

	protected virtual void OnInit()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		mWidget = tweenTarget.GetComponent<UIWidget>();
		mColor = mWidget != null ? mWidget.color : Color.white;
	}

	protected virtual void Awake() { if (!mInitDone) OnInit(); }

	protected virtual void OnEnable()
	{
		if (!mInitDone) OnInit();
		if (isEnabled) SetState(State.Normal, true);
	}

	protected virtual void OnHover(bool isOver) { if (isEnabled) SetState(isOver ? State.Hover : State.Normal, false); }
	protected virtual void OnPress(bool isPressed) { if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false); }

	/// <summary>Tweens the target's colour to the state's colour (at once when immediate).</summary>
	public virtual void SetState(State state, bool immediate)
	{
		if (!mInitDone) { mInitDone = true; OnInit(); }
		if (mState == state) return;
		mState = state;
		Color c = state == State.Hover ? hover : state == State.Pressed ? pressed : state == State.Disabled ? disabledColor : mColor;
		TweenColor tc = TweenColor.Begin(tweenTarget, duration, c);
		if (immediate && tc != null)
		{
			tc.value = tc.to;
			tc.enabled = false;
		}
	}
}

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public bool dragHighlight;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] protected string mNormalSprite;
	protected UISprite mSprite;

	public string normalSprite
	{
		get { return mNormalSprite; }
		set { mNormalSprite = value; if (mInitDone && mState == State.Normal) SetSprite(value); }
	}

	/// <summary>Enabled while the component is enabled and its collider (if any) is on.</summary>
	public override bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			if (col != null)
			{
				col.enabled = value;
				SetState(value ? State.Normal : State.Disabled, false);
			}
			else enabled = value;
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		mSprite = mWidget as UISprite;
		if (mSprite != null && string.IsNullOrEmpty(mNormalSprite)) mNormalSprite = mSprite.spriteName;
	}

	protected override void OnEnable()
	{
		if (isEnabled) base.OnEnable();
		else SetState(State.Disabled, true);
	}

	/// <summary>Runs onClick (with current set to this button) while the button is enabled.</summary>
	protected virtual void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			try { EventDelegate.Execute(onClick); } finally { current = null; }
		}
	}

	public override void SetState(State state, bool immediate)
	{
		base.SetState(state, immediate);
		switch (state)
		{
			case State.Normal: SetSprite(mNormalSprite); break;
			case State.Hover: SetSprite(hoverSprite); break;
			case State.Pressed: SetSprite(pressedSprite); break;
			case State.Disabled: SetSprite(disabledSprite); break;
		}
	}

	protected void SetSprite(string sp)
	{
		if (mSprite != null && !string.IsNullOrEmpty(sp) && mSprite.spriteName != sp) mSprite.spriteName = sp;
	}
}

public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;

	Vector3 mScale;
	bool mStarted;

	void Start()
	{
		if (mStarted) return;
		mStarted = true;
		if (tweenTarget == null) tweenTarget = transform;
		mScale = tweenTarget.localScale;
	}

	void OnPress(bool isPressed) { if (enabled) { Start(); TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : mScale); } }
	void OnHover(bool isOver) { if (enabled) { Start(); TweenScale.Begin(tweenTarget.gameObject, duration, isOver ? Vector3.Scale(mScale, hover) : mScale); } }
}

public class UIToggle : MonoBehaviour
{
	public static BetterList<UIToggle> list = new BetterList<UIToggle>();
	public static UIToggle current;

	public int group;
	public UIWidget activeSprite;
	public bool startsActive;
	public bool optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = true;
	bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set { if (!mStarted) startsActive = value; else if (group == 0 || value || optionCanBeNone) Set(value); }
	}

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	void Start()
	{
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	void OnClick() { if (enabled) value = !value; }

	/// <summary>Sets the state; switching one on switches off the others of its group; onChange runs with current set.</summary>
	void Set(bool state)
	{
		if (!mStarted) { mIsActive = state; startsActive = state; if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f; return; }
		if (mIsActive == state) return;
		if (group != 0 && state)
		{
			foreach (UIToggle cb in list.ToArray()) if (cb != this && cb != null && cb.group == group) cb.Set(false);
		}
		mIsActive = state;
		// Alpha switches at once here; NGUI tweens it over a short time unless instantTween is
		// set.
		if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
		if (current == null)
		{
			current = this;
			try { EventDelegate.Execute(onChange); } finally { current = null; }
		}
	}
}

/// <summary>Shows the objects of activate (hides those of deactivate) while the toggle beside it is on.</summary>
public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();
	public List<GameObject> deactivate = new List<GameObject>();

	void Awake() { EventDelegate.Add(GetComponent<UIToggle>().onChange, Toggle); }

	public void Toggle()
	{
		bool val = UIToggle.current.value;
		if (!enabled) return;
		foreach (GameObject go in activate) if (go != null) go.SetActive(val);
		foreach (GameObject go in deactivate) if (go != null) go.SetActive(!val);
	}
}

public class UIInput : MonoBehaviour
{
	public delegate char OnValidate(string text, int charIndex, char addedChar);

	public static UIInput current;

	public UILabel label;
	public Color activeTextColor = Color.white;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public OnValidate onValidate;

	[SerializeField] protected string mValue;
	protected string mDefaultText = "";
	protected Color mDefaultColor = Color.white;
	bool mInit;

	/// <summary>The text typed; setting it updates the label and runs onChange when it differs.</summary>
	public string value
	{
		get { return mValue ?? ""; }
		// No keyboard input is read here, so the text changes only through this setter; NGUI edits
		// it while the field is selected.
		set
		{
			Init();
			value = value ?? "";
			if (mValue == value) return;
			mValue = value;
			UpdateLabel();
			ExecuteOnChange();
		}
	}

	void Init()
	{
		if (mInit || label == null) return;
		mInit = true;
		mDefaultText = label.text;
		mDefaultColor = label.color;
	}

	void Start() { Init(); UpdateLabel(); }

	public void Submit()
	{
		if (current != null) return;
		current = this;
		try { EventDelegate.Execute(onSubmit); } finally { current = null; }
	}

	protected void ExecuteOnChange()
	{
		if (current != null) return;
		current = this;
		try { EventDelegate.Execute(onChange); } finally { current = null; }
	}

	protected void UpdateLabel()
	{
		if (label == null) return;
		Init();
		bool empty = string.IsNullOrEmpty(mValue);
		label.text = empty ? mDefaultText : mValue;
		label.color = empty ? mDefaultColor : activeTextColor;
	}
}

public class UIProgressBar : MonoBehaviour
{
	public delegate void OnDragFinished();

	public static UIProgressBar current;

	public OnDragFinished onDragFinished;
	public int numberOfSteps;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected UIWidget mBG;
	[SerializeField] protected UIWidget mFG;
	[SerializeField] protected float mValue = 1f;

	public UIWidget backgroundWidget { get { return mBG; } set { mBG = value; } }
	public UIWidget foregroundWidget { get { return mFG; } set { mFG = value; } }

	/// <summary>0..1 (snapped to the steps if any); a change runs onChange with current set.</summary>
	public float value
	{
		get { return numberOfSteps > 1 ? Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			ForceUpdate();
			if (current == null)
			{
				current = this;
				try { EventDelegate.Execute(onChange); } finally { current = null; }
			}
		}
	}

	public float alpha
	{
		get { return mFG != null ? mFG.alpha : (mBG != null ? mBG.alpha : 1f); }
		set { if (mFG != null) mFG.alpha = value; if (mBG != null) mBG.alpha = value; }
	}

	public virtual void ForceUpdate()
	{
		UIBasicSprite sp = mFG as UIBasicSprite;
		// Only a Filled foreground sprite follows the value here; NGUI also updates other
		// foreground widgets and the thumb.
		if (sp != null && sp.type == UIBasicSprite.Type.Filled) sp.fillAmount = value;
	}
}

/// <summary>
/// Empty here; NGUI's UISlider also lets touch or mouse drag the value.
/// </summary>
public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider
{
	[SerializeField] protected float mSize = 1f;

	public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public UILabel textLabel;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mSelectedItem;

	/// <summary>The selected item; a change sets the text label and runs onChange with current set.</summary>
	public string value
	{
		// No popup list opens here; the value changes only when set, whereas NGUI shows the items
		// on click.
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (textLabel != null) textLabel.text = value;
			if (current == null)
			{
				current = this;
				try { EventDelegate.Execute(onChange); } finally { current = null; }
			}
		}
	}
}

public class UIPlayTween : MonoBehaviour
{
	public static UIPlayTween current;

	public GameObject tweenTarget;
	public int tweenGroup;
	public Trigger trigger = Trigger.OnClick;
	public Direction playDirection = Direction.Forward;
	public bool resetOnPlay;
	public bool resetIfDisabled;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
	public bool includeChildren;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	int mActive;
	bool mForward;

	/// <summary>
	/// Only the OnClick trigger plays here; NGUI's UIPlayTween also plays on the other triggers,
	/// such as hover and press.
	/// </summary>
	void OnClick() { if (enabled && trigger == Trigger.OnClick) Play(true); }

	/// <summary>Plays the target's tweens of this group (children too if asked); onFinished runs when all are done.</summary>
	public void Play(bool forward)
	{
		GameObject go = tweenTarget == null ? gameObject : tweenTarget;
		if (!NGUITools.GetActive(go))
		{
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
			NGUITools.SetActive(go, true);
		}
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
		if (playDirection == Direction.Reverse) forward = !forward;
		mForward = forward;
		mActive = 0;
		foreach (UITweener tw in tweens)
		{
			if (tw.tweenGroup != tweenGroup) continue;
			++mActive;
			EventDelegate.Add(tw.onFinished, OnFinished, true);
		}
		foreach (UITweener tw in tweens)
		{
			if (tw.tweenGroup != tweenGroup) continue;
			if (!NGUITools.GetActive(tw.gameObject)) NGUITools.SetActive(tw.gameObject, true);
			if (resetIfDisabled && !tw.enabled) tw.ResetToBeginning();
			if (playDirection == Direction.Toggle) tw.Toggle();
			else
			{
				tw.Play(forward);
				if (resetOnPlay) tw.ResetToBeginning();
			}
		}
		if (mActive == 0 && disableWhenFinished != DisableCondition.DoNotDisable) NGUITools.SetActive(go, false);
	}

	void OnFinished()
	{
		if (--mActive != 0 || current != null) return;
		current = this;
		try { EventDelegate.Execute(onFinished); } finally { current = null; }
		if ((disableWhenFinished == DisableCondition.DisableAfterForward && mForward) || (disableWhenFinished == DisableCondition.DisableAfterReverse && !mForward))
			NGUITools.SetActive(tweenTarget == null ? gameObject : tweenTarget, false);
	}
}

public class UIPlayAnimation : MonoBehaviour
{
	public static UIPlayAnimation current;

	public Animation target;
	public string clipName;
	public Trigger trigger = Trigger.OnClick;
	public Direction playDirection = Direction.Forward;
	public bool resetOnPlay;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mPlaying;
	bool mForward;

	void Start() { if (target == null) target = GetComponentInChildren<Animation>(); }
	/// <summary>
	/// Only the OnClick trigger plays here; NGUI's UIPlayAnimation also reacts to the other
	/// triggers.
	/// </summary>
	void OnClick() { if (enabled && trigger == Trigger.OnClick) Play(true, false); }

	public void Play(bool forward) { Play(forward, false); }

	/// <summary>Plays the clip (or the default one) of the target; onFinished runs once it stops.</summary>
	public void Play(bool forward, bool onlyIfDifferent)
	{
		if (target == null) Start();
		if (target == null) return;
		if (!NGUITools.GetActive(target.gameObject))
		{
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
			NGUITools.SetActive(target.gameObject, true);
		}
		if (playDirection == Direction.Reverse) forward = !forward;
		if (onlyIfDifferent && mPlaying && mForward == forward) return;
		mForward = forward;
		if (resetOnPlay) target.Stop();
		if (string.IsNullOrEmpty(clipName)) target.Play(); else target.Play(clipName);
		mPlaying = true;
		enabled = true;
		if (!target.isPlaying) Finish();
	}

	void Update() { if (mPlaying && (target == null || !target.isPlaying)) Finish(); }

	void Finish()
	{
		mPlaying = false;
		if (current == null)
		{
			current = this;
			try { EventDelegate.Execute(onFinished); } finally { current = null; }
		}
		if (target != null && ((disableWhenFinished == DisableCondition.DisableAfterForward && mForward) || (disableWhenFinished == DisableCondition.DisableAfterReverse && !mForward)))
			NGUITools.SetActive(target.gameObject, false);
	}
}
