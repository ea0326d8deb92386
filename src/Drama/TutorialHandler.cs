/*
 * Starts a tutorial step through eventExecTutorial, then polls isFinished each frame and turns
 * drama touch back on once it reports true; either delegate may be unset, which skips its part.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Drama
{
	public class TutorialHandler : CommandHandler
	{
		public Action<string> eventExecTutorial;
		public System.Func<bool> isFinished;
		public Action<bool> eventEnableDramaTouch;

		public override bool NeedTapToFinishCommand{ get{return false;}}

		//=========
		public override IEnumerator Execute(ICommand command)
		{
			if(eventExecTutorial != null)
			{
				TutorialCommand cmd = (TutorialCommand)command;
				eventExecTutorial(cmd.param);

				if(cmd.enable_touch) {
					// With enable_touch set, drama touch is turned off 0.1 s after the step
					// starts.
					yield return new UnityEngine.WaitForSeconds(0.1f);
					eventEnableDramaTouch(false);
				}
			}

			if( isFinished != null)
			{
				while(!isFinished())
				{
					yield return null;
				}

				eventEnableDramaTouch(true);
			}
		}

		public override bool ExecuteSkip(ICommand command)
		{
			m_prop.fade.Begin(Color.clear, 1.0f);
			return false;
		}
	}
}
