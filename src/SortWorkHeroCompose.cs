/*
 * Puts item icons ahead of hero icons in the grid. Two items compare by SvData category and then
 * by id, both ascending, and two heroes use the SortWorkHero comparison.
 */
using UnityEngine;

/// <summary>
/// 合成画面(ComposeView)で使われる、アイテムを先頭とする並び方
/// </summary>
public class SortWorkHeroCompose : SortWorkHero
{
	public SortWorkHeroCompose(UIGrid grid)
		: base(grid)
	{
		
	}

	protected override int CompareFunc(UnityEngine.Transform a, UnityEngine.Transform b)
	{
		ItemIcon item_icon_a = a.GetComponent<ItemIcon>();
		ItemIcon item_icon_b = b.GetComponent<ItemIcon>();
		if(item_icon_a && item_icon_b)
		{
			if(item_icon_a.SvData.category == item_icon_b.SvData.category)
			{
				// Ids 12 and 7 in the same category give 5, so id 7 sorts first.
				return item_icon_a.SvData.id - item_icon_b.SvData.id;
			}
			
			return item_icon_a.SvData.category - item_icon_b.SvData.category;
		}
		
		// アイテムはキャラクターよりも前にソートする
		if(item_icon_a && !item_icon_b)
		{
			return -1;
		}
		if(!item_icon_a && item_icon_b)
		{
			return 1;
		}
		
		// キャラクター同士の比較
		return base.CompareFunc(a,b);
	}
}
