/*
 * Shows a one-time popup once the web match is unlocked, naming the opponent. Its Learn More
 * button opens a web page, or shows an internet connection notice when offline.
 */
using UnityEngine;

public class MatchUnlockedPopup : ScreenPopup 
{
	[SerializeField] private SpriteText _message;
	[SerializeField] private UIButton learnMoreButton;

	public override bool CanShow
	{
		get{
			
			//Ensures that it is only ever displayed once
			if(!PlayerPrefs.HasKey("MatchUnlockedPopupShown") && MonoSingleton<WebIntegrationManager>.IsInitialized && MonoSingleton<WebIntegrationManager>.Instance.IsMatchUnlocked)
			{
				// Reading CanShow while it is true writes the key, so it returns true at most once
				// for the saved preferences.
				PlayerPrefs.SetInt("MatchUnlockedPopupShown", 1);
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	void Start()
	{
		learnMoreButton.AddInputDelegate(HandleLearnMoreButtonInput);
	}

	protected override void Init()
	{
		// Reads OpponentName without an initialization check, relying on CanShow having confirmed
		// the web singleton.
		_message.Text = "Go to I AM PLAYR on your desktop or laptop to play River Park vs " + MonoSingleton<WebIntegrationManager>.Instance.OpponentName + 
			"\n\nI AM PLAYR on web lets you play the life of a professional footballer. Live the dream!";
	}
	
	public void HandleLearnMoreButtonInput(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				GameData.GUIManager.ShowInfoView("INTERNET CONNECTION", "Doesn't look like you're connected to the internet. Please check your connection and try again.", null, "CLOSE");
			}
			else
			{
				Application.OpenURL("https://www.facebook.com/iamplayr");
			}
		}
	}
}
