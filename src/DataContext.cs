/// <summary>
/// Holds the server and client data version strings as shared statics.
/// </summary>
public class DataContext
{
	public static string svDataVer = null;
	public static string clDataVer;
};
