/*
 * Tags a UI object with a group name so UIManager can find and destroy it by group. The component
 * is disabled on Awake because it only holds data.
 */
using UnityEngine;

public class UIGroup : MonoBehaviour {
	private string m_Group;

	//--------------------------------
	// - プロパティ
	//--------------------------------
	public string Group
	{
		get { return m_Group; }
		set { m_Group = value; }
	}

	//--------------------------------
	// - 関数
	//--------------------------------
	private void Awake()
	{
		enabled = false;
	}

	/// <summary>
	/// 引数のグループ名とこのコンポーネントのグループ名を比べる
	/// </summary>
	public bool IsEqualGroup(string group)
	{
		if(string.Compare(group, m_Group) == 0)
		{
			return true;
		}

		return false;
	}
}
