/*
 * Plays a screen movement animation, SHAKE through the serialized m_screen_shake player, and waits
 * for its Finish event; skipping plays nothing.
 */
using UnityEngine;
using System;
using System.Collections;

namespace Drama
{
	[Serializable]
	public class TweenHandler : CommandHandler
	{
		[SerializeField]
		AnimationPlayer m_screen_shake;

		//
		public override bool NeedTapToFinishCommand{ get{return false;}}

		public override IEnumerator Execute(ICommand command)
		{
			TweenScreenCommand cmd = (TweenScreenCommand)command;

			AnimationPlayer player = null;
			switch(cmd.id_tween)
			{
			case SCREEN_MOVEMENT.SHAKE:
				player = m_screen_shake;
				break;
			}

			bool playing = true;
			player.eventType = AnimationPlayer.EventType.Finish;
			player.Play();
			// The finish callback is assigned after Play and cleared after the wait, so a later
			// play does not reset this command's flag.
			player.eventAnimationFinished = () => {
				playing = false;
			};
			while(playing) yield return null;
			player.eventAnimationFinished = null;
		}

		public override bool ExecuteSkip(ICommand command)
		{
			return true;
		}
	}
}
