/// <summary>
/// Command that starts a gacha draw for a pack and count.
/// </summary>
public interface IGachaConnectCommand
{
	void DoGacha(SvGachaPack pack, int count);
}
