/*
 * Parses a WAIT row into a duration in milliseconds from column 2, which must be an integer.
 */
using UnityEngine;

namespace Drama
{
	public class WaitCommand : ICommand
	{
		public string Branch { get; private set; }
		public COMMAND CmdType { get { return COMMAND.WAIT; } }
		public ASSET AssetRequierment { get { return ASSET.NONE; } }

		public int millisec;

		public void Parse( string[] datas )
		{
			this.Branch = datas[ 0 ];
			int index = 1;
			this.millisec = int.Parse( datas[ ++index ] );
		}
	}
}
