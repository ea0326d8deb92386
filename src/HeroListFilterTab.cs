/*
 * Fills each filter button with the localised name of the sort condition at the same index, passes
 * true only for the first button, and shows owned heroes against the hero cap.
 */
using UnityEngine;

public class HeroListFilterTab : MonoBehaviour
{
	[SerializeField] UILabel			m_count_label = null;
	[SerializeField] FilterTypeButton[]	m_filter_type_buttons;

	string	m_num_format	= "{0}/{1}";

	public void SetButtons(System.Action<int> onSort)
	{
		string[]	names	= System.Enum.GetNames(typeof(SortWorkHero.HeroSortCondition));
		for (int i = 0;i < m_filter_type_buttons.Length;i++)
		{
			m_filter_type_buttons[i].Set( Localization.Get( names[i] ), 1, i, i == 0, onSort );
		}

		// UIの更新
				m_count_label.text	= string.Format(m_num_format, UserDataManager.Heroes.Count, UserDataManager.Param.hero_max);
	}
}
