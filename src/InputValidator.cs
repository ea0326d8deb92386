/*
 * Checks and neutralises markup in user text for three tag kinds: NGUI BBCode, custom string tags
 * and chat tags. Validate reports whether any kind is present. Escape runs the three escapers in
 * that order, and each one repeats its own pass recursively until its Contains check finds
 * nothing, so tags that re-form after one pass are handled too. OnValidate_HasCharacter filters
 * typed characters by font glyph.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class InputValidator
{
	// Escape文字

	private const string ESCAPE_STR = @"\";

	// BBCodeの正規表現

	private const string BBCODE_PATTERN = @"\[(?<tag>.*?)\]";
	/// <summary>
	/// A lazy match of one bracketed run; "$1" refers to its only group. For example, "[b]hi"
	/// becomes "bhi".
	/// </summary>
	private static readonly Regex s_bbcode_regex = new Regex( BBCODE_PATTERN );

	// 入力されたテキストを検査(エスケープ文字は対象外)

	public static bool Validate( string text )
	{
		return ContainsBBCode( text ) || ContainsCustomTag( text ) || ContainsChatTag( text );
	}

	// 入力されたテキストのタグをエスケープする(対象：BBCode, CustomTag, ChatTag)

	public static string Escape( string text )
	{
		text = EscapeBBCode( text );
		text = EscapeCustomTag( text );
		text = EscapeChatTag( text );
		return text;
	}

	// エスケープ文字以外にBBCodeが含まれているか

	public static bool ContainsBBCode( string text )
	{
		if( string.IsNullOrEmpty( text ) ) return false;
		
		for( int i = 0; i < text.Length; ++i )
		{
			// ParseSymbol advances i through a recognised symbol by ref; the first symbol found
			// returns true.
			if( NGUIText.ParseSymbol( text, ref i ) ) return true;
		}
		return false;
	}

	// エスケープ文字以外にCustomTagが含まれているか

	public static bool ContainsCustomTag( string text )
	{
		return StringTagProcessor.ContainsTag( text );
	}

	// エスケープ文字以外にChatTagが含まれているか

	public static bool ContainsChatTag( string text )
	{
		return ChatMessageProcessor.ContainsChatTag( text );
	}


	// 入力されたテキストのBBCode(エスケープ済含む)をエスケープする

	public static string EscapeBBCode( string text )
	{
		if( ContainsBBCode( text ) )
		{
			// Recurses until ContainsBBCode is false, e.g. "[[b]]" becomes "[b]" and then "b".
			return EscapeBBCode( s_bbcode_regex.Replace( text, "$1" ) );
		}
		return text;
	}

	// 入力されたテキストのCustomTag(エスケープ済含む)をエスケープする

	public static string EscapeCustomTag( string text )
	{
		if( ContainsCustomTag( text ) )
		{
			return EscapeCustomTag( StringTagProcessor.Escape( text, ESCAPE_STR ) );
		}
		return text;
	}

	// 入力されたテキストのChatTag(エスケープ済含む)をエスケープする

	public static string EscapeChatTag( string text )
	{
		if( ContainsChatTag( text ) )
		{
			return EscapeChatTag( ChatMessageProcessor.Escape( text, ESCAPE_STR ) );
		}
		return text;
	}

	// textのcharIndexにaddedCharを挿入した場合の処理をハンドルする

	public static char OnValidate_HasCharacter( string text, int charIndex, char addedChar )
	{
		try
		{
			// Returns the character only when the current font gives it a positive glyph width.
			// Otherwise, or if glyph lookup throws (the exception is logged), it returns '\0'.
			NGUIText.Prepare( addedChar.ToString() );
			if( NGUIText.GetGlyphWidth( addedChar, 0 ) > 0 )
			{
				return addedChar;
			}
		}
		catch( System.Exception e )
		{
			Debug.LogException( e );
		}
		return '\0';
	}
}
