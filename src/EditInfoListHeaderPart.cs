/// <summary>
/// 情報リストのヘッダー部品.
/// </summary>
using UnityEngine;

public class EditInfoListHeaderPart : EditListPartBase
{
	public UILabel m_name;

	//-------------------------------------------------------------------------
	// メソッド.
	//-------------------------------------------------------------------------
	/// <summary>
	/// 初期化.
	/// </summary>
	public override void Init()
	{
		// The base Init is not called, so index, text and click handler stay as they are.
		if(m_name) m_name.text = string.Empty;
	}
	
	/// <summary>
	/// 名前
	/// </summary>
	public void SetName(string name)
	{
		if(m_name) m_name.text = name;
	}
}
