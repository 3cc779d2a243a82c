using UnityEngine;

/// <summary>
/// Shows or hides the Tapjoy display ad.
/// </summary>
public class TapjoyManager : MonoSingleton<TapjoyManager>
{
	void Awake()
	{
		MonoSingleton<TapjoyManager>.Instance = this;
		DontDestroyOnLoad(this);
	}

	public void ToggleAdDisplaying(bool bShow)
	{
		if (bShow)
			TapjoyPlugin.ShowDisplayAd();
		else
			TapjoyPlugin.HideDisplayAd();
	}
}
