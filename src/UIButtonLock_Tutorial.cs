/*
 * Button lock driven by in-game tutorial progress. Each instance adds itself to a static list in
 * Awake and removes itself in OnDestroy, so ApplyAllLocks can reapply every enabled lock. Apply
 * decides from unlockTrigger and the tutorial state whether the button is usable. When it is not,
 * Apply looks up a short popup text in TutorialUnlockCondition. OnClick opens a dialog with the
 * full condition text.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ボタンをロックするクラス(チュートリアル用
/// </summary>
public class UIButtonLock_Tutorial : UIButtonLock
{
	/// <summary>
	/// ロック解除トリガー
	/// </summary>
	public TutorialIngameDef unlockTrigger;

	/// <summary>
	/// チュートリアル開始時にロックを外すかどうか
	/// </summary>
	public bool unlockWhenIngameTutorialStart = false;

	//--------------------------------------------------
	//!		管理リスト
	//--------------------------------------------------
	static List<UIButtonLock_Tutorial> s_list = new List<UIButtonLock_Tutorial>();

	//--------------------------------------------------
	//!	@brief		適用
	//--------------------------------------------------
	public static void ApplyAllLocks()
	{
		foreach(UIButtonLock_Tutorial ilock in s_list)
		{
			// Disabled components stay in the list but are skipped here.
			if(ilock.enabled == false) continue;

			ilock.Apply();
		}
	}

	//--------------------------------------------------
	//!	@brief		生成
	//--------------------------------------------------
	protected override void Awake()
	{
		base.Awake();

		s_list.Add(this);
	}

	//--------------------------------------------------
	//!	@brief		破棄
	//--------------------------------------------------
	protected override void OnDestroy()
	{
		base.OnDestroy();

		s_list.Remove(this);
	}

	//--------------------------------------------------
	//!	@brief		ロックの適用
	//--------------------------------------------------
	public override void Apply()
	{
		// With MAX as the trigger, Apply returns without changing the button state.
		if (unlockTrigger == TutorialIngameDef.MAX) return;

		bool bApplyStatus = true;
		bool bTutorialDone = false;

		// FIRST_BATTLE counts as done, and bApplyStatus stays true, so the button is always
		// usable.
		if (unlockTrigger == TutorialIngameDef.FIRST_BATTLE)
		{
			//最初の戦闘前にいるくせにロックされる場合はどうしようもないので無視させていただく
			bTutorialDone = true;
		}
		else if (unlockWhenIngameTutorialStart)//インゲームチュートリアル開始時にロック解除する設定
		{
			bTutorialDone = TutorialManager.IsIngameTutorialDone(unlockTrigger);

			if (bTutorialDone == false)
			{
				// Example: when the trigger tutorial is not done, the button is usable only while
				// that tutorial is playing. Once it is done, bApplyStatus stays true.
				bApplyStatus = TutorialManager.IsIngameTutorialPlaying(unlockTrigger);
			}
		}
		else//チュートリアル完了時にロック解除する設定
		{
			bTutorialDone = TutorialManager.IsIngameTutorialDone(unlockTrigger);
			bApplyStatus = bTutorialDone;
		}


		//解除されていない場合はポップアップメッセージ内容をテーブルから取得
		string popupMessage = string.Empty;
		// The row is looked up with the trigger's integer value as its id. Any trigger that can
		// leave a button locked therefore needs a TutorialUnlockCondition row.
		if (bApplyStatus == false)
		{
			var tableData = DataTableManager.GetData<TutorialUnlockCondition>((int)unlockTrigger);
			popupMessage = Localization.Get(tableData.localize_key_short);
		}
		
		//ボタンロック機能の共通処理へ
		ApplyButonState(bApplyStatus, popupMessage);
	}
	
	void OnClick()
	{
		// This method does not check the lock state and always shows the trigger's full
		// localize_key text.
		var tableData = DataTableManager.GetData<TutorialUnlockCondition>((int)unlockTrigger);

		//解除条件を元に、メッセージ作成
		UIDialogData data = new UIDialogData(Localization.Get("TUTORIAL_LOCK_TITLE"),
		                                     Localization.Get(tableData.localize_key),
		                                     DialogBase.Type.Confirm,
		                                     Localization.Get("DIALOG_BUTTON_OK"),
		                                     Localization.Get("DIALOG_BUTTON_OK"));
		DialogMessage.Open(data, null, null);
	}
}
