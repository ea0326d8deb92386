/// <summary>
/// Holds fixed build identification strings as static read-only fields.
/// </summary>
public class BuildTime
{
	public static readonly string BUILD_TIME = "2016/01/15 11:32:58";

	public static readonly string BUILD_VERSION = "1.0.1";

	public static readonly string BUILD_REVISION = "445";

	public static readonly string BUILD_BRANCH = "UNKNOWN_BRANCH";

}
