using UnityEngine;

/// <summary>
/// Sort button of the hero and crew lists. A tap opens the list of sort conditions (their names are
/// localization keys); picking one shows it on the button, closes the list and reports its index.
/// The chosen index is kept, and CreateSortList reports it at once.
/// </summary>
public class SortButton : MonoBehaviour
{
	[SerializeField] UILabel	m_label;		// 選択中の条件
	[SerializeField] GameObject	m_list_root;	// 条件リスト
	[SerializeField] UIGrid		m_grid;
	[SerializeField] GameObject	m_item_prefab;	// UILabel とコライダーを持つセル

	System.Action<int> m_on_change;
	string[] m_conditions;
	int m_index = 0;

	void Awake()
	{
		UIEventListener.Get(gameObject).onClick = OnClickButton;
		Close();
	}

	public void CreateSortList(System.Action<int> on_change, string[] conditions)
	{
		m_on_change = on_change;
		m_conditions = conditions;

		Transform grid = m_grid.transform;
		for (int i = grid.childCount - 1; 0 <= i; --i)
		{
			Destroy(grid.GetChild(i).gameObject);
		}
		grid.DetachChildren();
		for (int i = 0; i < conditions.Length; ++i)
		{
			GameObject cell = (GameObject)Instantiate(m_item_prefab);
			m_grid.AddChild(cell.transform);
			cell.transform.localScale = Vector3.one;
			cell.GetComponentInChildren<UILabel>().text = Localization.Get(conditions[i]);
			int index = i;
			UIEventListener.Get(cell).onClick = (GameObject go) => Select(index);
		}
		m_grid.Reposition();

		Select(Mathf.Clamp(m_index, 0, conditions.Length - 1));
	}

	public void Close()
	{
		if (m_list_root != null) { m_list_root.SetActive(false); }
	}

	void Select(int index)
	{
		m_index = index;
		m_label.text = Localization.Get(m_conditions[index]);
		Close();
		if (m_on_change != null) { m_on_change(index); }
	}

	void OnClickButton(GameObject go)
	{
		if (m_list_root != null) { m_list_root.SetActive(!m_list_root.activeSelf); }
	}
}
