/*
 * Hides the buttons, empties every character slot, waits for the running fade, then, if
 * HeroAwakeningScene.IsValid, creates that scene and waits for its completion callback before the
 * command ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Drama
{
	public class AwakeningHandler : CommandHandler
	{
		//
		public override bool NeedTapToFinishCommand{ get{return false;}}

		public override IEnumerator Execute(ICommand command)
		{
			m_prop.buttons.SetActive(false);

			foreach(TalkerCharacter character in m_prop.characters.Values)
			{
				character.CloseBalloon();
				character.SetCharacter(-1, null, false);
			}

			while(!m_prop.fade.IsDone) yield return null;

			bool start_fadeout = true;
			if(HeroAwakeningScene.IsValid)
			{
				start_fadeout = false;
				HeroAwakeningScene.Create( ()=>{start_fadeout = true;} );
			}

			while(!start_fadeout) yield return null;
		}

		public override bool ExecuteSkip(ICommand command)
		{
			// With no awakening scene the skip completes at once; otherwise a one-second fade to
			// clear starts and false is returned.
			if(!HeroAwakeningScene.IsValid) return true;

			m_prop.fade.Begin(Color.clear, 1.0f);
			return false;
		}
	}
}
