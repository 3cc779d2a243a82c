/*
 * Runs the title screen of the map scene. After the camera animation ends, it fades in the logo
 * and the tap-to-start text and waits for one tap. On the first ever boot, that tap opens a coach
 * welcome notification whose Facebook and skip buttons finish the intro. On later boots, the tap
 * raises IntroSceneCompleted straight away. Map locations listen to that event to enable their
 * labels and input.
 */
using UnityEngine;
using System.Collections;

public class IntroView : CharacterNotificationView {
	
	//static
    public static event HandleIntroSceneCompleted IntroSceneCompleted;
	
	//Resources
	[SerializeField] private PackedSprite titleLogo;
	[SerializeField] private PackedSprite tapToStartTextBG;
	[SerializeField] private GenericButton fbButton;
	[SerializeField] private GenericButton skipSignInButton;
	[SerializeField] private SpriteText tapToStartText;
		
	void Start() 
	{
		CameraScrollController.CameraAnimCompleted += HandleCameraAnimCompleted;

		if(PlayerPrefs.HasKey("FirstTimeBoot"))
		{
			// If the key is absent, FirstEverBoot keeps whatever value GameData already holds.
			// Once TouchStartScreen stores 0, later boots read false and skip the welcome.
			GameData.Instance.FirstEverBoot = PlayerPrefs.GetInt("FirstTimeBoot") == 1 ? true : false;
		}
	}
	
	private void HandleCameraAnimCompleted()
	{
		titleLogo.renderer.enabled = true;
		tapToStartText.renderer.enabled = true;
		tapToStartTextBG.renderer.enabled = true;
		
		// Each of the three fades tweens alpha from 0 to 1 over one second after a half-second
		// delay, keeping the sprite's RGB. The renderers are enabled just above so the fade can be
		// seen.
		iTween.ValueTo(titleLogo.gameObject, iTween.Hash( "from", 0.0f, "to", 1.0f, "time", 1.0f, "delay", 0.5f, "onUpdate" , 
		                                                 (System.Action<object>)((x) => { titleLogo.SetColor(new Color(titleLogo.Color.r, titleLogo.Color.g, titleLogo.Color.b, (float)x))	;})));
		
		iTween.ValueTo(tapToStartText.gameObject, iTween.Hash( "from", 0.0f, "to", 1.0f, "time", 1.0f, "delay", 0.5f, "onUpdate" , 
		                                                      (System.Action<object>)((x) => { tapToStartText.SetColor(new Color(tapToStartText.Color.r, tapToStartText.Color.g, tapToStartText.Color.b, (float)x));})));
		
		iTween.ValueTo(tapToStartTextBG.gameObject, iTween.Hash( "from", 0.0f, "to", 1.0f, "time", 1.0f, "delay", 0.5f, "onUpdate" , 
		                                                        (System.Action<object>)((x) => { tapToStartTextBG.SetColor(new Color(tapToStartTextBG.Color.r, tapToStartTextBG.Color.g, tapToStartTextBG.Color.b, (float)x))	;})));
		
		// Taps are only listened for after the camera animation. If UIManager has no instance,
		// nothing can advance past the start screen.
		if(UIManager.instance != null)
		{
			UIManager.instance.AddMouseTouchPtrListener(TouchStartScreen);
		}
	}
	
	private void TouchStartScreen(POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{	
			// The listener is removed on the first tap, so further taps cannot run this branch
			// again.
			UIManager.instance.RemoveMouseTouchPtrListener(TouchStartScreen);

			if(GameData.Instance.FirstEverBoot)
			{
				titleLogo.gameObject.active 	= false;
				tapToStartText.gameObject.active 	= false;
				tapToStartTextBG.gameObject.active 	= false;
				
				Init("Welcome to River Park FC", "", "", CharacterNotificationView.CharacterId.Coach);
				DisplayView(true);
								
				// The Facebook and skip buttons get their input delegates one second later,
				// through InputDelegate. Presses before then do nothing.
				StartCoroutine(InputDelegate());
			}
			else
			{
				titleLogo.gameObject.active 	= false;
				tapToStartText.gameObject.active 	= false;
				tapToStartTextBG.gameObject.active 	= false;

				if(IntroSceneCompleted != null)
				{
                	IntroSceneCompleted();
				}
				GameData.Instance.HasIntroSceneFinished = true;
			}


			// Written on every tap, so Start reads FirstEverBoot as false from the next boot on.
			PlayerPrefs.SetInt("FirstTimeBoot", 0);



		}
	}
	
	private IEnumerator InputDelegate()
	{
		yield return new WaitForSeconds(1.0f);
		
		fbButton.AddInputDelegate(HandleFacebookPressed);
		skipSignInButton.AddInputDelegate(HandleSkipSignInButtonInput);
	}
	
	private void HandleFacebookPressed(ref POINTER_INFO ptr)
	{
		// Does nothing unless the Facebook singleton is initialized. The feedback event is sent
		// and the intro is completed before the login call.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && MonoSingleton<FacebookHandler>.IsInitialized)
		{
			PlayerManager.SendFeedback("IntroFBButtonPressed", "", "");
			
			IntroButtonPressed();

			if(MonoSingleton<FacebookHandler>.IsInitialized)
			{
				MonoSingleton<FacebookHandler>.Instance.LoginFacebook();
			}
		}
	}

	private void HandleSkipSignInButtonInput(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			PlayerManager.SendFeedback("SkippedSignInButtonPressed", "", "");

			IntroButtonPressed();
		}
	}
	
	/// <summary>
	/// This completion step is shared by both sign-in buttons. It sets HasIntroSceneFinished before
	/// raising IntroSceneCompleted, so listeners already see the flag as true.
	/// </summary>
	private void IntroButtonPressed()
	{
		GameData.Instance.HasIntroSceneFinished = true;
		DisplayView(false);
		if(IntroSceneCompleted != null)
		{
			IntroSceneCompleted();
		}

		titleLogo.gameObject.active 	= false;
	}
	
	private void OnDisable()
	{
		CameraScrollController.CameraAnimCompleted -= HandleCameraAnimCompleted;
	}
	
	public delegate void HandleIntroSceneCompleted();
}
