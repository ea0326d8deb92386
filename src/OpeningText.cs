/*
 * Holds the opening's text label and downloading marker, and fades the label in with a table text
 * or fades it out.
 */
using UnityEngine;

public class OpeningText : MonoBehaviour {
	public UILabel m_text;
	public GameObject m_downloading;

	void TextIn(int text_id) {
		m_text.text = DataTableManager.GetText( text_id );

		TweenAlpha tween = TweenAlpha.Begin( m_text.gameObject, 0.4f, 1f );
		// The value is forced before taking it as the start, so each fade always runs from fully
		// transparent or fully opaque.
		tween.value = 0f;
		tween.SetStartToCurrentValue();
	}

	void TextOut() {
		TweenAlpha tween = TweenAlpha.Begin( m_text.gameObject, 0.4f, 0f );
		tween.value = 1f;
		tween.SetStartToCurrentValue();
	}
}
