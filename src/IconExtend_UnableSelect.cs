/*
 * AlternatingText swaps a label between two strings by fading it out and back in with a
 * TweenColor. IconExtend_UnableSelect starts disabled. Its DisableButton removes the icon's click
 * handler and greys the button, and OnDisable restores them. While a two-text mode is set, Update
 * drives AlternatingText through a Procedure.
 */
using UnityEngine;

public class AlternatingText
{
	string txt_1;
	string txt_2;

	Color txt_1_col;
	Color txt_2_col;

	UILabel	label;

	TweenColor	tween;

	Color	default_to;
	Color	default_from;
	float	default_duration;

	Drama.TimeCounter	timer = null;

	EventDelegate	finish_callback;

	public AlternatingText(string txt_1, string txt_2, Color txt_2_col, UILabel label, TweenColor tween)
	{
		this.txt_1 = txt_1;
		this.txt_2 = txt_2;
		this.label = label;
		this.tween = tween;

		// The colour for the first text is whatever the label shows at construction.
		txt_1_col = label.color;
		this.txt_2_col = txt_2_col;

		this.label.text = txt_1;

		default_to		= this.tween.to;
		default_from	= this.tween.from;
		default_duration= this.tween.duration;

		finish_callback = new EventDelegate( OnTweenFinish );	

		ResetToBeginning();
	}

	void OnTweenFinish()
	{
		// Each cycle runs like this: a forward fade to clear, then a text swap with the tween's
		// start set to the new text's colour, then a reverse fade back from clear, then a 1.2
		// second wait, after which Update plays forward again.
		if( this.tween.direction == AnimationOrTween.Direction.Forward )
		{
			SwitchText();
			this.tween.PlayReverse();
		}
		else if( this.tween.direction == AnimationOrTween.Direction.Reverse )
		{
			this.timer = new Drama.TimeCounter( 1.2f, false );
		}
	}

	void SwitchText()
	{
		// If the label holds neither string, the text and tween are left unchanged.
		if( this.label.text == txt_1 )
		{
			this.label.text = txt_2;
			this.tween.from = txt_2_col;
		}
		else if( this.label.text == txt_2 )
		{
			this.label.text = txt_1;
			this.tween.from = txt_1_col;
		}
	}

	public void ResetToBeginning()
	{
		// The cycle tween fades to clear once over 0.5 seconds, replacing the values saved in the
		// constructor until ResetTweenDefault restores them.
		this.tween.to		= Color.clear;
		this.tween.duration = 0.5f;
		this.tween.style	= UITweener.Style.Once;
		this.tween.ResetToBeginning();
		this.tween.enabled	= true;
		this.tween.SetOnFinished( finish_callback );
	}

	public void ResetTweenDefault()
	{
		this.tween.style	= UITweener.Style.PingPong;
		this.tween.to		= default_to;
		this.tween.from		= default_from;
		this.tween.duration	= default_duration;
		// Sampling at 0 shows the restored start state right away.
		this.tween.Sample(0, false);
		this.tween.enabled	= true;
		this.label.text		= txt_1;
		// Removing the callback stops the cycle.
		this.tween.RemoveOnFinished( finish_callback );
	}

	public void Update()
	{
		if( timer != null &&
			timer.IsReached )
		{
			tween.PlayForward();
			timer = null;
		}
	}
}

/// <summary>
/// アイコンに対する選択操作を封じる.
/// </summary>
public class IconExtend_UnableSelect : IconExtend
{
	protected IconBase	target;

	UIButtonColor	button;
	Color			defaultColor;
	System.Action<IconBase>	tmpEvntClicked;
	Procedure		proc;

	#region Field
	protected AlternatingText altenator = null;
	#endregion

	public IconExtend_UnableSelect()
	: base()
	{
	}

	void Awake()
	{
		target = GetComponent<IconBase>();
		button = target.GetButton();
		if( button == null )
		{
			button = target.GetComponent<UIButtonColor>();
		}
		// The colour captured here is what OnDisable restores.
		this.defaultColor = button.defaultColor;

		// Starts disabled; enabling it, as Apply callers do, turns the lock on.
		this.enabled = false;
	}

	void Update()
	{
		if( proc != null )
		{
			proc.Execute();
		}
	}

	/// <summary>
	/// 2つの文字列の点滅モードをセットする.
	/// </summary>
	protected void SetAlternateTextMode(string txt_1, string txt_2)
	{
		// Without a TweenColor on the state label, only the first text is shown.
		var tweencolor = target.m_state_label.gameObject.GetComponent<TweenColor>();
		if( tweencolor != null )
		{
			proc = new Procedure();
			altenator = new AlternatingText(txt_1, txt_2, Color.cyan, target.m_state_label, tweencolor);
			proc.Func = altenator.Update;
		}
		else
		{
			target.m_state_label.text = txt_1;
		}
	}

	void OnEnable()
	{
	}

	public virtual void Apply()
	{
	}

	protected virtual void DisableButton()
	{
		// クリックイベントとの紐付きを解除する.
		if( target.eventClicked != null &&
			tmpEvntClicked == null )
		{
			// The handler is saved only once, so a second DisableButton does not overwrite it with
			// the null set below.
			tmpEvntClicked = target.eventClicked;
		}
		target.eventClicked = null;

		// 画像の色を変える.
		button.defaultColor = button.disabledColor;
		button.SetState( UIButtonColor.State.Disabled, true );

		button.enabled = false;
		button.gameObject.GetComponent<UIButtonScale>().enabled = false;
		target.m_state_label.gameObject.SetActive( true );
	}

	protected virtual void OnDisable()
	{
		// クリックイベントとの紐付きを復元する.
		if( tmpEvntClicked != null )
		{
			target.eventClicked = tmpEvntClicked;
			tmpEvntClicked = null;
		}
		
		// 画像の色を戻す.
		button.defaultColor = defaultColor;
		// Passes through Disabled before Normal, ending in Normal with the restored default
		// colour.
		button.SetState( UIButtonColor.State.Disabled, true );
		button.SetState( UIButtonColor.State.Normal, true );

		button.enabled = true;
		button.gameObject.GetComponent<UIButtonScale>().enabled = true;
		target.m_state_label.gameObject.SetActive( false );

		if( altenator != null )
		{
			altenator.ResetTweenDefault();
		}
		if( proc != null )
		{
			// Stops the per-frame text updates.
			proc.Func = null;
		}
	}
}
