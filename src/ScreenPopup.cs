using UnityEngine;

// Class resposibly for managing all the screens on the minigame screen (eg ScoreScreen gameover screens)
public class ScreenPopup : MonoBehaviour
{
	[SerializeField]
	private UIPanel _panel;
	[SerializeField]
	protected UIButton _shareButton;

	protected bool _isActive;
	
	protected UIPanel Panel
	{
		get { return _panel; }
	}
	
	/// <summary>
	/// The base class never shows; subclasses override this.
	/// </summary>
	public virtual bool CanShow
	{
		get { return false; }
	}

	public bool IsActive
	{
		get { return _isActive; }
	}

	protected virtual void Init(){}
	protected virtual void Reset(){}

	/// <summary>
	/// The flag is set before Init, so Init already sees IsActive as true.
	/// </summary>
	public virtual void Bring()
	{
		_isActive = true;
		_panel.BringIn();
		Init();
	}

	public virtual void Dismiss()
	{
		_isActive = false;
		_panel.Dismiss();
		Reset();
	}

	// Facebook share dialog box
	public virtual void Share()
	{
		// Greyed out before any check; DidSucceedPosting re-enables it.
		MinigameGUI.GreyOutButton( _shareButton, true );
		
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			//Anouncement: Tell player they need to be connected to Internet
			GameData.GUIManager.ShowInfoView( "INTERNET CONNECTION", "Doesn't look like you're connected to the internet. " +
															   "Please check your connection and try again.",null,"CLOSE");
		}
		else if( FacebookHandler.IsSessionValid() && Facebook.instance != null) {
			Post();
		}
		else
		{
			//Anouncement: Tell player they need to log into Facebook first
			GameData.GUIManager.ShowInfoView( "FACEBOOK LOGIN", "Doesn't look like you're logged in to Facebook. Please log in and try again later.",null,"CLOSE" );
		}
	}
	
	protected virtual void DidSucceedPosting(string error, object result)
	{
		MinigameGUI.GreyOutButton( _shareButton, false );
	}

	/// <summary>
	/// Hides the panel only. Unlike Dismiss, it leaves _isActive set and does not call Reset.
	/// </summary>
	protected void DismissPanel()
	{
		_panel.Dismiss();
	}

	protected virtual void Post(){}
}
