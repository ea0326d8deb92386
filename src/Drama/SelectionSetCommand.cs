/*
 * Parses a SELECTION_SET row into one choice, with a tag from column 2 and a text id from column
 * 3.
 */
using UnityEngine;

namespace Drama
{
	public class SelectionSetCommand : ICommand
	{
		public string Branch { get; private set; }
		public COMMAND CmdType { get { return COMMAND.SELECTION_SET; } }
		public ASSET AssetRequierment { get { return ASSET.NONE; } }

		public string tag;
		public int id_text;

		public void Parse( string[] datas )
		{
			this.Branch = datas[ 0 ];
			int index = 1;

			this.tag = datas[ ++index ];
			// The text id must be an integer; empty text throws.
			this.id_text = int.Parse( datas[ ++index ] );
		}
	}
}
