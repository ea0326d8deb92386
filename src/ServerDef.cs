/// <summary>
/// Fixed strings for server access: a service root, URL scheme, client version, user agent texts
/// and a login digest salt.
/// </summary>
public class ServerDef
{
	public const string rootURL_Service = "http://game-sim.example/socialsv/";

	public const string simSchema = "http://";

	public const string version = "1.0.1";

	public const string userAgent_SIM = "DORBETOR Web Client for SEN 2015";

	public const string userAgent_CHAT = "DORBETOR Web Client for SEN 2015";

	public const string simLoginDigestSalt = "xxxx";
}
