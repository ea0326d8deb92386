/*
 * Parses a PUT_OBJ row whose column 2 names an object texture.
 */
using UnityEngine;

namespace Drama
{
	public class PutObjCommand : ITextureObjectRequier
	{
		public string Branch { get; private set; }
		public COMMAND CmdType { get { return COMMAND.PUT_OBJ; } }
		public ASSET AssetRequierment { get { return ASSET.TEX_OBJ; } }

		public string TexName { get; private set; }

		public void Parse( string[] datas )
		{
			this.Branch = datas[ 0 ];
			int index = 1;
			this.TexName = datas[ ++index ];
			// "-1" leaves TexName null, so LoadRequierment adds no path.
			if( this.TexName == "-1" )
			{
				this.TexName = null;
			}
		}
	}
}
