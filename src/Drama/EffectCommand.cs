/*
 * Parses an EFFECT row. Column 2 is the effect prefab name and column 3 the ALIGNMENT to place it
 * by.
 */
using UnityEngine;

namespace Drama
{
	public class EffectCommand : IEffectRequier
	{
		public string Branch { get; private set; }
		public COMMAND CmdType { get { return COMMAND.EFFECT; } }
		public ASSET AssetRequierment { get { return ASSET.EFFECT; } }

		public string EffectName { get; private set; }
		public ALIGNMENT id_pos;

		public void Parse( string[] datas )
		{
			this.Branch = datas[ 0 ];
			int index = 1;

			this.EffectName = datas[ ++index ];
			// "-1" leaves the name null, so LoadRequierment adds no prefab path.
			if( this.EffectName == "-1" )
			{
				this.EffectName = null;
			}

			// This column has no default; empty text makes Enum.Parse throw.
			this.id_pos = ( ALIGNMENT )System.Enum.Parse( typeof( ALIGNMENT ), datas[ ++index ] );
		}
	}
}
