using UnityEngine;

public class MatchFitnessLocation : MapLocation
{
	[SerializeField] private MatchFitnessView matchfitnessView;
	[SerializeField] private MatchFitnessView matchFitnessViewExpaned;
	[SerializeField] private NewWebPlayerView newWebPlayerView;
	
	public override void Start()
	{
		base.Start();
		FacebookManager.sessionOpenedEvent += HandleConnectedToFB;
	}
	
	protected override void HandleButtonPressed(ref POINTER_INFO ptr)
	{
		// A tap passes only when no panel is displayed and the intro has finished. The base class
		// then adds its own lock check.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && !MonoSingleton<PanelManager>.Instance.IsPanelDisplaying && GameData.Instance.HasIntroSceneFinished)
		{	
			base.HandleButtonPressed(ref ptr);
			
			//Match fitness not connected to facebook page
			if(!FacebookHandler.IsSessionValid() || Application.internetReachability == NetworkReachability.NotReachable)
			{	
				MonoSingleton<PanelManager>.Instance.ToggleViews(newWebPlayerView);
			}
			//Match fitness connected to facebook, but is offline (details expired)
			else if(!FacebookHandler.IsSessionValid() && MonoSingleton<FacebookHandler>.Instance.HasLoggedIntoFBBefore)
			{
				MonoSingleton<FacebookHandler>.Instance.LoginFacebook();
			}
			//Match fitness connected to facebook and facebook to web is all good
			else if(MonoSingleton<WebIntegrationManager>.IsInitialized && MonoSingleton<WebIntegrationManager>.Instance.IsWebUserDataReceived && MonoSingleton<WebIntegrationManager>.Instance.IsWebPlayer && FacebookHandler.IsSessionValid())
			{
                MonoSingleton<PanelManager>.Instance.ToggleViews(matchFitnessViewExpaned);
				matchFitnessViewExpaned.DisplayView(true);
			}
			else if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				MonoSingleton<PanelManager>.Instance.DisplayNotConenctedView();
			}

		}
	}
	
	protected override void HandleIntroSceneCompleted()
	{
		base.HandleIntroSceneCompleted();
		
		//Alert will always display at makc unconnected on 1stfirst load until intro complete
		matchfitnessView.MatchFitnessAlert.renderer.enabled = true;
		
		//Match fitness hidden if facebook is connected when first booting scene
		if(!FacebookHandler.IsSessionValid())
		{
			matchfitnessView.DisplayView(true);
		}
		else if(MonoSingleton<WebIntegrationManager>.IsInitialized && MonoSingleton<WebIntegrationManager>.Instance.IsWebUserDataReceived)
		{
			matchfitnessView.DisplayView(true);
		}
	}
	
	private void HandleConnectedToFB()
	{
		// Closes the sign-up view once a Facebook session opens.
		if(newWebPlayerView.IsDisplaying)
		{
			newWebPlayerView.DisplayView(false);
		}
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		FacebookManager.sessionOpenedEvent -= HandleConnectedToFB;
	}
}
