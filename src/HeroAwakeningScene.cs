using UnityEngine;

/// <summary>
/// The awakening scene shown at the end of an awakening drama (hero_awakening). It is valid while the
/// last quest result names an awakened hero; Create shows it with the hero's name and, once it is
/// tapped away, clears that result and runs the callback.
/// </summary>
public static class HeroAwakeningScene
{
	public static bool IsValid
	{
		get
		{
			BtlResultData result = GameWork.s_btl_result_data;
			return result != null && result.result_data != null && result.result_data.awakening_personal_id != 0;
		}
	}

	public static void Create(System.Action finished)
	{
		SvQuestResultData result = GameWork.s_btl_result_data.result_data;
		GameObject obj = UIManager.Create(CUIPrefabName.HERO_AWAKENING, PANEL_TYPE.UI_DRAMA);
		UILabel label = obj.GetComponentInChildren<UILabel>();
		if (label != null)
		{
			label.text = HeroUtil.GetNamePersonalID(result.awakening_personal_id);
		}
		UIEventListener.Get(obj).onClick = (GameObject go) => {
			Object.Destroy(obj);
			Finish(result, finished);
		};
	}

	static void Finish(SvQuestResultData result, System.Action finished)
	{
		result.awakening_personal_id = 0;
		if (finished != null) { finished(); }
	}
}
