/*
 * Narration box that is both the talker and its own typewriter box, shown and hidden with a
 * UIComponentFader. It counts as active while the fader is not in the OUT state, and as ready only
 * when no fade is running. EndTalk does nothing while a fade is still running.
 */
using UnityEngine;
using Drama ;


/// <summary>
/// ナレーション用の吹き出し
/// </summary>
public class TalkerNarration : TalkBox, IDramaTalker
{
	//----------------------------------------------
	// variables.
	//----------------------------------------------
	public UIComponentFader		m_fader ;
	
	
	//----------------------------------------------
	// properties.
	//----------------------------------------------
	public bool						IsActive
	{
		get { return m_fader.CurrentState != UIComponentFader.STATE.OUT ; }
	}
	
	public int  CharacterID { get { return -3 ; } }
	public bool IsTalking   { get { return IsTyping ; } }
	public bool IsReadyToTalk{ get { return ! m_fader.IsFading ; } }
	public TalkBox TalkingBox { get { return this ; } }
	public bool IsFading    { get { return m_fader.IsFading ; } }
	
	//----------------------------------------------
	// functions.
	//----------------------------------------------
	protected override void Awake()
	{
		base.Awake() ;
		Init() ;
	}
	
	public void Init()
	{
		var widget	= GetComponent<UIWidget>() ;
		widget.alpha = 0 ;
		m_label.text = string.Empty ;

		m_fader.enabled	= false ;
		m_fader.enabled = true ;
		m_fader.Init() ;
	}

	
	//----------------------
	// 公開関数
	//----------------------
	public void ReadyForTalk(ICommand cmd)
	{
		if( !IsActive )
		{
			gameObject.SetActive( true ) ;
			// Clearing the text disables the label and background, so both are enabled again
			// afterwards for the fade-in to show.
			SetText( string.Empty, false ) ;
			m_label.enabled	= true ;
			m_bg.enabled	= true ;
			m_fader.StartFade( UIComponentFader.DIRECTION.IN ) ;
			// The handler removes itself after the first fade end it receives.
			m_fader.eventFadeEnd += OnFadeDone ;
		}
	}

	//----------------------
	public void BeginTalk( ICommand cmd, DramaTextData text )
	{
		var tcmd	= (NarrationCommand)cmd ;
		var str		= text.texts[ tcmd.id_text ] ;
		SetText( str, true ) ;
	}

	//----------------------
	public void EndTalk()
	{
		// フェード中はスキップできない
		if( IsFading ) return ;
		
		// フェードアウト開始
		m_fader.StartFade( UIComponentFader.DIRECTION.OUT ) ;
	}
	
	

	//-----------------------------
	// フェード終了時のコールバック
	//-----------------------------
	void OnFadeDone( UIComponentFader.DIRECTION dir )
	{
		// Only an OUT fade end clears the text.
		if( dir == UIComponentFader.DIRECTION.OUT )
		{
			// アウト時。
			SetText( string.Empty, false ) ;
		}

		m_fader.eventFadeEnd -= OnFadeDone ;
	}
}
