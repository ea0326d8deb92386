/*
 * Builds the drama log text. Each spoken or narrated line becomes one entry of speaker name,
 * newline and tag-translated text, appended to m_log in call order.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Drama
{
	public class LogRecord
	{
		public List<string>	m_log = new List<string>();

		public LogRecord()
		{
		}

		public void	AddRecord(ICommand cmd, DramaTextData text)
		{
			// Only talk, narration and outside-talk commands are logged. Talk lines with character
			// id -1 are skipped, narration gets an empty speaker, and an outside speaker with no
			// name shows as "???". The text id must exist in the table or the lookup throws.
			if (cmd.CmdType == COMMAND.TALK)
			{
				TalkCommand talk = (TalkCommand)cmd;

				if (talk.IdCharacter != -1)
				{
					CharacterData chara = DataTableManager.GetData<CharacterData>(talk.IdCharacter);
					string spoken = DataTableManager.GetText(chara.id_name);
					AddRecord(spoken, text.texts[talk.id_text]);
				}
			}
			else if (cmd.CmdType == COMMAND.NARRATION)
			{
				NarrationCommand narr = (NarrationCommand)cmd;
				AddRecord(string.Empty, text.texts[narr.id_text]);
			}
			else if (cmd.CmdType == COMMAND.TALK_OUT)
			{
				TalkOutsideCommand talk = (TalkOutsideCommand)cmd;

				if (talk.IdCharacter != -1)
				{
					string spoken = CharacterData.GetName(talk.IdCharacter);
					if (spoken == null)
						spoken = "???";

					AddRecord(spoken, text.texts[talk.id_text]);
				}
			}
		}

		public void	AddRecord(string spoken, string text)
		{
			text = StringTagProcessor.Translate(text);
			ColorCode.ApplyColor_String(ref spoken, ColorType.DramaLogTalker);

			string result = spoken + System.Environment.NewLine + text;
			m_log.Add(result);
		}
	}
}
