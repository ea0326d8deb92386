/*
 * Ends the drama by firing eventFinishFade; Execute also sets DramaPlayer.s_do_typing to true,
 * which the skip path leaves alone, and the skip returns false.
 */
using UnityEngine;
using System;
using System.Collections;

namespace Drama
{
	/**
	終了処理
	*/
	public class EndHandler : CommandHandler
	{
		//
		public Action eventFinishFade;

		//
		public override bool NeedTapToFinishCommand{ get{return false;}}

		public override IEnumerator Execute(ICommand command)
		{
			eventFinishFade();
			DramaPlayer.s_do_typing = true;
			yield break;
		}

		public override bool ExecuteSkip(ICommand command)
		{
			eventFinishFade();

			return false;
		}
	}
}
