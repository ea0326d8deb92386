/*
 * Speaker for talk commands whose speaker is off screen, showing lines in a single TalkBalloon. It
 * reports a fixed character ID of -3, is never active and always ready, and counts as talking
 * while the balloon is still typing.
 */
using UnityEngine;
using Drama ;


/// <summary>
/// 画面外の話者用の吹き出し
/// </summary>
public class TalkerBalloon : MonoBehaviour, IDramaTalker
{
	//----------------------------------------------
	// variables.
	//----------------------------------------------
	[SerializeField] TalkBalloon		m_balloon ;	//< UIコンポーネントの管理用

	//----------------------------------------------
	// properties.
	//----------------------------------------------
    public int  CharacterID
	{
        get { return -3; }
    }

    public bool IsActive
    {
        get { return false; }
    }

    public bool IsTalking
	{
        get { return m_balloon.IsTyping; }
    }

    public bool IsReadyToTalk
	{
        get { return true; }
    }

    public TalkBox TalkingBox
    {
		get { return m_balloon ; }
    }


	//----------------------------------------------
	// functions.
	//----------------------------------------------
	public void Init()
	{
		m_balloon.SetEnable( false ) ;
	}

    public void ReadyForTalk(ICommand cmd)
    {
    }

    /// <summary>セリフを設定する関数</summary> <returns>なし</returns>
    public void BeginTalk(ICommand cmd, DramaTextData text)
    {
		var tcmd	= (TalkOutsideCommand)cmd ;

		// An IdCharacter of -1 closes the balloon instead of showing a line.
		if( tcmd.IdCharacter == -1 )
		{
			// クローズ
			m_balloon.Close() ;
			return ;
		}

		var str		= text.texts[ tcmd.id_text ] ;
		// Open plays the style's animation before SetBalloon swaps the sprite, and the line is
		// then typed.
		m_balloon.Open( tcmd.balloon ) ;
		m_balloon.SetTalkSpeed( TalkBalloon.GetSpeed( tcmd.id_speed ) ) ;
		m_balloon.SetFontSize(  TalkBalloon.GetFontSize (tcmd.id_font_size ) ) ;
		m_balloon.SetBalloon(   tcmd.balloon ) ;
		m_balloon.SetText(      str , true ) ;
    }

    /// <summary>終了時の処理</summary> <returns>なし</returns>
    public void EndTalk()
    {
		// Empty text hides the box and clears the label.
		m_balloon.SetText( string.Empty, false ) ;
    }
}
