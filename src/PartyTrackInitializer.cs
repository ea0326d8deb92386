/*
 * Starts the Partytrack tracker from Start and then destroys only this component; static helpers
 * report tutorial completion and payments.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class PartyTrackInitializer : MonoBehaviour {
	void Start () {
		Partytrack.start (0, "YOUR_PARTYTRACK_APP_KEY");
		Destroy(this);
	}

	public static void TutorialDone()
	{
		Partytrack.sendEvent(47522);
	}

	public static void SendPayment(string name, string price_str)
	{
		Regex regex = new Regex("[^0-9.]");
		// Keeps only digits and dots, so "$1,490.00" parses as 1490.
		price_str = regex.Replace(price_str, string.Empty);
		
		print("PartyTrack SendPayment name=" + name + "price=" + double.Parse(price_str));
		Partytrack.sendPayment(name, 1, "TWD", double.Parse(price_str));
	}
}
