/*
 * Parses an SE row into the sound effect name in column 2.
 */
using UnityEngine;

namespace Drama
{
	public class SeCommand : ICommand
	{
		public string Branch { get; private set; }
		public COMMAND CmdType { get { return COMMAND.SE; } }
		public ASSET AssetRequierment { get { return ASSET.NONE; } }

		public string SeName { get; private set; }

		public void Parse( string[] datas )
		{
			this.Branch = datas[ 0 ];
			int index = 1;

			string str = datas[ ++index ];
			// "-1" becomes the literal name "NONE" rather than null. SE adds no preload path,
			// since its requirement is NONE.
			if( str == "-1" )
			{
				this.SeName = "NONE";
			}
			else
			{
				this.SeName = str;
			}
		}
	}
}
