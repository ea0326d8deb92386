/*
 * Parses a BG row. Column 0 is the branch, column 2 the background name and column 3 the fade
 * flag. Column 1 holds the command name that CommandParser reads.
 */
using UnityEngine;

namespace Drama
{
	public class BgCommand : IBgRequier
	{
		public string Branch { get; private set; }
		public COMMAND CmdType { get { return COMMAND.BG; } }
		public ASSET AssetRequierment { get { return ASSET.BG; } }

		public string BgName { get; private set; }
		public bool do_fade = true;

		public void Parse( string[] datas )
		{
			this.Branch = datas[ 0 ];
			int index = 1;

			this.BgName = datas[ ++index ];
			// "-1" clears the name, so LoadRequierment adds no background path.
			if( this.BgName == "-1" )
			{
				this.BgName = null;
			}

			string str = datas[ ++index ];
			// An empty column keeps fading on; any other text must be true or false, or bool.Parse
			// throws.
			if( str == string.Empty )
			{
				this.do_fade = true;
			}
			else
			{
				this.do_fade = bool.Parse( str );
			}
		}
	}
}
