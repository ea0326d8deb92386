/// <summary>
/// Members hold hex constants, and some share a value (LessResource and BattleError,
/// InstMessage_Accept and Chat_System), so a value cannot be mapped back to one name.
/// </summary>
public enum ColorType
{
	JackBlack = 0x282828,
	DramaLogTalker = 0x40E0D0,
	LessResource = 0xFF4040,
	InstMessage_Accept = 0xFFFF,
	Chat_System = 0xFFFF,
	Chat_Channel = 0x8CFF,
	Chat_All = 0xFFFFFF,
	Chat_Alliance = 0xF39600,
	Chat_ItemLink = 0xFFF446,
	BattleError = 0xFF4040,
	CampaignNo = 0xFFFF00,
	SkillName = 0x4E36FF
}
