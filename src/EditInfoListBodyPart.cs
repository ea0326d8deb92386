/// <summary>
/// 情報リスト本体部品.
/// </summary>
using UnityEngine;

public class EditInfoListBodyPart : EditListPartBase
{
	public UILabel m_name;
	public UILabel m_value;

	//-------------------------------------------------------------------------
	// メソッド.
	//-------------------------------------------------------------------------
	/// <summary>
	/// 初期化.
	/// </summary>
	public override void Init()
	{
		// The base Init is not called, so m_index, m_txt and the button handler keep their old
		// pooled values.
		if(m_name) m_name.text = string.Empty;
		if(m_value) m_value.text = string.Empty;
	}

	/// <summary>
	/// 名前
	/// </summary>
	public void SetName(string name)
	{
		if(m_name) m_name.text = name;
	}
	/// <summary>
	/// 値
	/// </summary>
	public void SetValue(string val)
	{
		if(m_value) m_value.text = val;
	}
}
