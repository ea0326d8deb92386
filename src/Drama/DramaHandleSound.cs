/*
 * Turns BGM and sound-effect commands into calls on BgmManager and SeManager; both handlers finish
 * in the same frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Drama
{
	/**
	BGM処理
	*/
	public class BgmHandler : CommandHandler
	{
		public override bool NeedTapToFinishCommand{ get{return false;}}

		//=========
		public override IEnumerator Execute(ICommand command)
		{
			BgmCommand bcmd = (BgmCommand)command;
			this.SetBgm(bcmd);

			yield break;
		}

		public override bool ExecuteSkip(ICommand command)
		{
			// Skipping applies the BGM state the command asked for.
			BgmCommand bcmd = (BgmCommand)command;
			this.SetBgm(bcmd);
			return true;
		}

		/// <summary>
		/// A null name, which BgmCommand produces from "-1", stops the BGM; any other name starts
		/// it.
		/// </summary>
		private void SetBgm(BgmCommand bcmd)
		{
			if(bcmd.BgmName == null)
			{
				BgmManager.StopBGM();
			}
			else
			{
				BgmManager.StartBGM(bcmd.BgmName);
			}
		}
	}

	/**
	SE処理
	*/
	public class SeHandler : CommandHandler
	{
		public override bool NeedTapToFinishCommand{ get{return false;}}

		//=========
		public override IEnumerator Execute(ICommand command)
		{
			SeCommand ccmd = (SeCommand)command;
			// The literal name "NONE" stops sound effects instead of playing one.
			if(ccmd.SeName == "NONE")
			{
				SeManager.StopSE();
			}
			else
			{
				SeManager.PlaySE(ccmd.SeName);
			}
			yield break;
		}

		public override bool ExecuteSkip(ICommand command)
		{
			// Skipping never plays the effect; it stops sound effects whatever the command held.
			SeManager.StopSE();
			return true;
		}
	}
}
