using UnityEngine;

/// <summary>
/// Shows a speaker's name in a label that slides in and out with an optional tweener on the same
/// object, and the tag starts hidden.
/// </summary>
public class NameTag : MonoBehaviour {

	public UISprite	m_bg;
	public UILabel		m_label;

	UITweener 	m_tweener;

	void	Awake()
	{
		m_tweener = GetComponent<UITweener>();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Sets the name.
	/// </summary>
	/// <param name="name">Name.</param>
	public void	SetName(string name)
	{
		// Reset names clear and close the tag. Any other name shows it and replays the opening
		// tween only when it differs from the current text, so a repeated speaker does not animate
		// again.
		if (name == Drama.DramaConstants.EXTENDED_VALUE_RESET || name == Drama.DramaConstants.NAME_RESET)
		{
			m_label.text = string.Empty;
			Close();
		}
		else if (m_label.text != name)
		{
			gameObject.SetActive(true);
			m_label.text = name;
			Open();
		}
	}

	/// <summary>
	/// 再初期化のときに使うと思うので
	/// </summary>
	public void	SetInitialPos()
	{
		if (m_tweener != null)
		{
			m_tweener.tweenFactor = 0.0f;
			m_tweener.Sample(0f, false);
			m_tweener.enabled = false;
			m_label.text = string.Empty;
		}
	}

	void	Open()
	{
		if (m_tweener != null)
		{
			m_tweener.enabled = true;
			m_tweener.tweenFactor = 0.0f;
			m_tweener.Sample(0f, false);
			m_tweener.PlayForward();
		}
	}

	/// <summary>
	/// Close this instance.
	/// </summary>
	public void	Close()
	{
		if (m_tweener != null)
		{
			m_tweener.tweenFactor = 1.0f;
			m_tweener.Sample(1f, false);
			m_tweener.PlayReverse();
		}
	}
}
