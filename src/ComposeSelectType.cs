/// <summary>
/// Two kinds are numbered 0 and 1, with Training as 0, the default value.
/// </summary>
public enum ComposeSelectType
{
	Training,
	Evolve
}
