/*
 * Handles the left and right arrows beside hero info, stepping through the icons of a HeroList.
 * Setup wires both buttons to a single handler and stores the parameter part, the list and a
 * change callback.
 */
using UnityEngine;
using System;
/// <summary>
/// ヒーロー情報横の、左右ボタンスクリプト
/// </summary>
public class HeroInfoArrowButton : MonoBehaviour {

	[SerializeField] private	GameObject 					m_right_button;
	[SerializeField] private	GameObject 					m_left_button;
	private						HeroList					m_list;
	private						HeroInfoParameterPart		m_param_part;

    private Action<HeroList.HeroListIcon> mChangedHeroDelegate;

    public Action<bool> mOnArrowDelegate;
	
	/// <summary>
	/// 動作するためのイニシャライズ時に呼ぶ
	/// </summary>
	public void Setup( HeroInfoParameterPart param, HeroList list, Action<HeroList.HeroListIcon> changed_hero )
	{
		gameObject.SetActive(true);
		UIEventListener.Get( m_right_button ).onClick = OnArrowButton;
		UIEventListener.Get( m_left_button ).onClick = OnArrowButton;
		m_param_part = param;
		m_list = list;
        if (changed_hero != null)
            mChangedHeroDelegate = changed_hero;
	}
	
	/// <summary>
	/// 矢印が押されたときに呼ばれる
	/// </summary>
	/// <param name="go">呼び出し元ゲームオブジェクト</param>
	private void OnArrowButton( GameObject go )
	{
		// Clicks are ignored while the parameter part's preview is fading.
		if ( m_param_part.IsPreviewFading )
			return ;

        // When set, the direction delegate replaces the built-in stepping; it receives true for
        // the right arrow, and no select sound plays.
        if (mOnArrowDelegate != null)
        {
            mOnArrowDelegate(IsRight(go));
            return;
        }

		SeManager.PlaySelect();
		// 自身が入っている情報画面にて、参照しているヒーローの選択情報リストを元に変更
		HeroList.HeroListIcon[] list = m_list.ListingIcons.ToArray();
		
		// The current position is the first icon with a nonzero SelectedNum, or 0 when no icon is
		// selected.
		int index = 0;
		// 選択されている項目の一つ
		for ( int i = 0; i < list.Length; i++ )
		{
			if ( list[i].SelectedNum != 0 )
			{
				index = i;
				break;
			}
		}
		
		int max_index = list.Length - 1;
		
		if ( IsRight( go ) )
			++index;
		else
			--index;
		
		// Stepping wraps around: with five icons, left from 0 gives 4 and right from 4 gives 0.
		if ( index < 0 )
			index = max_index;
		else if ( index > max_index )
			index = 0;

        if (mChangedHeroDelegate != null)
            mChangedHeroDelegate( list[index] );
	}
	/// <summary>
	/// 右ボタンが押されていたのかどうか
	/// </summary>
	/// <param name="go">呼び出し元 右ボタンか左ボタンのオブジェクト</param>
	/// <returns>右ボタンならtrue / 左ボタンならfalse</returns>
	private bool IsRight( GameObject go )
	{
		return go == m_right_button;
	}
}
