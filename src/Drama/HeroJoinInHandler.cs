/*
 * Hides the buttons, closes every character's balloon and waits for the running fade; then, when a
 * join-in is pending, it shows a one-button dialog naming the joining hero and waits until that
 * dialog is confirmed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Drama
{
	public class HeroJoinInHandler : CommandHandler
	{
		//
		public override bool NeedTapToFinishCommand{ get{return false;}}

		public override IEnumerator Execute(ICommand command)
		{
			m_prop.buttons.SetActive(false);

			foreach(TalkerCharacter talk in m_prop.characters.Values)
			{
				talk.CloseBalloon();
			}

			while(!m_prop.fade.IsDone) yield return null;

			bool start_fadeout = true;
			if(DramaDataManager.IsJoinInValid)
			{
				start_fadeout = false;

				string name = HeroUtil.GetName(DramaDataManager.s_joinin_hero_id);
				string context = Localization.Get("JOIN_CONTEXT");
				// The hero name fills the format placeholder of the JOIN_CONTEXT text.
				context = string.Format(context, name);
				
				if(DramaDataManager.s_joinin_sent_inbox)
				{/* メールボックスで送られていることを知らせる */
					string over_str = Localization.Get("DIALOG_SENT_MAILBOX_CONTEXT");
					over_str = "<color=emph>" + over_str + "</color>";
					context = context + "\n\n" + over_str;

					// The flag is cleared once used, so the mailbox notice is appended to one
					// dialog only.
					DramaDataManager.s_joinin_sent_inbox = false;
				}


				// Only the OK callback sets start_fadeout, so the coroutine waits until the player
				// confirms.
				DialogMessage.Open
				(
					new UIDialogData
					(
						Localization.Get("JOIN_TITLE")/*!< タイトル */
						, context/*!< 説明文 */
						, DialogBase.Type.NoCancel /*!< タイプ */
						, Localization.Get("JOIN_OK")/*!< 決定ボタンテキスト */
					)
					{ alignment = NGUIText.Alignment.Center } /*!< 行揃え */
					, null /*!< キャンセル時コールバック */
					, (WindowResponse.Reply rep) => {start_fadeout = true;} /*!< 決定時コールバック */
					, true /*!< 閉じるアニメを行うか */
					, UIAnchor.Side.Center /*!< 表示位置 */
					, PANEL_TYPE.UI_DRAMA /*!< パネルタイプ */
					, true /*!< クローズのアニメ再生。中断時はfalse */
				);
			}

			while(!start_fadeout) yield return null;
		}

		public override bool ExecuteSkip(ICommand command)
		{
			// With no join-in pending the skip completes; otherwise a one-second fade to clear
			// starts and false is returned.
			if(!DramaDataManager.IsJoinInValid) return true;

			m_prop.fade.Begin(Color.clear, 1.0f);
			return false;
		}
	}
}
