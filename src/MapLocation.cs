/*
 * Makes a tappable map building. Once the intro is done, a tap raises MapButtonTapped with a
 * camera target and records this location as the selected game location. Start hides the label and
 * disables input until IntroView raises IntroSceneCompleted, or shows them at once if the intro
 * sequence has already occurred. Tactics and drill locations show flashing alert text. IsLocked
 * drives the lock sprite, and upgrade meshes are shown by the player's level. While a panel is
 * displayed, input and the collider are off.
 */
using System.Collections;
using UnityEngine;

public class MapLocation : GenericButton
{
	public static event HandleMapButtonTapped MapButtonTapped;

	//Resources
	[SerializeField] private bool isLocked;
    [SerializeField] private GameData.GAME_LOCATION gameLocation;
    [SerializeField] private Transform cameraLerpToTrans;
	[SerializeField] private PackedSprite mapLocationLabel;
    [SerializeField] private PackedSprite labelTail;	
	[SerializeField] protected SpriteText labelTitle;
    [SerializeField] protected SpriteText alertText;
	[SerializeField] private UpgradePath[] upgradePaths;
	[SerializeField] private PackedSprite lockSprite;
	[SerializeField] private TickerTapeText alertTickerTapeText;
	
	/// <summary>
	/// Counts the upgrade paths whose LevelToUpgradeAt the player's level has reached.
	/// ProcessLocationUpgrades adds to it and ProcessUpgradeMeshes reads it.
	/// </summary>
	private int currentUpgradeLevel;
	
	public virtual bool IsLocked
	{
		get{ return isLocked; }
		// Locking clears the alert text. Unlocking re-evaluates alerts only for the two drill
		// locations. The lock sprite always follows the flag.
		protected set
		{
			isLocked = value;
			if(isLocked && alertText)
			{
				alertText.Text = "";
			}
            else if (gameLocation == GameData.GAME_LOCATION.PassingDrills || gameLocation == GameData.GAME_LOCATION.ShootingDrills)
            {
				ProcessAlertMessage();
            }
									
			if(lockSprite)
			{
				lockSprite.renderer.enabled = isLocked;
			}
		}
	}
	
	public GameData.GAME_LOCATION GameLocation
	{
		get
		{
			return gameLocation;
		}
	}
	
	public UpgradePath[] UpgradePaths
	{
		get
		{
			return upgradePaths;
		}
	}
	
	public bool IsNewGameUnlocked
	{
		get
		{
			return GameData.PlayerStats.GetIsGameUnlockedAtLocation(gameLocation);
		}
	}

	public override void Start()
	{
		base.Start();
		
		if(!GameData.Instance.HasIntroSeqOccured)
		{
			// Before the intro sequence, input and labels stay off until HandleIntroSceneCompleted
			// turns them on.
			controlIsEnabled 				= false;
			DisplayLabelView(false);
			IntroView.IntroSceneCompleted 	+= HandleIntroSceneCompleted;
		}
		else
		{
            DisplayLabelView(true);
            if (gameLocation == GameData.GAME_LOCATION.TacticsBoard || gameLocation == GameData.GAME_LOCATION.PassingDrills || gameLocation == GameData.GAME_LOCATION.ShootingDrills)
            {
				ProcessAlertMessage();
            }
		}
		
		View.PanelTransitioned 	+= HandlePanelTransitioned;
		
		ProcessLocationUpgrades();
	}
		
	protected override void HandleButtonPressed(ref POINTER_INFO ptr)
	{	
		// Taps are ignored while locked, before the intro scene finishes, or when nothing listens
		// to MapButtonTapped.
		if(!IsLocked && MapButtonTapped != null && GameData.Instance.HasIntroSceneFinished)
		{		
			base.HandleButtonPressed(ref ptr);
			
			if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && !MonoSingleton<PanelManager>.Instance.IsPanelDisplaying)
			{	
				if(mapLocationLabel)
				{
					mapLocationLabel.gameObject.SetActiveRecursively(false);	
				}
				// The camera target is cameraLerpToTrans if one is assigned, otherwise this
				// building's own position.
				if(cameraLerpToTrans)
				{
                	MapButtonTapped(cameraLerpToTrans.position);
            	}
				else
				{
					MapButtonTapped(transform.position);
				}
				
				if(GameData.Instance != null)
				{
					GameData.SelectedGameLocation = gameLocation;
					MapController.gameLocation = gameLocation;
				}
				
				// The event name is "Hit" followed by the enum name, for example HitPassingDrills.
				PlayerManager.SendFeedback("Hit"+gameLocation.ToString(), "", "");
			}
		}

	}
	
	private void ProcessAlertMessage()
	{		
		// "New Game!" wins over "Game Available". With neither, the alert text is cleared.
		if(IsNewGameUnlocked)
		{
           	StartCoroutine(SetFlashingAlertMessage("New Game!",0.5f));
		}
		else if(GameData.Instance != null && GameData.Instance.DoesGameLocationHaveApptDue(gameLocation))
		{
			StartCoroutine(SetFlashingAlertMessage("Game Available",0.5f));
		}
		else
		{
			alertText.Text = "";
		}
	}
			
	protected IEnumerator SetFlashingAlertMessage(string message, float flashDelay)
	{
		bool initState				= true;
		
		alertText.Text				= message;
				
		while(true)
		{
			yield return new WaitForSeconds(flashDelay);
			
			// XOR with true flips the renderer every flashDelay seconds, for example on and off
			// each half second. The loop has no exit, so flashing lasts as long as the coroutine
			// runs.
			alertText.renderer.enabled ^= initState;
		}
	}	
	
	public void ProcessLocationUpgrades()
	{	
		int locationLvl = GameData.PlayerStats.CurrentLevel;
		
		//increases current upgrade level if the requirements are met
		for(int i = 0, count = upgradePaths.Length; i < count; i++)
		{	
			// Example: with paths at levels 2, 5 and 9 and player level 6, two paths qualify, so
			// currentUpgradeLevel grows by 2.
			if(locationLvl >= upgradePaths[i].LevelToUpgradeAt)
			{
				currentUpgradeLevel++;
			}
		}
		
		ProcessUpgradeMeshes();
	}
	
	private void ProcessUpgradeMeshes()
	{
		if(currentUpgradeLevel <= upgradePaths.Length)
		{
			//Loop through up to current upgrade level, and show path, and set the next upgrade meshs to off
		
			for(int i = 0, pathCount = upgradePaths.Length; i < pathCount; i++)
			{
				for(int j = 0, meshCount = upgradePaths[i].UpgradeMeshs.Length; j < meshCount; j++)
				{
					// Paths with an index up to and including currentUpgradeLevel are shown. With
					// a value of 2, paths 0, 1 and 2 show their meshes and any later paths hide
					// theirs.
					if(i <= currentUpgradeLevel)
					{
						upgradePaths[i].UpgradeMeshs[j].enabled = true;
					}
					else
					{
						upgradePaths[i].UpgradeMeshs[j].enabled = false;
					}
					
				}
			}
		}
	}
	
	protected virtual void HandleIntroSceneCompleted()
	{
		DisplayLabelView(true);
		
		controlIsEnabled = true;
		
		if(gameLocation == GameData.GAME_LOCATION.TacticsBoard || gameLocation == GameData.GAME_LOCATION.PassingDrills || gameLocation == GameData.GAME_LOCATION.ShootingDrills)
		{	
			// On the first visit, only ShootingDrills flashes "New Game!" and writes
			// HasVisitedMapBefore. TacticsBoard and PassingDrills just clear their text.
			if(PlayerPrefs.HasKey("HasVisitedMapBefore"))
			{
				ProcessAlertMessage();
			}
			else
			{
				if(gameLocation == GameData.GAME_LOCATION.ShootingDrills)
				{
					StartCoroutine(SetFlashingAlertMessage("New Game!",0.5f));
					PlayerPrefs.SetInt("HasVisitedMapBefore", 1);
				}
				else
				{
					alertText.Text = "";
				}
			}
		}
		
		// Unsubscribes so the handler runs once. OnDestroy removes it too, covering objects
		// destroyed before the intro completes.
		IntroView.IntroSceneCompleted -= HandleIntroSceneCompleted;
	}
	
	public void DisplayLabelView(bool isVisible)
	{
		if(mapLocationLabel)
		{
			mapLocationLabel.renderer.enabled = isVisible;
		}
		if(labelTitle)
		{
			labelTitle.renderer.enabled = isVisible;
		}
		
		if(alertText)
		{
			alertText.renderer.enabled = isVisible;
		}
		if(lockSprite)
		{
			// The lock sprite shows only when the label is visible and the location is locked.
			lockSprite.renderer.enabled = isVisible && IsLocked;
		}
		if(labelTail)
		{
			labelTail.renderer.enabled = isVisible;
		}
	}

	
	private void HandlePanelTransitioned(bool isPanelDisplaying)
	{
		// Input and the collider are off while any panel is displayed.
		controlIsEnabled = !isPanelDisplaying;
		collider.enabled = !isPanelDisplaying;
	}
		
	protected override void OnDisable()
	{
		base.OnDisable();
		View.PanelTransitioned -= HandlePanelTransitioned;
	}

	void OnDestroy()
	{
		IntroView.IntroSceneCompleted -= HandleIntroSceneCompleted;
	}
	
	public delegate void HandleMapButtonTapped(Vector3 targetPos);
}
