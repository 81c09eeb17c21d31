// Stand-in for the analytics service's helper: prints the event instead of sending it.
using UnityEngine;

public static class GoogleAnalyticsHelper
{
	public static void LogEvent(string category, string action, string label, string value, int count)
	{
		Debug.Log(string.Format("analytics {0} {1} {2} {3} {4}", category, action, label, value, count));
	}
}
