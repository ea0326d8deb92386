/*
 * Parses a CLEAR row into the character position to clear.
 */
using UnityEngine;

namespace Drama
{
	public class ClearCommand : ICommand
	{
		public string Branch { get; private set; }
		public COMMAND CmdType { get { return COMMAND.CLEAR; } }
		public ASSET AssetRequierment { get { return ASSET.NONE; } }

		public CHARA_POS position;

		public void Parse( string[] datas )
		{
			this.Branch = datas[ 0 ];
			int index = 1;
			// Column 2 is skipped, so the position is read from column 3.
			++index;

			string str = datas[ ++index ];
			// Empty text or "-1" gives CHARA_POS.NONE; otherwise Enum.Parse reads a member name or
			// number.
			if( string.IsNullOrEmpty( str ) || str == "-1" )
			{
				this.position = CHARA_POS.NONE;
			}
			else
			{
				this.position = ( CHARA_POS )System.Enum.Parse( typeof( CHARA_POS ), str );
			}
		}
	}
}
