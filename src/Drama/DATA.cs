namespace Drama
{
	/// <summary>
	/// Column indexes of a drama script line as CommandParser splits it: 0 is the branch, 1 the
	/// command, and the parameters follow from 2. One command's parameter shares its index with
	/// another's, so several members have the same value. TEXTID is the talk line's text column.
	/// </summary>
	public enum DATA
	{
		BRANCH				= 0,
		COMMAND				= 1,

		// first parameter
		FILENAME			= 2,
		CHARAID				= 2,
		BGM					= 2,
		BG					= 2,
		SE					= 2,
		EFFECT_PATH			= 2,
		WAIT				= 2,
		OBJ					= 2,
		TENKI_TAGNO			= 2,
		TENKI_SKIPPABLE		= 2,
		FADE_DIRECTION		= 2,
		SCREEN_MOVEMENT		= 2,
		TUTORIAL			= 2,
		CHANGE_SCENE_ID		= 2,
		EXPLAIN_IMAGE_CD	= 2,

		// second parameter
		TEXTID				= 3,
		EFFECT_ALIGNMENT	= 3,
		CHARA_POS			= 3,
		TENKI_TEXTID		= 3,
		COLOR_ID			= 3,
		TALKSYS_ALIGNMENT	= 3,

		// third and later parameters of talk, put-chara and fade lines
		CHARA_CODE			= 4,
		FADE_TIME			= 4,
		BALLOON_DIRECT		= 5,
		CHARA_MOVEMENT		= 6,
	}
}
