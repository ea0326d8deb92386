/*
 * Parses a SELECTION row. Column 2 is a bool for whether the choice can be skipped, and column 3
 * is the text id.
 */
using UnityEngine;

namespace Drama
{
	public class SelectionCommand : ICommand
	{
		const int BRANCH_SETTINGS_COLUMN_COUNT = 2;
		const int SELECTION_BEGIN_INDEX = 5;

		public string Branch { get; private set; }
		public COMMAND CmdType { get { return COMMAND.SELECTION; } }
		public ASSET AssetRequierment { get { return ASSET.NONE; } }

		public bool skippable;

		public int id_text;
		public SelectionSetCommand[] selections;

		public void Parse( string[] datas )
		{
			this.Branch = datas[ 0 ];
			int index = 1;

			// bool.Parse accepts only true or false in any letter case, so an empty column throws.
			this.skippable = bool.Parse( datas[ ++index ] );
			this.id_text = int.Parse( datas[ ++index ] );
		}
	}
}
