/// <summary>
/// Callback taking a gacha pack and a count, matching IGachaConnectCommand.DoGacha.
/// </summary>
public delegate void GachaExecEventHolder(SvGachaPack pack, int count);
