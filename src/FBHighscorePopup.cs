/*
 * Popup offered after a new high score when Facebook is initialised and the player has never
 * logged in. Init stamps in the high-score panel, adds dust and a sound once it has arrived, and
 * shows the current game's high score. Share checks connectivity and starts a Facebook login. The
 * result comes back through the session-opened or login-failed event, each of which dismisses the
 * popup and reports the outcome; a successful connection also adds 500 coins.
 */
using UnityEngine;
using System.Collections;
using Prime31;

public class FBHighscorePopup : ScreenPopup {

    [SerializeField] UIPanel _highscoreStamp = null;

	[SerializeField] HighscoreView _highscoreView = null;

    [SerializeField] GameObject _stampPoint = null;
    [SerializeField] GameObject _stampDustPrefab = null;

    /// <summary>
    /// All three must hold. Once the preference key marking a previous login exists, the popup no
    /// longer qualifies.
    /// </summary>
    public override bool CanShow{
        get{ return FacebookHandler.IsInitialized && GameData.PlayerStats.NewHighScore && !FacebookHandler.Instance.HasLoggedIntoFBBefore;}
    }

	private void OnEnable(){
        FacebookManager.sessionOpenedEvent += DidSucceedConnecting;
        FacebookManager.loginFailedEvent += FailedToConnect;
	}

	private void OnDisable(){
        FacebookManager.sessionOpenedEvent -= DidSucceedConnecting;
        FacebookManager.loginFailedEvent -= FailedToConnect;
	}

	protected override void Init()
	{
        // Runs as a coroutine so the dust waits for the stamp panel's transition.
        StartCoroutine(AnimateStampElement(_highscoreStamp, _stampPoint.transform.position));
		_highscoreView.UpdateHighScore(PlayerManager.GetCurrentGame());
	}

    IEnumerator AnimateStampElement(UIPanel element, Vector3 stampPoint)
    {
        element.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);

        while(element.IsTransitioning){
            yield return null;
        }

        StampDustAnimation();

        yield return true;
    }

    public override void Share()
    {
        // The share button stays greyed while a login is pending and is restored here only on the
        // no-connection path.
        MinigameGUI.GreyOutButton(_shareButton, true);

        if(Application.internetReachability == NetworkReachability.NotReachable){
            GameData.GUIManager.ShowInfoView("INTERNET CONNECTION","Doesn't look like you're connected to the internet. Please check your connection and try again.", null, "CLOSE");
            MinigameGUI.GreyOutButton(_shareButton, false);
            return;
        }

        FacebookHandler.Instance.LoginFacebook();
    }

    void StampDustAnimation()
    {
        GameObject dust = (GameObject)Instantiate(_stampDustPrefab,_stampPoint.transform.position, _stampDustPrefab.transform.rotation);
        // The dust is parented to the popup so it belongs to this popup's hierarchy.
        dust.transform.parent = this.transform;

        AudioManager.PlaySFX(AudioManager.Instance.audioCollection.CurrentGame.standardAudio.stamp);
    }

    void DidSucceedConnecting()
    {
        Dismiss();

        // The 500-coin reward is paid on each session-opened event received while this popup is
        // enabled.
        GameData.PlayerStats.AddCoins(500);

        GameData.GUIManager.ShowInfoView("FACEBOOK CONNECTED","You have connected to Facebook, you won 500 coins!", null, "CLOSE");
    }

    void FailedToConnect(string error)
    {
        Dismiss();

        GameData.GUIManager.ShowInfoView("FACEBOOK CONNECT FAILED","Failed while connecting to facebook, please try again later", null, "CLOSE");
    }
}
