/*
 * Parses a TUTORIAL row. Column 2 is kept as a raw parameter string, and column 3 decides whether
 * touch stays enabled.
 */
using UnityEngine;

namespace Drama
{
	public class TutorialCommand : ICommand
	{
		public string Branch { get; private set; }
		public COMMAND CmdType { get { return COMMAND.TUTORIAL; } }
		public ASSET AssetRequierment { get { return ASSET.NONE; } }

		public string param;
		public bool enable_touch;

		public void Parse( string[] datas )
		{
			this.Branch = datas[ 0 ];
			int index = 1;
			this.param = datas[ ++index ];

			var enable_touch_str = datas[ ++index ];
			// Empty defaults to true; other text must be true or false.
			if( string.IsNullOrEmpty( enable_touch_str ) )
			{
				this.enable_touch = true;
			}
			else
			{
				this.enable_touch = bool.Parse( enable_touch_str );
			}
		}
	}
}
