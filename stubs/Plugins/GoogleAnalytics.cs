// Stand-in for the Google Analytics plug-in (analytics service): screens are printed, not sent.
using UnityEngine;

public class GoogleAnalytics
{
	public static GoogleAnalytics instance = new GoogleAnalytics();

	public void LogScreen(string title)
	{
		Debug.Log("GoogleAnalytics LogScreen " + title);
	}
}
