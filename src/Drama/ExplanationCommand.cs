/*
 * Parses an EXPLANATION row by resolving the EXPLAIN_TEXTURES name in column 2 to the texture
 * names of the matching HelpExplainTex table row.
 */
using UnityEngine;

namespace Drama
{
	public class ExplanationCommand : ITexturesRequier
	{
		public string Branch { get; private set; }
		public COMMAND CmdType { get { return COMMAND.EXPLANATION; } }
		/// <summary>
		/// The requirement is NONE, so these textures are not added to the load list.
		/// </summary>
		public ASSET AssetRequierment { get { return ASSET.NONE; } }

		public string[] TexNames { get; private set; }

		public void Parse( string[] datas )
		{
			this.Branch = datas[ 0 ];
			int index = 1;

			var str = datas[ ++index ];
			EXPLAIN_TEXTURES expl = ( EXPLAIN_TEXTURES )System.Enum.Parse( typeof( EXPLAIN_TEXTURES ), str );

			// The enum value is the table key. When no row exists, TexNames stays null.
			HelpExplainTex help = DataTableManager.GetData<HelpExplainTex>( ( int )expl );
			if( help == null )
			{
				return;
			}
			this.TexNames = help.names;
		}
	}
}
