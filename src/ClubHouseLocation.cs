/*
 * A map location that gates leaderboard access. A tap counts only after the intro scene has
 * finished: with no internet it shows a message, with no valid Facebook session it starts login,
 * and otherwise it falls through to the base handler. The label text tracks the session state, set
 * once in Start and then kept current by events that OnDisable unsubscribes.
 */
using UnityEngine;

public class ClubHouseLocation : MapLocation
{
	public override void Start()
	{
		base.Start();

		// With no internet at all, the else branch runs, so the label reads "Beat your friends!"
		// whatever the session state.
		if ( Application.internetReachability != NetworkReachability.NotReachable && !FacebookHandler.IsSessionValid() )
			HandleFacebookLoggedOut();
		else
			HandleFacebookSesssionOpened();
		
		FacebookManager.sessionOpenedEvent += HandleFacebookSesssionOpened;
		FacebookHandler.FacebookLoggedOut += HandleFacebookLoggedOut;
	}

	protected override void HandleButtonPressed (ref POINTER_INFO ptr)
	{		
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && GameData.Instance.HasIntroSceneFinished )
		{
			if ( Application.internetReachability == NetworkReachability.NotReachable )
				MonoSingleton<PanelManager>.Instance.DisplayGenericView( "Not Connected", string.Empty, "You're not connected to the internet. Connect to access the leaderboard." );
			else if ( Application.internetReachability != NetworkReachability.NotReachable && !FacebookHandler.IsSessionValid() )
				MonoSingleton<FacebookHandler>.Instance.LoginFacebook();		
			else
				base.HandleButtonPressed (ref ptr);
		}
	}
	
	private void HandleFacebookSesssionOpened()
	{
		alertText.Text = "Beat your friends!";
	}

	private void HandleFacebookLoggedOut()
	{
		if ( alertText )
			alertText.Text ="Connect to Facebook";
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
		FacebookManager.sessionOpenedEvent -= HandleFacebookSesssionOpened;
		FacebookHandler.FacebookLoggedOut -= HandleFacebookLoggedOut;
	}	
}
