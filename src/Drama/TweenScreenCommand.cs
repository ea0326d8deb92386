/*
 * Parses a TWEEN_SCREEN row into the SCREEN_MOVEMENT named in column 2. There is no default, so an
 * empty or unknown name throws.
 */
using UnityEngine;

namespace Drama
{
	public class TweenScreenCommand : ICommand
	{
		public string Branch { get; private set; }
		public COMMAND CmdType { get { return COMMAND.TWEEN_SCREEN; } }
		public ASSET AssetRequierment { get { return ASSET.NONE; } }

		public SCREEN_MOVEMENT id_tween;

		public void Parse( string[] datas )
		{
			this.Branch = datas[ 0 ];
			int index = 1;
			this.id_tween = ( SCREEN_MOVEMENT )System.Enum.Parse( typeof( SCREEN_MOVEMENT ), datas[ ++index ] );
		}
	}
}
