/*
 * Drives the minigame HUD: the intro countdown, the power-up screen, the pause screen, the
 * progress, score, timer, multiplier and medal panels, notifications and tutorial text. Each
 * visible element is reached through CurrentSyle.standardHUDElements or the neon-only fields of
 * neonStyle, so the serialized style classes hold the scene references this behaviour animates.
 * Most animations are UIPanel transitions, chained in coroutines that poll IsTransitioning before
 * taking the next step. Flags such as _finishedIntro, _isReadyToStart and
 * _isDisplayingNotification pass state between coroutines and the callers that start or release
 * them. The static MakeGUIEnabled event tells outside listeners when the game GUI turns on or off.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Scene references for the HUD elements that every style has: the left progress panels (shots,
/// lives, rush), shield, score, timer, pause, intro, bonus, notification and stamp widgets.
/// </summary>
[System.Serializable]
public class HUDElements
{
	public UIPanel leftPanelShots;
	
	public SpriteText shotsText;
	
	public GameObject roundDotPrefab;
	
	public UIPanel leftPanelLives;
	public PackedSprite[] heartsSprites;
	
	public UIPanel shieldPanelBackdrop;
	public UIPanel shieldPanelIcon;
	public PackedSprite shieldSprite;
	
	public UIPanel earnLifeAnim;
	public UIPanel loseLifeAnim;
	
	public UIPanel rightPanelScore;
	public SpriteText scoreText;
	
	public UIPanel leftPanelRush;
	public SpriteText rushScore;
	
	public UIPanel timerPanel;
	public SpriteText timerText;
	public PackedSprite timerIcon;
	public UIPanel addTimeAnimation;
	public SpriteText addTimeText;
	public UIPanel shieldPanel;
	
	public UIPanel pausePanel;
	public UIButton pauseButton;
	public UIButton tryAgainPause;
	public UIButton resumePause;
	public UIButton quitPause;
	
	//Intro
	public SpriteText introText;
	public SpriteText introCountText;
	public UIPanel introTextPanel;
	public UIPanel fadePlane;
	
	public UIPanel curlBonusPanel;
	public SpriteText curlBonusText;
	public UIPanel streakBonusPanel;
	public SpriteText streakBonusText;
	public SpriteText streakBonusTitle;
	
	public UIPanel notificationPanel;
	public SpriteText notificationText;
	
	public UIPanel stampText;
	public SpriteText stampTextMessage;
	public Transform stampContainer;
}



/// <summary>
/// Base style that holds only the shared HUD references; CurrentSyle returns this type, so code
/// that works with any style goes through standardHUDElements.
/// </summary>
[System.Serializable]
public class GameGUIStyle
{
	public HUDElements standardHUDElements;
}

/// <summary>
/// Adds the neon-only widgets. MinigameGUI reads these fields straight from neonStyle rather than
/// through CurrentSyle.
/// </summary>
[System.Serializable]
public class NeonGUIStyle : GameGUIStyle
{
	public UIPanel instructionsPanel;
	public SpriteText instructionsTitle;
	public SpriteText instructionsContent;
	
	public SpriteText scoreNotification;
	public UIPanel scoreNotificationPanel;
	
	public UIPanel comboBonusPanel;
	public SpriteText comboBonusText;
	
	public UIPanel tutorialMessagePanel;
	public SpriteText tutorialMessage;
	
	public UIPanel tutorialResultPanel;
	public SpriteText tutorialResult;
	
	public UIPanel medalPanel;
	public PackedSprite medalImage;
	public SpriteText medalScore;
	
	public PackedSprite successDotPrefab;
	public UIPanel multiplierPanel;
	public PackedSprite multiplierSprite;
	
	public GameObject textDustPrefab;
}

/// <summary>
/// Scene-wide HUD controller; Awake registers it as GameData.GUIManager so other systems can reach
/// it.
/// </summary>
public class MinigameGUI : MonoBehaviour 
{
	/// <summary>
	/// Signature of the MakeGUIEnabled event; the bool is true when the game GUI is being turned
	/// on.
	/// </summary>
	public delegate void HandleGUIVisibility(bool bEnabled);
	
	protected GUI_STYLE		m_currentStyle = GUI_STYLE.NEON;
	public Camera GUICamera;
	public NeonGUIStyle neonStyle = new NeonGUIStyle();
	
	[SerializeField] private UIPanel _mainLeftPanel;
	[SerializeField] private UIPanel _mainRightPanel;
	
	[SerializeField] private InfoView _infoView;
	
	/// <summary>
	/// Timer text colour that SetTimerColor restores when the timer leaves its red last-seconds
	/// state.
	/// </summary>
	private Color _timerNeonDefault = new Color(0.32941177f, 0.9137255f, 1F);
	
	private bool _animating = false;
	
	private PROGRESS_PANEL_TYPE	_currentProgressPanel = PROGRESS_PANEL_TYPE.NONE;
 	/// <summary>
 	/// Settable by callers; nothing in this class reads it.
 	/// </summary>
 	private bool 				_isDisplayed 		  = false;		//CurrentSyle.standardHUDElements.pauseButton is displayed
	private bool				_isTimerRed			  = false;
	/// <summary>
	/// Set false by PowerUpScreen and true by ClosePowerUpScreen; PowerUpScreen's wait loop ends
	/// only when it becomes true.
	/// </summary>
	private bool				_isReadyToStart       = false;
	/// <summary>
	/// Set once the intro countdown panel starts its dismiss; TutorialMessage waits on it so
	/// tutorial text never overlaps the countdown.
	/// </summary>
	private bool				_finishedIntro		  = false;
	
	private bool				_shouldShowStreak 	  = false;
	private bool				_shouldShowCurl       = false;
	/// <summary>
	/// Sum of curl bonuses from SetCurlBonus since the last ShowBonus, which clears it.
	/// </summary>
	private int					_acummulatedCurl      = 0;
	
	/// <summary>
	/// Set while a notification is on screen, so queued Notification coroutines wait their turn.
	/// </summary>
	private bool				_isDisplayingNotification = false;
	
	public static event HandleGUIVisibility MakeGUIEnabled;
	
	
	public GameGUIStyle CurrentSyle
	{
		get 
		{
			// Every case returns neonStyle, so the getter always yields the neon style whatever
			// m_currentStyle holds.
			switch( m_currentStyle )
			{
			case GUI_STYLE.NEON:
				return neonStyle;
			default:
				return neonStyle;
			}
		}
	}
	
	public PROGRESS_PANEL_TYPE ProgressPanelType { get { return _currentProgressPanel; } set { _currentProgressPanel = value; } }
	
	public GUI_STYLE SetGUIStyle
	{
		set { m_currentStyle = value; }
	}
	
	public string ScoreText
	{
		set { CurrentSyle.standardHUDElements.scoreText.Text = value; }
	}
	
	public SpriteText ScoreSprite
	{
		get { return CurrentSyle.standardHUDElements.scoreText; }
	}
	
	public string TimerText
	{
		set { CurrentSyle.standardHUDElements.timerText.Text = value; }
	}
	
	public bool IsDisplayed			{ get { return _isDisplayed; } set { _isDisplayed = value; } }
	public bool IsTimerRed			{ get { return _isTimerRed; } }
	
	public bool FinishedIntro      {get { return _finishedIntro; } }
	
	public string RushScoreText { set { CurrentSyle.standardHUDElements.rushScore.Text = value; } }
	
	//INITIALIZATION==============================================
	void Awake()
	{
		GameData.CheckInstance();
		GameData.GUIManager = this;
		
		// Tablets get a larger orthographic size so the HUD fits their aspect.
		if(DeviceInfo.IsTablet) GUICamera.orthographicSize = 10.75f;
		
	}
	
	void OnEnable()
	{
		// Main side panels slide away while a tutorial view is open and come back when it closes.
		// OnDisable removes the same handlers, so enabling again does not subscribe them twice.
		TutorialView.WillShowEvent += HidePanels;
		TutorialView.WillHideEvent += ShowPanels;
	}
	
	void OnDisable()
	{
		TutorialView.WillShowEvent -= HidePanels;
		TutorialView.WillHideEvent -= ShowPanels;
	}
	
	public void IntroEvent()
	{
		StartCoroutine(FireIntroEvent());
	}
	
	/// <summary>
	/// Coroutine for callers to yield on. It ends at once if power-ups are disabled; otherwise it
	/// shows either the first-play info view or the power-up panel, hides pause and blurs the
	/// camera, then waits until ClosePowerUpScreen is called. The blur is removed later by
	/// FireIntroEvent.
	/// </summary>
	public IEnumerator PowerUpScreen()
	{
		if(!PowerUpManager.Instance.IsEnabled)
			yield break;
		
		_isReadyToStart = false;
		
		// On the first play the info view opens instead, with the power-up panel passed as its
		// swap panel.
		if(!ShowIntroView())
			PowerUpManager.Instance.ShowPanel(true);
		
		//Disable the pause button
		CurrentSyle.standardHUDElements.pauseButton.Hide(true);
		
		//Blur the camera
		GameData.GameCamera.BlurCamera();
		
		while(!_isReadyToStart)
			yield return null;
			
		yield return true;
	}
	
	private bool ShowIntroView()
	{
		// Shows the game description only once per game; MarkPlayed makes later calls return
		// false.
		if(GlobalSettings.GetCurrentGame().HasBeenPlayed) return false;
		
		GlobalSettings.GetCurrentGame().MarkPlayed();
		string title = GameData.SelectedGameType.ToString();
		_infoView.SetAndShow(title.ToUpper(), GlobalSettings.GetCurrentGame().Description, PowerUpManager.Instance.Panel, "CONTINUE");
		
		return true;
	}
	
	public void ShowInfoView(string title, string message, UIPanel swapPanel, string buttonText = "CLOSE")
	{
		_infoView.SetAndShow(title, message, swapPanel, buttonText);
	}
	
	/// <summary>
	/// Intro sequence: the minigame's own intro runs at the same time, touch is blocked, "READY??"
	/// fades in with the GUI camera off for 0.8 s, then a 3-2-1-0 count at 0.8 s per step, "GO!!"
	/// and finally the panel is dismissed. Touch is released only after the GO transition ends, so
	/// input cannot reach the game during the count.
	/// </summary>
	public IEnumerator FireIntroEvent()
	{
		//Start the minigame custom introduction
		StartCoroutine(GameData.MinigameObject.CurrentMinigame.CustomIntro());

		Minigame.BlockTouchInput(true);
		
		GUICamera.enabled = false;
		
		//Turn on the fade plane
		CurrentSyle.standardHUDElements.introText.renderer.enabled = true;
		CurrentSyle.standardHUDElements.introText.Text = "READY??";
		CurrentSyle.standardHUDElements.fadePlane.StartTransition(UIPanelManager.SHOW_MODE.SMALL_MOVE);
		
		yield return StartCoroutine(GameData.WaitSeconds(0.8f));
		
		GUICamera.enabled = true;
		//Animate panel
		CurrentSyle.standardHUDElements.introTextPanel.StartTransition(UIPanelManager.SHOW_MODE.BRING_IN);
		
		CurrentSyle.standardHUDElements.introCountText.Hide(false);
		
		//Time count
		CurrentSyle.standardHUDElements.introCountText.Text = "3";
		yield return StartCoroutine(GameData.WaitSeconds(0.8f));
		CurrentSyle.standardHUDElements.introCountText.Text = "2";
		yield return StartCoroutine(GameData.WaitSeconds(0.8f));
		CurrentSyle.standardHUDElements.introCountText.Text = "1";
		yield return StartCoroutine(GameData.WaitSeconds(0.8f));
		CurrentSyle.standardHUDElements.introCountText.Text = "0";
		
		CurrentSyle.standardHUDElements.introTextPanel.StartTransition(UIPanelManager.SHOW_MODE.SMALL_MOVE);
		
		CurrentSyle.standardHUDElements.introText.Text = "GO!!";
		CurrentSyle.standardHUDElements.introCountText.Hide(true);
		
		// Waits for the SMALL_MOVE started above before unblocking input.
		while(CurrentSyle.standardHUDElements.introTextPanel.IsTransitioning)
			yield return null;

		Minigame.BlockTouchInput(false);
		
		//Turn off the text and the intro panel
		CurrentSyle.standardHUDElements.introText.renderer.enabled = false;
		CurrentSyle.standardHUDElements.introTextPanel.StartTransition(UIPanelManager.SHOW_MODE.DISSMISS);
		_finishedIntro = true;
		
		// The blur stays until the dismiss finishes, so the game becomes sharp only once the intro
		// text is gone.
		while(CurrentSyle.standardHUDElements.introTextPanel.IsTransitioning)
			yield return null;
		
		//Remove the blur
		GameData.GameCamera.RemoveBlur();
		
	}
	
	public void ClosePowerUpScreen()
	{
		_isReadyToStart = true;
	}
	
	public void SetRemainingShots(int current_shot, int total_shots)
	{
		// Pads each number to two digits: SetRemainingShots(7, 12) shows "07/12", and 15 of 20
		// shows "15/20".
		string str = current_shot < 10 ? "0" + current_shot : "" + current_shot;
		str += "/";
		str += total_shots < 10 ? "0" + total_shots : "" + total_shots;
		
		CurrentSyle.standardHUDElements.shotsText.Text = str;
	}
	
	public void ShowLeftCurrentPanel(bool bShow)
    {
		// Each Show*Panel(false) call resets _currentProgressPanel to NONE, so the value is saved
		// here first.
		PROGRESS_PANEL_TYPE currentPanel = _currentProgressPanel;
		switch(_currentProgressPanel)
		{
		case PROGRESS_PANEL_TYPE.LIVES: ShowLifePanel(bShow, false); break;
		case PROGRESS_PANEL_TYPE.SHOTS: ShowShotsPanel(bShow, false); break;
		case PROGRESS_PANEL_TYPE.RUSH:  ShowRushPanel(bShow); break;
		}
		// the panel hidden with the game GUI is the one that showing it brings back
		_currentProgressPanel = currentPanel;
		
	}
	
	public void ShowLifePanel(bool bShow, bool bShieldUsed = false)
	{
		if( bShow )
		{
			ProgressPanelType = PROGRESS_PANEL_TYPE.LIVES;
			// After a shield is used the panel only makes a small move instead of a full entrance.
			CurrentSyle.standardHUDElements.leftPanelLives.StartTransition(bShieldUsed ? UIPanelManager.SHOW_MODE.SMALL_MOVE : UIPanelManager.SHOW_MODE.BRING_IN);
		}
		else
		{
			ProgressPanelType = PROGRESS_PANEL_TYPE.NONE;
			CurrentSyle.standardHUDElements.leftPanelLives.StartTransition(UIPanelManager.SHOW_MODE.DISSMISS);
		}
	}
	
	public void ShowShotsPanel(bool bShow, bool bShieldUsed = false)
	{
		if( bShow )
		{
			ProgressPanelType = PROGRESS_PANEL_TYPE.SHOTS;
			CurrentSyle.standardHUDElements.leftPanelShots.StartTransition(bShieldUsed ? UIPanelManager.SHOW_MODE.SMALL_MOVE : UIPanelManager.SHOW_MODE.BRING_IN);
		}
		else
		{
			ProgressPanelType = PROGRESS_PANEL_TYPE.NONE;
			CurrentSyle.standardHUDElements.leftPanelShots.StartTransition(UIPanelManager.SHOW_MODE.DISSMISS);
		}
	}
	
	public void ShowRushPanel(bool bShow)
	{
		if( bShow )
		{
			ProgressPanelType = PROGRESS_PANEL_TYPE.RUSH;
			CurrentSyle.standardHUDElements.leftPanelRush.BringIn();
		}
		else
		{
			ProgressPanelType = PROGRESS_PANEL_TYPE.NONE;
			CurrentSyle.standardHUDElements.leftPanelRush.Dismiss();
		}
	}
	
	public void SetRushScore(int previous, int newScore)
	{
		// Tweens the value over 0.5 s. Each update rounds it and formats it with thousands
		// separators, so going from 900 to 1500 passes through text such as "1,204".
		iTween.ValueTo(gameObject,iTween.Hash("from",previous,"to", newScore,"time", 0.5f,"onUpdate", (System.Action<object>)((x) =>{
			CurrentSyle.standardHUDElements.rushScore.Text = Mathf.RoundToInt((float)x).ToString("#,##0");
		} )));
	}
	
	public void ShowScorePanel(bool bShow, bool bMultiplierused = false)
	{
		if( bShow )
		{
			CurrentSyle.standardHUDElements.rightPanelScore.StartTransition(bMultiplierused ? UIPanelManager.SHOW_MODE.SMALL_MOVE : UIPanelManager.SHOW_MODE.BRING_IN);
		}
		else
		{
			CurrentSyle.standardHUDElements.rightPanelScore.StartTransition(UIPanelManager.SHOW_MODE.DISSMISS);
		}
	}
	
	public void ShowTimerPanel(bool bShow)
	{
		CurrentSyle.standardHUDElements.timerPanel.StartTransition(bShow ? UIPanelManager.SHOW_MODE.BRING_IN : UIPanelManager.SHOW_MODE.DISSMISS);
	}
	
	public void AddTimeAnimation(int addedTime)
	{
		// For 5 this shows "+5s", plays the add-time panel once and queues "Time Bonus +5s".
		CurrentSyle.standardHUDElements.addTimeText.Text = "+" + addedTime + "s";
		StartCoroutine(AnimateHUDPanel(CurrentSyle.standardHUDElements.addTimeAnimation));
		ShowNotification("Time Bonus +" + addedTime + "s");
	}
	
	public void SetTimerColor(bool lastSeconds)
	{
		// Does nothing when the state is unchanged, so per-frame callers do not restart the icon
		// animation.
		if(lastSeconds == _isTimerRed) return;
		
		if(lastSeconds)
		{
			CurrentSyle.standardHUDElements.timerText.Color = Color.red;
			_isTimerRed = true;
		}
		else
		{
			CurrentSyle.standardHUDElements.timerText.Color = _timerNeonDefault;
			_isTimerRed = false;
		}
		
		if(CurrentSyle.standardHUDElements.timerIcon != null)
		{
			// Icon animation 1 is the last-seconds look and 0 the normal one; the icon is optional
			// in the style.
			CurrentSyle.standardHUDElements.timerIcon.PlayAnim( lastSeconds ? 1 : 0);
		}
	}
	
	public void SetMultiplierIcon(int multiplier_num, bool startup = false)
	{
		// Multipliers of 1 or less change nothing and play no sound.
		if(multiplier_num > 1)
		{
			// At x2, or on startup, the icon simply appears. Higher values go through
			// ReplaceMultiplier, which dismisses the old icon, waits 0.4 s, then brings in e.g.
			// "Times_3".
			if(startup || multiplier_num == 2)
			{
				neonStyle.multiplierSprite.PlayAnim("Times_" + multiplier_num);
				neonStyle.multiplierPanel.StartTransition(UIPanelManager.SHOW_MODE.BRING_IN);
			}
			else
			{
				StartCoroutine(ReplaceMultiplier(multiplier_num));
			}
			
			AudioManager.PlaySFX(AudioManager.Instance.audioCollection.minigameWall.multiplierAddedHUD);
			ShowNotification("x" + multiplier_num + " Multiplier!!");
		}
	}
	
	public void ShowPauseScreen(bool bShow)
    {
		// Showing pause is ignored once the end screen is up. On hide, the blur is kept if the end
		// screen is shown, because it also uses the blur.
		if(GameData.MinigameObject.CurrentMinigame.IsEndScreenShown && bShow) return;
		
		CurrentSyle.standardHUDElements.pausePanel.StartTransition(bShow ? UIPanelManager.SHOW_MODE.BRING_IN : UIPanelManager.SHOW_MODE.DISSMISS);
		//Animate the camera
		
		if(bShow)
		{
			GameData.GameCamera.BlurCamera();
		}
		else if(!GameData.MinigameObject.CurrentMinigame.IsEndScreenShown)
		{
			GameData.GameCamera.RemoveBlur();
		}
		
		//Animate the fade plane
		AnimateFadePlane(bShow);

		//Remove buttons
		CurrentSyle.standardHUDElements.pauseButton.Hide(bShow);
	}
	
	public void ShowGUIGameButtons(bool bShow)
	{
		//Remove buttons
		CurrentSyle.standardHUDElements.pauseButton.Hide(!bShow);
	}
	
	/// <summary>
	/// Toggles the whole in-game HUD. The medal panel is hidden in both directions, the multiplier
	/// only when hiding, and the timer panel only for minigames that use a time limit.
	/// MakeGUIEnabled is raised last.
	/// </summary>
	public void ShowGameGUI(bool bShow)
	{
		ShowLeftCurrentPanel(bShow);
		
		ShowPauseScreen(false);
		
		ShowGUIGameButtons(bShow);
		
		ShowScorePanel(bShow, false);
		
		if(!bShow) HideMultiplier();
		HideMedalPanel();
		
		//Timer panel
		if(GameData.MinigameObject.CurrentMinigame.UsingTimeLimit)
			ShowTimerPanel(bShow);
		
		GUIEnabled(bShow);
	}
	
	public static void GUIEnabled(bool bShow)
	{
		// The null check covers the case where no listener has subscribed.
		if(MakeGUIEnabled != null) MakeGUIEnabled(bShow);
	}
	
	public void ResetGameGUI()
	{
		ShowGameGUI(false);
		HideMultiplier();
	}
	
	public void ShowLoadingScreen()
	{
		ShowGameGUI(false);
		
		// OFF resets the fade plane without an animation; the renderer is then enabled so it
		// covers the screen at once behind the loading logo.
		CurrentSyle.standardHUDElements.fadePlane.StartTransition(UIPanelManager.SHOW_MODE.OFF);
		ShowFadePlane(true);
		
		GameData.GameCamera.EnableLoadingLogo(true);
	}
		
	public bool IsFadingCamera()
	{
		return CurrentSyle.standardHUDElements.fadePlane.IsTransitioning;
	}

	public void AnimateFadePlane(bool bShow)
	{
		CurrentSyle.standardHUDElements.fadePlane.StartTransition(bShow ? UIPanelManager.SHOW_MODE.BRING_IN : UIPanelManager.SHOW_MODE.DISSMISS);
		ShowFadePlane(bShow);
	}
	

	public void ShowFadePlane(bool bShow)
	{
		CurrentSyle.standardHUDElements.fadePlane.transform.renderer.enabled = bShow;
	}
	
	public void ShowNotification(string text)
	{
		StartCoroutine(Notification(text));
	}
	
	/// <summary>
	/// Notifications play one at a time: each waits until no notification is showing and the panel
	/// has stopped moving, then claims the slot for 0.8 s.
	/// </summary>
	private IEnumerator Notification(string text)
	{
		while(CurrentSyle.standardHUDElements.notificationPanel.IsTransitioning || _isDisplayingNotification) yield return null;
		
		_isDisplayingNotification = true;
		
		StartCoroutine(AnimateHUDPanel(CurrentSyle.standardHUDElements.notificationPanel));
		CurrentSyle.standardHUDElements.notificationText.Text = text;
		
		yield return new WaitForSeconds(0.8f);
		
		_isDisplayingNotification = false;
		yield return true;
	}
	
	public void LoseMultiplier()
	{
		HideMultiplier();
		CurrentSyle.standardHUDElements.rightPanelScore.StartTransition(UIPanelManager.SHOW_MODE.BRING_IN);
		
		AudioManager.PlaySFX(AudioManager.Instance.audioCollection.minigameWall.multiplierLost);
	}
	
	/// <summary>
	/// Only the multiplier icon is dismissed; LoseMultiplier also brings the score panel back in.
	/// </summary>
	private void HideMultiplier()
	{
		neonStyle.multiplierPanel.StartTransition(UIPanelManager.SHOW_MODE.DISSMISS);
	}
	
	private IEnumerator ReplaceMultiplier(int multiplier_num)
	{
		neonStyle.multiplierPanel.StartTransition(UIPanelManager.SHOW_MODE.DISSMISS);
		yield return new WaitForSeconds(0.4f);
		neonStyle.multiplierSprite.PlayAnim("Times_" + multiplier_num);
		neonStyle.multiplierPanel.StartTransition(UIPanelManager.SHOW_MODE.SMALL_MOVE);
	}
	
	public void ChangeHeartState(int heart_num, bool full)
	{
		// Indices outside the hearts array are ignored. Animation 1 is the full heart and 0 the
		// empty one.
		if(heart_num >= 0 && heart_num < CurrentSyle.standardHUDElements.heartsSprites.Length)
		{
			if(full) CurrentSyle.standardHUDElements.heartsSprites[heart_num].PlayAnim(1);
			else CurrentSyle.standardHUDElements.heartsSprites[heart_num].PlayAnim(0);	
		}
	}
	
	public void EarnLifeAnimation()
	{
		StartCoroutine(AnimateHUDPanel(CurrentSyle.standardHUDElements.earnLifeAnim));
		
		ShowNotification("+1 Life");
	}
	
	public void LoseLifeAnimation()
	{
		StartCoroutine(AnimateHUDPanel(CurrentSyle.standardHUDElements.loseLifeAnim));
	}
	
	/// <summary>
	/// Shows the instructions panel for 2 s and also hides the side panels, turns the GUI off and
	/// blocks touch. InstructionsEffects must be called afterwards, because it is what undoes these
	/// three and the camera blur.
	/// </summary>
	public void DisplayInstructions(string title, string content, float delay, Color contentColor)
	{		
		neonStyle.instructionsTitle.Text = title;
		neonStyle.instructionsContent.Text = content;
		neonStyle.instructionsContent.Color = contentColor;
		
		StartCoroutine(AnimateMessage(neonStyle.instructionsPanel, 2f));
		
		HidePanels();
		GUIEnabled(false);
		Minigame.BlockTouchInput(true);
	}
	
	public void InstructionsEffects()
	{
		StartCoroutine(StopInstructionsEffects());
	}
	
	/// <summary>
	/// After 1.5 s, reverses what DisplayInstructions turned off and removes the camera blur.
	/// </summary>
	private IEnumerator StopInstructionsEffects()
	{
		yield return new WaitForSeconds(1.5f);
		
		Minigame.BlockTouchInput(false);
		GameData.GameCamera.RemoveBlur();
		GUIEnabled(true);
		ShowPanels();
	}
	
	
	public void ShowPanels()
	{
		_mainLeftPanel.BringIn();
		_mainRightPanel.BringIn();
	}
	
	public void HidePanels()
	{
		_mainLeftPanel.Dismiss();
		_mainRightPanel.Dismiss();
	}
	
	private IEnumerator AnimateMessage(UIPanel messagePanel, float transitionTime)
	{		
		messagePanel.StartTransition(UIPanelManager.SHOW_MODE.BRING_IN);
	
		yield return new WaitForSeconds(transitionTime);
		
		messagePanel.StartTransition(UIPanelManager.SHOW_MODE.DISSMISS);
	}
	
	/// <summary>
	/// Reuses a Spinner already on the text's object or adds one, then counts from currentValue to
	/// targetValue. Sound plays only when a SFX is given. Returns null, without doing anything, for
	/// a null text.
	/// </summary>
	public static Spinner CountUpText(SpriteText spriteText, int currentValue, int targetValue, SFX soundFX = null, float speed = 3f)
	{
		if(spriteText != null)
		{
			Spinner spin = spriteText.transform.GetComponent<Spinner>();
			if(spin == null) spin = spriteText.gameObject.AddComponent<Spinner>();
			
			spin.InitialValue = currentValue;
			spin.TargetValue = targetValue;
			spin.Speed = speed;
			spin.SoundEnabled = (soundFX != null);
			spin.StartRunning(soundFX);
			
			return spin;
		}
		return null;
	}
	
	public void AnimateMatchFitnessStamp(int matchFitness)
	{
		
	}
	
	public void RevealScoreWithDelay(int score, bool bonusColor = false)
	{
		// Formats with thousands separators, so 12345 shows "+12,345". bonusColor picks a cyan
		// tint; otherwise a yellow-green one is used.
		neonStyle.scoreNotification.Text = "+" + score.ToString("#,##0");
		neonStyle.scoreNotification.Color = bonusColor ? new Color(0f, 234f/255f, 1f) : new Color(234f/255f, 1f, 55f/255f);
		StartCoroutine(AnimateHUDPanel(neonStyle.scoreNotificationPanel));
	}
	
	/// <summary>
	/// One-shot pop-up: the renderer is enabled, the panel brought in and left up for holdDelay
	/// seconds, then dismissed. The renderer is turned off only after the dismiss finishes, so the
	/// panel stays hidden between plays.
	/// </summary>
	public IEnumerator AnimateHUDPanel(UIPanel panelObject, float holdDelay = 0)
	{
		if(panelObject.transform.renderer)
			panelObject.transform.renderer.enabled = true;
		
		panelObject.StartTransition(UIPanelManager.SHOW_MODE.BRING_IN);
		while(panelObject.IsTransitioning) yield return null;
		yield return new WaitForSeconds(holdDelay);
		panelObject.Dismiss();
		
		while(panelObject.IsTransitioning) yield return null;
		
		if(panelObject.transform.renderer)
			panelObject.transform.renderer.enabled = false;
	}
	
	public void ShowTutorialMessage(string message, float delay)
	{
		StartCoroutine(TutorialMessage(message, delay));
	}
	
	public void DismissTutorialText()
	{
		neonStyle.tutorialMessagePanel.StartTransition(UIPanelManager.SHOW_MODE.OFF);
		neonStyle.tutorialResultPanel.StartTransition(UIPanelManager.SHOW_MODE.OFF);
	}
	
	/// <summary>
	/// Started by name so that StopCoroutine with the same string can end the endless gesture loop.
	/// </summary>
	public void ShowTutorialGesture(bool bShow)
	{
		if(bShow)
		{
			StartCoroutine("ShowGesture");
		}
		else
		{
			StopCoroutine("ShowGesture");
		}
	}
	
	/// <summary>
	/// For a wall minigame with an active tutorial, repeats the gesture every 2 s plus one frame
	/// until stopped.
	/// </summary>
	private IEnumerator ShowGesture()
	{
		MinigameWall wallGame = (MinigameWall)GameData.MinigameObject.CurrentMinigame;
		
		if(wallGame != null && wallGame.CurrentTutorial() != null)
		{
			while(true)
			{
				wallGame.CurrentTutorial().ShowGesture();
				yield return new WaitForSeconds(2);
				yield return null;
			}
		}
	}
	
	/// <summary>
	/// Waits for the intro, then the given delay, shows the message, and 1.3 s later starts the
	/// looping gesture. An empty message exits right after the intro, with no text and no gesture.
	/// </summary>
	private IEnumerator TutorialMessage(string message, float delay)
	{
		while(!_finishedIntro)
			yield return null;
		
		if(message == string.Empty)
			yield break;
		
		yield return new WaitForSeconds(delay);
		
		neonStyle.tutorialMessage.Text = message;
		StartCoroutine(AnimateHUDPanel(neonStyle.tutorialMessagePanel));
		
		yield return new WaitForSeconds(1.3f);
		
		MinigameWall wallGame = (MinigameWall)GameData.MinigameObject.CurrentMinigame;
		
		if(wallGame != null)
		{
			ShowTutorialGesture(true);
		}
	}
	
	public void ShowTutorialResult(string message, Color textColor, float holdDelay, bool finalResult = false)
	{
		if(message == string.Empty) return;
		
		neonStyle.tutorialResult.Color = textColor;
		neonStyle.tutorialResult.Text = message;
		
		// A final result stays on screen with a small move; other results pop up and go away after
		// holdDelay. White results also spawn the dust effect 0.3 s later.
		if(finalResult)
		{
			neonStyle.tutorialResultPanel.StartTransition(UIPanelManager.SHOW_MODE.SMALL_MOVE);
		}
		else 
		{
			StartCoroutine(AnimateHUDPanel(neonStyle.tutorialResultPanel, holdDelay));
			
			if(textColor == Color.white) StartCoroutine(SpawnPrefabAtPointWithDelay(neonStyle.textDustPrefab, Vector3.zero, 0.3f));
		}
	}
	
	private IEnumerator SpawnPrefabAtPointWithDelay(GameObject prefab,Vector3 point, float delay = 0f)
	{
		yield return new WaitForSeconds(delay);
		GameObject newGO = ((GameObject)Object.Instantiate(prefab));
		// Vector3.zero keeps the position the prefab was instantiated at, so the dust above
		// appears where the prefab itself places it.
		if(point != Vector3.zero) newGO.transform.position = point;
	}
	
	
	//Bonus display
	public void RevealComboBonus(int comboHitNumber)
	{
		neonStyle.comboBonusText.Text = "Combo Bonus x" + comboHitNumber;
		
		StartCoroutine(AnimateHUDPanel(neonStyle.comboBonusPanel));
	}
	
	public void SetCurlBonus(int curlBonus)
	{
		// Curl bonuses add up until ShowBonus displays and clears them; SetStreakBonus instead
		// overwrites the previous streak.
		_acummulatedCurl += curlBonus;
		CurrentSyle.standardHUDElements.curlBonusText.Text = "" + _acummulatedCurl;
		_shouldShowCurl = true;
	}
	
	public void SetStreakBonus(int streakBonus, int streakCount)
	{
		CurrentSyle.standardHUDElements.streakBonusTitle.Text = "" + streakCount + " IN A ROW";
		CurrentSyle.standardHUDElements.streakBonusText.Text = "" + streakBonus;
		_shouldShowStreak = true;
	}
	
	/// <summary>
	/// Shows only the bonuses flagged since the last call. holdDelay sets how long the curl panel
	/// stays up and delays the streak sound, while the streak panel uses no hold.
	/// </summary>
	public void ShowBonus(float holdDelay = 0)
	{
		if(_shouldShowCurl) 
		{
			StartCoroutine(AnimateHUDPanel(CurrentSyle.standardHUDElements.curlBonusPanel, holdDelay));
			_acummulatedCurl = 0;
			_shouldShowCurl = false;
			
			// Also announces "Big Curl!!" when the player's applied curl is at least 0.95.
			if(GameData.PlayerControl.CurlApplied >= 0.95f) ShowNotification("Big Curl!!");
		}
		
		
		if(_shouldShowStreak) 
		{	
			AudioManager.PlaySFX(AudioManager.Instance.audioCollection.CurrentGame.standardAudio.streakBonus, holdDelay);
			StartCoroutine(AnimateHUDPanel(CurrentSyle.standardHUDElements.streakBonusPanel));
			_shouldShowStreak = false;
		}
	}
	
	public void ShowThresholdToBeat(int currentScore, int bronze, int silver, int gold, int gameScore = 0)
	{
		// Uses the higher of the two scores. Thresholds are checked from bronze upward, so they
		// must rise: with 1000/2500/5000 and a score of 1800 the silver target "2,500" is shown.
		// At or above gold the panel is dismissed.
		if(gameScore > currentScore) currentScore = gameScore;
		
		if(currentScore < bronze)
		{
			SetMedal(MEDAL.BRONZE, bronze);
		}
		else if(currentScore < silver)
		{
			SetMedal(MEDAL.SILVER, silver);
		}
		else if(currentScore < gold)
		{
			SetMedal(MEDAL.GOLD, gold);
		}
		else
		{
			neonStyle.medalPanel.Dismiss();
		}
	}
	
	private void SetMedal(MEDAL medal, int medalScore)
	{
		// A medal value outside the three cases falls back to the bronze sprite with grey text.
		string spriteType = "bronze";
		Color medalColor  = Color.grey;
		switch(medal)
		{
		case MEDAL.BRONZE: spriteType = "bronze"; medalColor = new Color(255f/255f, 166f/255f, 0f); break;
		case MEDAL.SILVER: spriteType = "silver"; medalColor = new Color(200f/255f, 200f/255f, 200f/255f); break;
		case MEDAL.GOLD:   spriteType = "gold"; medalColor = new Color(1f, 220f/255f, 0f); break;
		}
		
		neonStyle.medalScore.Text = "" + medalScore.ToString("#,##0");
		neonStyle.medalScore.Color = medalColor;
		neonStyle.medalImage.PlayAnim(spriteType);
		neonStyle.medalPanel.BringIn();
	}
	
	private void HideMedalPanel()
	{
		neonStyle.medalPanel.Dismiss();
	}
	
	public void BringStampText(string message, float offsetX = 0, float offsetY = 0)
	{
		CurrentSyle.standardHUDElements.stampTextMessage.Text = message;
		// Offsets are local to the stamp container; DismissStampText puts the container back at
		// the world origin.
		CurrentSyle.standardHUDElements.stampContainer.transform.localPosition = new Vector3(offsetX, offsetY, 0);
		CurrentSyle.standardHUDElements.stampText.BringIn();
	}
	
	public void DismissStampText()
	{
		CurrentSyle.standardHUDElements.stampTextMessage.Text = string.Empty;
		CurrentSyle.standardHUDElements.stampContainer.transform.position = Vector3.zero;
		CurrentSyle.standardHUDElements.stampText.Dismiss();
	}
	
	//Greyout buttons and SpriteText----------------------------------------
	public static void GreyOutButton(UIButton button, bool bGrayOut)
	{
		if(button == null) return;
	
		// Greyed buttons drop to 0.3 alpha and stop taking input; their label is dimmed the same
		// way.
		button.Color = new Color(1f, 1f, 1f, bGrayOut ? 0.3f : 1f);
		GreyOutSpriteText(button.spriteText, bGrayOut);
		button.controlIsEnabled = !bGrayOut;
	}
	
	public static void GreyOutSpriteText(SpriteText spriteText, bool bGrayOut)
	{
		if(spriteText == null) return;
		
		// Label text is drawn black, so dimming only changes its alpha.
		spriteText.Color = new Color(0f, 0f, 0f, bGrayOut ? 0.3f : 1f);
	}
	
	public static void GreyOutPackedSprite(PackedSprite packedSprite, bool bGrayOut)
	{
		if(packedSprite == null) return;
		
		packedSprite.SetColor(new Color(1f, 1f, 1f, bGrayOut ? 0.3f : 1f));
	}
}
