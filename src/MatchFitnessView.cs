/*
 * Shows either match fitness progress or an alert message, based on web user data and Facebook
 * state. Outside the game scene, Start requests fresh web data and waits for WebUserDataReceived.
 * In the game scene it follows earned match fitness instead. HandleWebUserDataReceived sets
 * currentState, and DisplayView reads it to choose between the bar with status text and the alert
 * text. A Facebook logout resets the state to NotConnected and shows "Learn More".
 */
using UnityEngine;

public class MatchFitnessView : View
{
    [SerializeField] private SpriteText matchFitnessStatus;
	[SerializeField] private SpriteText matchFitnessAlert;
	[SerializeField] private MatchFitnessBarView matchFitnessBarView;
	/// <summary>
	/// Marks the larger panel. It gets the long unlocked message and the link button, and the data
	/// and logout handlers never display it themselves.
	/// </summary>
	[SerializeField] private bool isExpandedView;
	
	[SerializeField] private UIButton iamplayrLinkButton;
	
	public enum MatchFitnessViewState
	{
		NotConnected,
		MatchProgressing,
		MatchUnlocked,
		Unavailable
	}
	 
	/// <summary>
	/// Starts as NotConnected, so DisplayView shows the alert text until web data arrives.
	/// </summary>
	private MatchFitnessViewState currentState;
		
	public SpriteText MatchFitnessAlert
	{
		get{ return matchFitnessAlert;}
	}
	
	private void Start()
	{
		if(iamplayrLinkButton)
		{
			iamplayrLinkButton.renderer.enabled = false;
			iamplayrLinkButton.collider.enabled = false;
			iamplayrLinkButton.AddInputDelegate(HandleIamplayerLinkButtonInput);
		}
		
		if(!FacebookHandler.IsSessionValid() && GameData.Instance.HasIntroSceneFinished && matchFitnessAlert)
		{
			matchFitnessAlert.renderer.enabled = true;
			matchFitnessAlert.Text = "Learn More";
		}

		if(MonoSingleton<WebIntegrationManager>.IsInitialized)
		{
			if(Application.loadedLevel != (int)SCENES.GAME_LEVEL)
			{
				MonoSingleton<WebIntegrationManager>.Instance.RefreshData();
				MonoSingleton<WebIntegrationManager>.Instance.WebUserDataReceived += HandleWebUserDataReceived;
			}
			else
			{
				// In the game scene, earned fitness is tracked unless the selected game type is
				// Tutorial.
				if(GameData.Instance != null && GameData.SelectedGameType != GameData.GAME_TYPE.Tutorial)
				{
					GameData.PlayerStats.MatchFitnessEarnedChanged += MatchFitnessEarnedChanged;
				}
			}
		}
		
		FacebookHandler.FacebookLoggedOut += HandleFacebookLoggedOut;
	}
			
	protected virtual void HandleWebUserDataReceived(int mfFitness, int mfFitnessReq, bool isMatchFitnessDisabled)
	{		
		// A disabled flag wins over every other state and shows "UNAVAILABLE".
		if(isMatchFitnessDisabled)
		{
			if(matchFitnessAlert)
			{
				matchFitnessAlert.Text = "UNAVAILABLE";
			}
			currentState = MatchFitnessViewState.Unavailable;
		}
		else
		{
			if(MonoSingleton<WebIntegrationManager>.Instance.IsMatchUnlocked)
			{
				if(matchFitnessAlert)
				{
					if(!isExpandedView)
					{
						matchFitnessAlert.Text = "MATCH UNLOCKED"; 
					}else
					{
						matchFitnessAlert.Text = "Match available on I AM PLAYR web. Play River Park vs " + MonoSingleton<WebIntegrationManager>.Instance.OpponentName + " at " + Color.blue +" https://www.facebook.com/iamplayr " + Color.white + "on your PC or laptop"; 
						iamplayrLinkButton.renderer.enabled = true;
						iamplayrLinkButton.collider.enabled = true;
					}
				}
				
				currentState = MatchFitnessViewState.MatchUnlocked; 
			}
			else
			{
				if(matchFitnessStatus)
				{
	            	matchFitnessStatus.Text = mfFitness + " / "+ mfFitnessReq;
				}
				if(matchFitnessBarView)
				{
					// Example: 30 of 120 animates the bar to 0.25. A required value of 0 makes
					// float division yield infinity or NaN instead of throwing.
					matchFitnessBarView.AnimateBarToValue((float)mfFitness / (float)mfFitnessReq);
				}
				
				currentState = MatchFitnessViewState.MatchProgressing;
			}		
		}
	
		if(!isExpandedView)
		{
			// While the intro runs, the compact view waits the camera animation length before
			// showing, so it appears after the camera move.
			if(GameData.Instance.HasIntroSceneFinished)
			{				
				DisplayView(true);
			}
	        else if(MonoSingleton<MapController>.IsInitialized)
	        {
	       		StartCoroutine(DisplayViewDelay(MonoSingleton<MapController>.Instance.CamAnimationTime));
	        }
		}
	}
	
	public override void DisplayView(bool isVisible)
	{
		base.DisplayView(isVisible);

		// Only MatchProgressing shows the bar and the status text. NotConnected, MatchUnlocked and
		// Unavailable show the alert text instead.
		switch(currentState)
		{
			case MatchFitnessViewState.MatchProgressing:
				
				if(matchFitnessAlert)
				{
					matchFitnessAlert.renderer.enabled = false;
				}
				if(matchFitnessStatus)
				{
					matchFitnessStatus.renderer.enabled = true;
				}
				if(matchFitnessBarView)
				{
					matchFitnessBarView.DisplayView(true);
				}
		
				break;
				
			default:
				if(matchFitnessAlert)
				{
					matchFitnessAlert.renderer.enabled = true;
				}
				if(matchFitnessStatus)
				{
					matchFitnessStatus.renderer.enabled = false;
				}
				if(matchFitnessBarView)
				{
					matchFitnessBarView.DisplayView(false);
				}
				
				break;
		}
	}
	
	private System.Collections.IEnumerator DisplayViewDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		DisplayView(true);
	}

  	private void MatchFitnessEarnedChanged()
	{
		// Both widgets and a valid Facebook session are needed, otherwise the view is hidden.
		// Example: 40 earned of 80 available sets the bar to 0.5 and the text to "40 / 80".
		if(matchFitnessBarView && matchFitnessStatus && GameData.Instance != null && FacebookHandler.IsSessionValid())
		{
			float matchFitnessEarned = GameData.PlayerStats.MatchFitnessEarned;
			float highestMatchAvailable = RewardManager.HighestMatchAvailableForLevel();
			
			matchFitnessBarView.AnimateBarToValue(matchFitnessEarned / highestMatchAvailable);
			matchFitnessStatus.Text = matchFitnessEarned + " / " + highestMatchAvailable;
		}
		else
		{
			DisplayView(false);
		}
	}

    private void HandleFacebookLoggedOut()
	{
	    currentState = MatchFitnessViewState.NotConnected;
        RefreshMatchAlert();

		if(!isExpandedView)
		{
			DisplayView(true);
		}
    }

    private void RefreshMatchAlert()
	{
	    // This step has no null check on matchFitnessAlert, unlike the other steps that touch it.
	    matchFitnessAlert.renderer.enabled 		= true;
        matchFitnessAlert.Text 					= "Learn More";
    }
	
	private void HandleIamplayerLinkButtonInput(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Application.OpenURL("https://www.facebook.com/iamplayr");
		}
	}
		
	private void OnDisable()
	{
		if(MonoSingleton<WebIntegrationManager>.IsInitialized)
		{
			MonoSingleton<WebIntegrationManager>.Instance.WebUserDataReceived -= HandleWebUserDataReceived;
		}
		
		// Removed unconditionally, even when Start skipped this subscription.
		GameData.PlayerStats.MatchFitnessEarnedChanged -= MatchFitnessEarnedChanged;
		FacebookHandler.FacebookLoggedOut -= HandleFacebookLoggedOut;
	}
}
