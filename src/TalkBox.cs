/*
 * Typewriter text box built on an NGUI sprite and label. SetText puts the text on the label and
 * keeps the label's processed text as the source. It then either shows the text whole or clears
 * the label and flags a reset. Update then takes one reveal step per frame whenever the delay
 * since the last one has passed, skipping markup symbols. IsTyping stays true until the whole text
 * is shown, and the send arrow is hidden whenever new typing starts or the box is cleared.
 */
using UnityEngine;

public class TalkBox : MonoBehaviour
{
	//----------------------------------------------
	// const. 
	//----------------------------------------------

	//----------------------------------------------
	// variables. 
	//----------------------------------------------
	
	public UISprite		m_bg;
	public UILabel		m_label		= null ;
	[SerializeField] protected GameObject		m_send_arrow ;

	public bool IsTyping
	{
		get; private set;
	}

	public string TalkLines
	{
		get { return m_text ; }
	}

	public bool IsEnable
	{
		get; private set;
	}

	
	//	文章用
	private string	m_text ;
	private int		m_offset	= 0;
	private float	m_next_char ;

	public int		charsPerSecond = 40 ;
	/// <summary>
	/// Set by SetText when typing starts, so the next Update restarts from offset 0.
	/// </summary>
	private bool	m_reset	= true ;

	//----------------------------------------------
	// member functions
	//----------------------------------------------
	protected virtual void Awake() {
		if( m_send_arrow != null ){
			m_send_arrow.SetActive( false ) ;
		}
		
		SetText( string.Empty, false ) ;
	}
	
	protected virtual void Update()
	{
		if( m_reset )
		{
			m_offset = 0;
			m_reset = false;
		}

		// 文字描画開始時間になるまで待機。
		if( m_offset < m_text.Length && m_next_char <= Time.realtimeSinceStartup)
		{
			// Example: 40 characters per second gives 0.025 s, raised to 0.1 s after '.', newline,
			// '!' or '?'; a speed below 1 is clamped to 1.
			charsPerSecond = Mathf.Max(1, charsPerSecond);
			float	delay	= 1.0f / charsPerSecond ;

			// ディレイ処理
			char	ch = m_text[ m_offset ];
			if( ch == '.' || ch == '\n' || ch == '!' || ch == '?' )
			{
				delay *= 4f ;
			}

			// マークアップテキストのスキップ
			NGUIText.ParseSymbol(m_text, ref m_offset);

			// 連続したシンボルのスキップとクランプ
			NGUIText.ParseSymbol(m_text, ref m_offset) ;
			// ParseSymbol can move the offset past the end; clamping to Length - 1 keeps the
			// Substring below within the text after the increment.
			if( m_text.Length <= m_offset ){
				m_offset = m_text.Length - 1 ;
			}

			m_next_char = Time.realtimeSinceStartup + delay;
			
			// Update了でも描画するように、ここで一文字足す
			m_label.text = m_text.Substring( 0, ++m_offset ) ;
			
			// 文字取得待機フラグを設定
			if( m_text.Length <= m_offset )
					IsTyping = false ;
			else	IsTyping = true ;
		}
	}
	
	// 文字描画速度のセット
	public virtual void SetTalkSpeed ( int charsPerSecond )
	{
		this.charsPerSecond = charsPerSecond ;
	}
	
	public virtual void SetFontSize( int size )
	{
		m_label.fontSize = size ;
	}
	
	public virtual void SetEnable( bool sw )
	{
		m_bg.enabled	= sw ;
		m_label.enabled	= sw ;
		IsEnable		= sw ;
	}
	public virtual void SetText( string str , bool do_typing )
	{
		// The global DramaPlayer.s_do_typing switch overrides the caller and forces full display.
		if( !DramaPlayer.s_do_typing ){
			do_typing = false ;
		}
		
		if( str == string.Empty )
		{
			SetEnable( false ) ;
			m_text = string.Empty ;
			m_offset	= 0 ;
			m_reset		= false ;
			
			var myLabel = m_label as UICustomLabel ;
			if( myLabel != null )
			{
				myLabel.Clear() ;
				myLabel.SetTagText( string.Empty ) ;
			}
			else
			{
				m_label.text = string.Empty ;
			}
			
			IsTyping = false ;
			HideArrow() ;
		}
		else
		{
			SetEnable( true ) ;
			
			var myLabel = m_label as UICustomLabel ;
			if( myLabel != null )
			{
				myLabel.Clear() ;
				myLabel.SetTagText( str ) ;
			}
			else
			{
				m_label.text = str ;
			}
			
			// Typing walks the label's processed text, not the raw string passed in.
			m_text = m_label.processedText ;
			if( do_typing )
			{
				m_reset	= true ;
				m_label.text = string.Empty ;
				IsTyping = true ;
				HideArrow() ;
				return;
			}
			else
			{
				m_reset		= false ;
				// An offset at the end makes Update skip typing and leaves the full text on the
				// label.
				m_offset	= m_text.Length ;
				IsTyping	= false ;
			}
		}
	}
	
	public void ShowArrow()
	{
		if( m_send_arrow == null )
			return ;

		m_send_arrow.SetActive( true ) ;
	}
	public void HideArrow()
	{
		if( m_send_arrow == null )
			return ;

		m_send_arrow.SetActive( false ) ;
	}
	public void ChangeArrowPosition( Vector2 pos )
	{
		if( m_send_arrow == null )
			return ;

		m_send_arrow.transform.localPosition = pos ;

		var tw = m_send_arrow.GetComponent<TweenPosition>() ;
		tw.from	= pos ;
		tw.to	= pos + ( Vector2.up * -2 ) ;
	}
}
