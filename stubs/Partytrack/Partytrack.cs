// Stand-in for the Partytrack SDK: tracking calls that do nothing.
public static class Partytrack
{
	public static void start(int appId, string appKey)
	{
	}

	public static void sendEvent(int eventId)
	{
	}

	public static void sendPayment(string itemName, int itemNum, string itemPriceCurrency, double itemPrice)
	{
	}
}
