/*
 * Parses a PUT_CHARA row: character id, position, texture index, balloon flag and movement, from
 * columns 2 to 6. When an entering hero is set, the id goes through its CharacterReplacer, so
 * LoadRequierment loads the replaced character's texture.
 */
using UnityEngine;

namespace Drama
{
	public class PutCharaCommand : ITextureCharaRequier
	{
		public string Branch { get; private set; }
		public COMMAND CmdType { get { return COMMAND.PUT_CHARA; } }
		public ASSET AssetRequierment { get { return ASSET.TEX_CHARA; } }

		public int IdCharacter { get; private set; }
		public CHARA_POS position;
		public int index_tex;
		public bool deactivate_baloon = false;
		public CHARA_MOVEMENT movement;

		public void Parse( string[] datas )
		{
			this.Branch = datas[ 0 ];
			int index = 1;

			this.IdCharacter = int.Parse( datas[ ++index ] );
			// Replacement happens at parse time. The first matching id fixes which character is
			// swapped for the rest of the script.
			if( DramaDataManager.Instance.EnteringHero != null )
			{
				this.IdCharacter = DramaDataManager.Instance.EnteringHero.Replace( this.IdCharacter );
			}

			string value = datas[ ++index ];
			// "-1" means no position. Empty text is not special here and makes Enum.Parse throw.
			if( value == "-1" )
			{
				this.position = CHARA_POS.NONE;
			}
			else
			{
				this.position = ( CHARA_POS )System.Enum.Parse( typeof( CHARA_POS ), value );
			}

			this.index_tex = int.Parse( datas[ ++index ] );

			value = datas[ ++index ];
			// Only the exact text "-1" turns the balloon off; any other value, including empty,
			// leaves it on.
			if( value == "-1" )
			{
				this.deactivate_baloon = true;
			}
			else
			{
				this.deactivate_baloon = false;
			}

			value = datas[ ++index ];
			// Empty gives no movement; otherwise the text must name a CHARA_MOVEMENT member.
			if( value == string.Empty )
			{
				this.movement = CHARA_MOVEMENT.NONE;
			}
			else
			{
				this.movement = ( CHARA_MOVEMENT )System.Enum.Parse( typeof( CHARA_MOVEMENT ), value );
			}
		}
	}
}
