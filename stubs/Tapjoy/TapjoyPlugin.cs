// Stand-in for the Tapjoy ads plug-in: ads show nothing.
using UnityEngine;

public static class TapjoyPlugin
{
	public static void ShowDisplayAd() { }
	public static void HideDisplayAd() { }
}
