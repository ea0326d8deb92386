/*
 * Opens the hero detail window from a hero icon, by long press or by tap depending on
 * openByLongPush. Awake hooks both handlers into the sibling HeroIcon, and each one ignores the
 * gesture meant for the other mode and any icon without user data. The window is created on
 * demand. With enableLockButton it opens by user hero id, otherwise with the hero's own values.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(HeroIcon))]

public class HeroIconExtend_HeroInfo : HeroIconExtend
{
	public Action onCloseHeroWindow;

	private HeroIcon target;

	//	ロングプッシュしたら詳細ウィンドウを開くか
	//	開かない場合はタップで詳細ウィンドウを開く
	public bool openByLongPush = true;

	/// <summary>
	/// 閲覧専用のアイコンは遅延ロックボタンは消す
	/// </summary>
	public bool enableLockButton = true;

	void Awake()
	{
		target = this.GetComponent<HeroIcon>();
		target.eventLongPush = OnLongPush;
		// The click handler is added alongside existing ones, while eventLongPush is replaced
		// outright.
		target.m_touch_listenter.onClick += OnClickButton;
	}

	void OnClickButton(GameObject go)
	{
		if (openByLongPush || target.UserData == null)
		{
			return;
		}

		OpenHeroInfoWindow();
	}

	void OnLongPush(IconBase icon)
	{
		if (!openByLongPush || target.UserData == null)
		{
			return;
		}

		OpenHeroInfoWindow();
	}

	private void OpenHeroInfoWindow()
	{
		if (HeroInfoWindow.Instance == null)
		{
			HeroInfoWindow.Create();
		}

		if (enableLockButton)
		{
			HeroInfoWindow.Instance.OpenWindow(target.UserData.user_hero_id, onCloseHeroWindow);
		}
		else
		{
			HeroInfoWindow.Instance.OpenWindow(
				target.UserData.hero_id,
				target.UserData.awakening_type == 2,
				target.UserData.level,
				target.UserData.rarity,
				onCloseHeroWindow,
				true
			);
		}
	}
}
