/// <summary>
/// TabList版のキャラの並び替えに使用
/// </summary>
public class SortWorkHeroTablist : SortWorkHero
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="grid">ソート対象のUIグリッド</param>
	public SortWorkHeroTablist(UIGrid grid) : base(grid)
	{
	}

	/// <summary>
	/// キャラクター情報を得る
	/// </summary>
	/// <returns>キャラクター情報</returns>
	protected override SvUserHeroData GetUserHeroData(UnityEngine.Transform t)
	{
		SelectTabItemPart component = t.GetComponent<SelectTabItemPart>();
		if(null != component){
			// Looks up UserDataManager.Heroes by the tab item's personal_id and throws if that key
			// is missing.
			return UserDataManager.Heroes[component.m_tab_item_data.personal_id];
		}
		return null;
	}
}
