/*
 * Talker for system messages that is its own typewriter box. It reports ID -3, is never active and
 * always ready, and types each line after applying the JackBlack colour code; EndTalk clears and
 * hides the box.
 */
using UnityEngine;
using Drama ;


/// <summary>
/// Systemメッセージ等に使用する吹き出し
/// </summary>
public class TalkerTextBox : TalkBox, IDramaTalker
{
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

    public bool IsTalking { get { return IsTyping ; } }

    public bool IsReadyToTalk
	{
        get { return true; }
    }

    public TalkBox TalkingBox
    {
		get { return this ; }
    }


	//----------------------------------------------
	// functions.
	//----------------------------------------------
	public void Init()
	{
	}

    public void ReadyForTalk(ICommand cmd)
    {
    }

    /// <summary>セリフを設定する関数</summary> <returns>なし</returns>
    public void BeginTalk(ICommand cmd, DramaTextData text)
    {
		var tcmd	= (TalkSystemCommand)cmd ;
		var str		= text.texts[ tcmd.id_text ] ;
		// The colour code is applied here because this box uses the base SetText, which adds none.
		ColorCode.ApplyColor_String( ref str, ColorType.JackBlack );
		SetText( str, true ) ;
    }

    /// <summary>終了時の処理</summary> <returns>なし</returns>
    public void EndTalk()
    {
		SetText( string.Empty, false ) ;
    }
}
