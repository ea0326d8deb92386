// Stand-in for the AtomHandler native plug-in: no custom scheme is ever received.
public static class AtomHandler
{
	public static bool AnalyzeCustomScheme()
	{
		return false;
	}

	public static bool IsReady()
	{
		return false;
	}
}
