/// <summary>
/// Command that plays a gacha presentation from an execution response.
/// </summary>
public interface IGachaDirectionCommand
{
	void Play(GameGachaExecResponse resp);
}
