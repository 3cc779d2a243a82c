// Stand-in for the Tapjoy ads plug-in: ads show nothing.
using UnityEngine;

public static class TapjoyPlugin
{
	public static bool IsDisplayAdShown { get; private set; }
	public static void ShowDisplayAd() { IsDisplayAdShown = true; }
	public static void HideDisplayAd() { IsDisplayAdShown = false; }
}
