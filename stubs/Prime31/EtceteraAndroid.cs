// Stand-ins for Prime31's EtceteraAndroid (the device's SMS composer and local notifications) and
// FlurryAndroid (analytics): nothing leaves the machine; what the game asks for is logged.
using System.Collections.Generic;
using UnityEngine;

public static class EtceteraAndroid
{
	static int s_nextId = 1;

	public static bool isSMSComposerAvailable() { return true; }
	public static void showSMSComposer(string body)
	{
		Debug.Log("[SMS] composer opened: " + body);
	}
	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData)
	{
		int id = s_nextId++;
		Debug.Log("[Notifications] #" + id + " in " + secondsFromNow + "s: " + subtitle);
		return id;
	}
	public static void cancelNotification(int id)
	{
		Debug.Log("[Notifications] #" + id + " cancelled");
	}
}

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool live, bool enableLogging) { Debug.Log("[Flurry] session started"); }
	public static void logEvent(string eventName) { Debug.Log("[Flurry] " + eventName); }
	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		Debug.Log("[Flurry] " + eventName + " " + string.Join(", ", parameters));
	}
}
