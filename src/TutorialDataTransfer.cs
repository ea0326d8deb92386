/*
 * Runs the first intro tutorial phase, which offers to transfer existing account data. If the
 * transfer was already done with SNS, the phase waits for the scene fade-in and then ends.
 * Otherwise it asks for confirmation; a successful transfer suspends the whole tutorial, while a
 * failed one asks again.
 */
using UnityEngine;
using System;

public class TutorialDataTransfer : TutorialPhaseBase
{
	private bool 	is_done = false;
	private bool 	is_done_after_fadein = false;

	/***************************************************/
	public override int PhaseNumber
	{
		get{ return 0; }
	}

	/*****************************************/
	public override TutorialType TutorialType
	{
		get{return TutorialType.Intro;}
	}
	
	/***************************************/
	void ConfirmDialog()
	{
		string title = Localization.Get("OPTION_TRANSFER");
		UIDialogData data = new UIDialogData( title, Localization.Get("TRANSFER_CONFIRM"),
		                                     DialogBase.Type.YesNo,
		                                     Localization.Get("DIALOG_BUTTON_YES"),
		                                     Localization.Get("DIALOG_BUTTON_NO"));
		DialogBase dialog = DialogMessage.Open(data, null, OnDialogClosed, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true );
		// The Android back key acts as the dialog's close; DontRequireReceiver avoids an error
		// when no handler exists.
		dialog.m_window.AndroidBackKeyDelegate = () =>{
			dialog.m_window.SendMessage( "OnClickClose", dialog.gameObject, SendMessageOptions.DontRequireReceiver );
		};
	}

	/**************************************/
	public override void Begin(System.Action callbackDone)
	{
		if(true == BootMain.isTransferDoneWithSNS)
		{
			is_done_after_fadein = true;
		}
		else
		{
			ConfirmDialog();
		}
		base.Begin(callbackDone);
	}

	/*********************************/
	public override void SceneChangeFadeInDone()
	{
		if(is_done_after_fadein)
		{
			is_done = true;
		}
	}

	/**********************************/
	public override void Update()
	{
		base.Update();
		if(is_done)
		{
			End();
		}
	}

	/******************************/
	void OnDialogClosed(WindowResponse.Reply rep)
	{
		if(rep == WindowResponse.Reply.OK)
		{
			DataTransferWindow.Open((bool b)=>
				{
					if(b)
					{
						TutorialManager.Instance.ForceSuspendTutorial(); // 引き継いだらやめる
					}
					else
					{
						ConfirmDialog();// もう一回
					}
				});
		}
		else
		{
			// Any reply other than OK ends the phase through Update.
			is_done = true;
		}
	}
}
