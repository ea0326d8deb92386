/*
 * Shows a PictureExplanation with the command's textures and waits until its eventClosed fires,
 * turning drama touch off during the wait and back on afterwards.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Drama
{
	public class ExplanationHandler : CommandHandler
	{
		PictureExplanation instance;
		public Action<bool> eventEnableDramaTouch;

		public override bool NeedTapToFinishCommand{ get{return false;}}

		//=========
		public override IEnumerator Execute(ICommand command)
		{
			ExplanationCommand cmd = (ExplanationCommand)command;

			instance = PictureExplanation.Create();
			instance.SetPictures( cmd.TexNames );

			bool closed = false;
			instance.eventClosed += () =>
			{
				closed = true;
			};

			eventEnableDramaTouch(false);
			while(!closed) yield return null;
			eventEnableDramaTouch(true);

			yield break;
		}

		public override bool ExecuteSkip(ICommand command)
		{
			// Skipping starts a one-second fade to clear and returns false.
			m_prop.fade.Begin(Color.clear, 1.0f);
			return false;
		}
	}
}
