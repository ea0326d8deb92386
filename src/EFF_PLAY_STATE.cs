/// <summary>
/// Three effect playback states: none, ready, and playing.
/// </summary>
public enum EFF_PLAY_STATE
{
	NONE,
	READY,
	PLAY
}
