/*
 * Settings screen for music and sound volume, local notifications, Facebook login state and
 * purchase restore. Start wires both sliders to one handler and sets the Facebook controls to
 * match the current session. It also subscribes to the session-opened and logged-out events so
 * those controls stay in step, and OnDisable removes these subscriptions. The buttons pass taps to
 * the Facebook, purchasing and notification singletons.
 */
using UnityEngine;

public class SettingsView : View {
	
	[SerializeField]
	private UISlider musicSlider;
	[SerializeField]
	private UISlider soundFXSlider;
	
	[SerializeField]
	private SpriteText facebookConnectionStatus;
	[SerializeField]
	private PackedSprite facebookStatusIcon;
	[SerializeField]
	private Color fbStatusIconConnectedColor;
	
	[SerializeField]
	private AudioSource playrThemeMusic;
	[SerializeField]
	private UIButton notificationToggle;
	
	[SerializeField]
	private UIButton fbLoginButton;
	[SerializeField]
	private UIButton fbLogoutButton;
	[SerializeField]
	private UIButton restorePurchasesButton;
	
	
	void Start()
	{
		musicSlider.AddValueChangedDelegate(HandleSliderChanged);
		soundFXSlider.AddValueChangedDelegate(HandleSliderChanged);
		// The current state is applied directly because the events only report later changes.
		if(FacebookHandler.IsSessionValid() )
			HandleConnectedToFB();
		else
			HandleFacebookLoggedOut();
		
		FacebookManager.sessionOpenedEvent 					+= HandleConnectedToFB;
		FacebookHandler.FacebookLoggedOut               	+= HandleFacebookLoggedOut;
		
		SetNotifactionLabel();
		
		if(notificationToggle)
		{
			notificationToggle.AddInputDelegate(HandleNotificationTogglePressed);
		}
		
		if(fbLoginButton)
		{
			fbLoginButton.AddInputDelegate(HandleFBLoginButtonPressed);
		}	
		
		if(fbLogoutButton)
		{
			fbLogoutButton.AddInputDelegate(HandleFBLogoutButtonPressed);
		}	
		
		if(restorePurchasesButton)
		{
			restorePurchasesButton.AddInputDelegate(HandleRestorePurchasesButton);
		}	
	}
	
	void HandleNotificationTogglePressed(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Flips the enabled flag, then refreshes the label so it matches the new state.
			LocalNotifications.Enable(LocalNotifications.NotificationsEnabled == false);
			SetNotifactionLabel();
		}
		
	}
	
	void HandleFBLoginButtonPressed(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			MonoSingleton<FacebookHandler>.Instance.LoginFacebook();
		}
	}
	
	void HandleFBLogoutButtonPressed(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			MonoSingleton<FacebookHandler>.Instance.LogoutFacebook();
		}
	}
	
	
	void HandleRestorePurchasesButton(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			MonoSingleton<InAppPurchasing>.Instance.RestorePurchases();
		}
	}
	
	
	/// <summary>
	/// Both sliders share this handler, and the sender is compared with each field to decide which
	/// volume to set. A music change applies to the theme source at once and to the stored global
	/// setting.
	/// </summary>
	void HandleSliderChanged(IUIObject obj)
	{
		if((UISlider)obj == musicSlider)
		{
			if(playrThemeMusic)
			{
				playrThemeMusic.volume = musicSlider.Value;
			}
			GameData.PlayerStats.SetMusicGlobalVolume(musicSlider.Value);
		}
		if((UISlider)obj == soundFXSlider)
		{
			GameData.PlayerStats.SetSoundFXGlobalVolume(soundFXSlider.Value);
		}
	}
	
	public override void DisplayView (bool isVisible)
	{
		base.DisplayView (isVisible);
		
		// Slider knobs are shown or hidden along with the view; a slider without a knob is
		// skipped.
		if(musicSlider.GetKnob() != null)
			musicSlider.GetKnob().renderer.enabled = isVisible;
		if(soundFXSlider.GetKnob() != null)
			soundFXSlider.GetKnob().renderer.enabled = isVisible;
		
		if(fbLogoutButton)
		{
			// This method only ever hides the logout button. While no session is valid, the button
			// stays hidden even when the view opens.
			if(FacebookHandler.IsSessionValid() == false)
			{
				fbLogoutButton.renderer.enabled = false;
			}
		}
		
	}
	
	
	/// <summary>
	/// Swaps which Facebook button is visible and tappable. Both the renderer and the collider are
	/// toggled, so a hidden button cannot receive taps.
	/// </summary>
	void HandleConnectedToFB()
	{
		facebookConnectionStatus.Text = "Connected to Facebook";
		facebookStatusIcon.SetColor(Color.green);
		
		fbLoginButton.renderer.enabled = false;
		fbLoginButton.collider.enabled = false;
		fbLogoutButton.renderer.enabled = true;
		fbLogoutButton.collider.enabled = true;
		
	}
	void HandleFacebookLoggedOut()
	{
		facebookConnectionStatus.Text = "Not Connected to Facebook";
		facebookStatusIcon.SetColor(Color.red);
		
		fbLoginButton.renderer.enabled = true;
		fbLoginButton.collider.enabled = true;
		fbLogoutButton.renderer.enabled = false;
		fbLogoutButton.collider.enabled = false;
		
	}
	
	
	void OnDisable()
	{
		FacebookManager.sessionOpenedEvent 		-= HandleConnectedToFB;
		FacebookHandler.FacebookLoggedOut       -= HandleFacebookLoggedOut;
		
	}
	
	private void SetNotifactionLabel()
	{
		// Works without the toggle button assigned. Red marks notifications as off and white as
		// on.
		if(!notificationToggle)
			return;
		if(LocalNotifications.NotificationsEnabled == false)
		{
			notificationToggle.SetColor(Color.red);
			notificationToggle.Text = "Notifications Off";
		}
		else
		{
			notificationToggle.SetColor(Color.white);
			notificationToggle.Text = "Notifications On";
		}
	}
}
