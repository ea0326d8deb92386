/*
 * Parses a SCENE_CHANGE row, keeping column 2 as the scene name exactly as written, with no "-1"
 * or empty check.
 */
using UnityEngine;

namespace Drama
{
	public class SceneChangeCommand : ICommand
	{
		public string Branch { get; private set; }
		public COMMAND CmdType { get { return COMMAND.SCENE_CHANGE; } }
		public ASSET AssetRequierment { get { return ASSET.NONE; } }

		public string scene_name;

		public void Parse( string[] datas )
		{
			this.Branch = datas[ 0 ];
			int index = 1;
			this.scene_name = datas[ ++index ];
		}
	}
}
