// Stand-in for the Google Analytics plug-in (no analytics service here): a component whose Awake sets
// the static instance; each hit is written to the log instead of being sent.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics instance;

	void Awake()
	{
		instance = this;
	}

	public void LogScreen(string title)
	{
		Debug.Log("GoogleAnalytics LogScreen: " + title);
	}

	public void LogEvent(string category, string action)
	{
		Debug.Log("GoogleAnalytics LogEvent: " + category + " / " + action);
	}
}
