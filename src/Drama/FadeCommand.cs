/*
 * Parses a FADE row into a direction, a color unpacked from a COLOR enum value, and a duration in
 * milliseconds.
 */
using UnityEngine;

namespace Drama
{
	public class FadeCommand : ICommand
	{
		public string Branch { get; private set; }
		public COMMAND CmdType { get { return COMMAND.FADE; } }
		public ASSET AssetRequierment { get { return ASSET.NONE; } }

		public FADE direction;
		public Color color;
		public int millisec;

		public void Parse( string[] datas )
		{
			this.Branch = datas[ 0 ];
			int index = 1;

			this.direction = ( FADE )System.Enum.Parse( typeof( FADE ), datas[ ++index ] );

			COLOR col_hex = ( COLOR )System.Enum.Parse( typeof( COLOR ), datas[ ++index ] );
			
			// The value is split into bits above 16, bits 8 to 15 and the low byte. For example,
			// 0xFF8000 gives green 255, blue 128 and alpha 0, and therefore Color(1, 0.50, 0);
			// Unity's three-argument Color keeps its alpha at 1.
			uint red = ( uint )( int )col_hex;
			uint green = red >> 16;
			red = red - ( green << 16 );
			uint blue = red >> 8;
			red = red - ( blue << 8 );
			uint alpha = red;
			
			this.color = new Color( green / 255f, blue / 255f, alpha / 255f );
			
			string time = datas[ ++index ];
			// An empty time column defaults to 500 ms.
			if( string.IsNullOrEmpty( time ) )
			{
				this.millisec = 500;
			}
			else
			{
				this.millisec = int.Parse( time );
			}
		}

	}
}
