/*
 * A UILabel that can run text containing "<" tags through StringTagProcessor. It keeps the
 * processed text, the source text and a string of tags whose values may change. On start in play
 * mode, inspectorText is processed if it still equals the label's text. SetTagText destroys the
 * icons in m_icons and replaces the text, and UpdateTagValue re-translates only the changeable
 * tags. Clear empties the three strings and the icons.
 */
using UnityEngine;


public class UICustomLabel : UILabel
{
	
	
	[HideInInspector]
	public GameObject[] m_icons = null;	
	// 更新が必要なアイコンタグを含む文章なら、ここに値が入る。
	public string inspectorText;		// クライアント側の記述の事だ。テスターが外部ファイルを書き換えても、実はこれは書き変わらない。
	
	
	//--------------------------
	
	// 翻訳、加工が完了した状態
	public string translatedText{ get; private set; }

	// 翻訳前の文章。置き換える後の文章。原型って事かな。
	public string originalText{ get; private set; }

	// 「<durationDmg>」や「<recvCoin>」などの、今後変化する値を入れておく場所。<ruleTime>などを、マスタから引っ張ってくった場合でも登録する。
	public string updatableTagText{ get; private set; }
	
	//------------------------------
	public IconPlace[] m_placer;

	//------------------------------
	// Awake時点で初期化
	protected override void Awake()
	{
		// Clear runs only while translatedText is still null, so the strings are empty rather than
		// null before SetTagText reads translatedText.Length.
		if( translatedText == null )
		{
			Clear();
		}
		
		base.Awake();
	}

	void OnDestory()
	{
		foreach( IconPlace n in m_placer )
		{
			n.icon = null;
		}
		
		m_placer = null;
	}
	
	// 翻訳と<>値の置換 Start時
	protected override void OnStart()
	{
		base.OnStart();

		// Editor上で書いてる文章が、変更されていないなら、その文章を使用します。
		if( Application.isPlaying && inspectorText == text && inspectorText != string.Empty )
		{
			// Runs only in play mode, only when the label text still equals inspectorText, and
			// only when that text is not empty.
			SetTagText( inspectorText );
		}
	}
	
	//--------------------------------------------------------------------------
	//--------------------------------------------------------------------------
	public string SetTagText( string str )
	{
		// タグを変えたい。
		if( 0 < translatedText.Length )
		{
			// Icons from an earlier call are destroyed before new tags are processed; this is
			// skipped while nothing has been translated yet.
			ClearIcons();
		}

		// Text without "<" is shown as given and leaves originalText and translatedText from
		// any earlier call in place; updatableTagText is emptied.
		if( !string.IsNullOrEmpty( str ) && str.Contains( "<" ) )
		{
			string updatableTagStr;
			// Process returns the display text and, through the out parameter, the part that
			// UpdateTagValue can re-translate later.
			translatedText = StringTagProcessor.Process( str, this, out updatableTagStr );
			originalText = str;
			updatableTagText = updatableTagStr;
			
			// The text is assigned only when it differs from the processed result.
			if( text != translatedText )
			{
				text = translatedText;
			}
			
			return translatedText;
		}
		
		updatableTagText = string.Empty;
		text = str;

		return str;
	}
	

	private void ClearIcons()
	{
		// 以前のアイコン設置を破棄
		if( m_icons != null )
		{
			foreach( GameObject n in m_icons )
			{
				// Destroy is used in play mode and DestroyImmediate in edit mode, where Unity does
				// not allow deferred Destroy.
				if( Application.isPlaying )
				{
					Destroy( n );
				}
				else
				{
					DestroyImmediate( n );
				}
			}

			m_icons = null;
		}
	}

	//--------------------------------------------------------------------------
	// クリアする。
	//--------------------------------------------------------------------------
	public void Clear()
	{
		ClearIcons();
		
		updatableTagText = string.Empty;
		translatedText   = string.Empty;
		originalText     = string.Empty;
		m_icons = null;
	}
	
	//--------------------------------------------------------------------------
	// 更新が必要な事まで踏み込んだ、文章置き換え。
	// <>値置き換え。
	//--------------------------------------------------------------------------
	public void UpdateTagValue()
	{
		// Does nothing unless SetTagText recorded changeable tags. The new text replaces the old
		// without rebuilding icons.
		if( updatableTagText != string.Empty )
		{
			translatedText = StringTagProcessor.Translate( updatableTagText );
			text = translatedText;
		}
	}

	/// <summary>
	/// Virtual fill function for derived versions of the class to override.
	/// </summary>
	
	public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		base.OnFill (verts, uvs, cols);
	}

	/// <summary>
	/// Translate the specified points by the target's offset and pivot.
	/// </summary>

	public Vector2 ApplyOffset (BetterList<Vector3> vertices, int start)
	{
		Vector2 v = base.ApplyOffset(vertices,start);
		return v;
		
	}


}
