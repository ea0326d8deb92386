/*
 * Adds a toggled flag to UIButton. When enableToggle is set, each click flips ToggleValue. While
 * the flag is on, the hover and pressed tints come from the toggle colours, and defaultColor
 * becomes toggleNormal. ApplyColor tweens to the colour for the current state and swaps
 * defaultColor between toggleNormal and the normal colour captured in Awake. SetState keeps the
 * base behaviour while off and runs its own copy using the toggle colours while on.
 */
using UnityEngine;


/// <summary>
/// Button that toggles between two color sets each time it is clicked.
/// </summary>
	
public class UIButtonColorToggle : UIButton
{
	public bool enableToggle = true;
	public Color toggleNormal = Color.white;
	public Color toggleHover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color togglePressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public bool startingValue = false;
	/// <summary>
	/// Backing field for ToggleValue; the setter acts only on a real change, so ApplyColor runs
	/// once per flip.
	/// </summary>
	private bool val;
	private Color initNormalColor;

	public bool ToggleValue
	{
		get { return val;}
		set {if(val != value){val = value;ApplyColor();}}
	}

	void Awake()
	{
		// Captured before OnInit can replace defaultColor, so the off state can go back to this
		// colour.
		initNormalColor = defaultColor;
		if (!mInitDone) OnInit();
		// With startingValue false, val is already false, so the setter does nothing and no tween
		// starts.
		ToggleValue = startingValue;
	}
	
	protected override void OnInit ()
	{
		base.OnInit ();
		if(ToggleValue) defaultColor = toggleNormal;
	}
	/// <summary>
	/// Tween the sprite to the appropriate color.
	/// </summary>

	void ApplyColor ()
	{
		Color c = Color.white;
		if(ToggleValue)
		{
			// Any state not listed here, such as Disabled, falls back to mColor.
			switch (mState)
			{
				case State.Normal: c = toggleNormal; break;
				case State.Hover: c = toggleHover; break;
				case State.Pressed: c = togglePressed; break;
				default: c = mColor; break;
			}
			defaultColor = toggleNormal;
		}
		else
		{
			switch (mState)
			{
				case State.Normal: c = initNormalColor; break;
				case State.Hover: c = hover; break;
				case State.Pressed: c = pressed; break;
				default: c = mColor; break;
			}
			defaultColor = initNormalColor;
		}

		TweenColor.Begin(tweenTarget, duration, c);
	}
	protected override void OnClick()
	{
		// The flag flips before base.OnClick, so whatever the base click does sees the new value.
		if(enableToggle) ToggleValue = !ToggleValue;
		base.OnClick();
	}

	/// <summary>
	/// Change the visual state of the button.
	/// </summary>

	public override void SetState (State state, bool immediate)
	{
		// While on, this repeats the state handling with toggleHover and togglePressed. The Normal
		// state falls to the default case and tweens to mColor.
		if(ToggleValue)
		{
		if (!mInitDone)
		{
			mInitDone = true;
			OnInit();
		}

		if (mState != state)
		{
			mState = state;

			TweenColor tc;

			switch (mState)
			{
				case State.Hover: tc = TweenColor.Begin(tweenTarget,	duration, toggleHover); break;
				case State.Pressed: tc = TweenColor.Begin(tweenTarget, duration,togglePressed ); break;
				case State.Disabled: tc = TweenColor.Begin(tweenTarget, duration,disabledColor ); break;
				default: tc = TweenColor.Begin(tweenTarget, duration,mColor ); break;
			}

			// An immediate change jumps the tween to its end value and stops it.
			if (immediate && tc != null)
			{
				tc.value = tc.to;
				tc.enabled = false;
			}
		}
		// The sprite swap runs on every call, even when the state did not change.
		switch (state)
		{
			case State.Normal: SetSprite(normalSprite); break;
			case State.Hover: SetSprite(hoverSprite); break;
			case State.Pressed: SetSprite(pressedSprite); break;
			case State.Disabled: SetSprite(disabledSprite); break;
		}
		}
		else
		{
			base.SetState(state, immediate);
		}
	}
}
