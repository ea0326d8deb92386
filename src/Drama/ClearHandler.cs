/*
 * Removes characters from the stage: position NONE clears both the LEFT and RIGHT slots, LEFT or
 * RIGHT clears just that slot, and any other position clears no slot, while the outside talker is
 * reset and tex_obj's texture removed in every case.
 */
using System.Collections;
using System.Collections.Generic;

namespace Drama
{
	public class ClearHandler : CommandHandler
	{
		public override bool NeedTapToFinishCommand{ get{return false;}}

		//=========
		public override IEnumerator Execute(ICommand command)
		{
			ClearCommand cmd = (ClearCommand)command;
			/* NONEで外部ボイス含む全てになるように変更 */
			if(cmd.position == CHARA_POS.NONE)
			{
				m_prop.characters[CHARA_POS.LEFT].ClearCharacterImmediate();
				m_prop.characters[CHARA_POS.RIGHT].ClearCharacterImmediate();
			}
			else if(cmd.position == CHARA_POS.RIGHT || cmd.position == CHARA_POS.LEFT)
			{
				m_prop.characters[cmd.position].ClearCharacterImmediate();
			}
			m_prop.talkers[TALKER.OUTSIDE].Init();
			m_prop.tex_obj.mainTexture = null;

			yield break;
		}

		public override bool ExecuteSkip(ICommand command)
		{
			return true;
		}
	}
}
