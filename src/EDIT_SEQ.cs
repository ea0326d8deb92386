/// <summary>
/// Stages of an edit sequence, from loading soldier data through play, release and reload.
/// </summary>
public enum EDIT_SEQ
{
	NONE,
	LOAD_SOLDIER_DATA,
	LOAD_TBL,
	LOAD,
	INIT,
	PLAY,
	RELEASE,
	RELOAD
}
