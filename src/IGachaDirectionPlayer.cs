/// <summary>
/// Gacha presentation player with playing state, play call, and end callback registration.
/// </summary>
public interface IGachaDirectionPlayer
{
	bool IsPlaying { get; }
	void Play(GameGachaExecResponse resp);
	void SetEndEvent(System.Action callback);
}
