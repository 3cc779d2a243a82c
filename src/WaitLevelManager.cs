/*
 * Runs the waiting screen shown before a minigame. It filters tips for the current game type and
 * shows random tips. It then shows either the player's game info panel or a custom intro that
 * waits for CloseButton. NextStep follows, showing a one-time tutorial for Parker, or calling
 * GoToGame, which records the video choice and forces landscape.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaitLevelManager : MonoBehaviour 
{
    public GameTip customIntro= null;
		
		
	public List<GameTip> gameTips = new List<GameTip> ();
	List<GameTip> availableTips = new List<GameTip> ();

	public SpriteText messageText = null;
	public PackedSprite background = null;
	public UIPanel mainContent = null;
	public PackedSprite turnLandscapeSprite = null;
	public PackedSprite loadingWheel = null;
	
	bool _readyToFinish = false;
	bool _shouldPlayVideo = false;
	
	GameInfo _currentGameInfo = null;

	int _currentTip =0;
	
	public static WaitLevelManager Instance = null;


	void Awake()
	{
		GameData.CheckInstance();
		// Only the first instance becomes Instance; later ones stay unregistered.
		if(Instance == null) 
		{						
			Instance = this;
		}
	}

	void Start () 
	{
		InitGameInfo ();


		SetTipsForGameType ();
		PlayerManager.SendFeedback("Played " + GameData.SelectedGame + " game",string.Empty,string.Empty);

		SetBackground ();

		StartCoroutine(AnimateIntro());
	}

	void InitGameInfo()
	{
		if(GameData.PlayerStats != null)
			_currentGameInfo = GameData.PlayerStats.GameInfoWithName(GameData.SelectedGame);
	}

	void SetBackground()
	{
		if(background.GetAnim(GameData.SelectedGame) != null)
		{
			background.PlayAnim(GameData.SelectedGame);
		}
		background.Hide (!IsGameInfoAvailable());

	}

	void SetTipsForGameType()
	{
		foreach(GameTip gameTip in gameTips)
		{
			// A tip qualifies by matching the current minigame type, or by being generic and not
			// the first entry; gameTips[0] is the panel BringGameInfo fills, so it joins only
			// through a type match.
			if(gameTip.type == GameData.CurrentMinigameType ||
			   (gameTip.genericType && (gameTips.IndexOf(gameTip) != 0)))
			{
						
				availableTips.Add(gameTip);
			}
		}
	}

	#region Button Logic

	public void CloseButton()
	{
		// Lets the tip loop in AnimateIntro end after its current pass, after which NextStep runs
		// with no extra delay.
		_readyToFinish = true;
		SpinWheel ();
		customIntro.Dismiss ();
	}


	#endregion 

	IEnumerator AnimateIntro()
	{
		AnimateInRandomTip ();

		if(IsGameInfoAvailable())
		{
			SpinWheel ();
		}

		yield return new WaitForSeconds(2.0f);
		availableTips[_currentTip].Dismiss ();

		if(IsGameInfoAvailable())
		{
			BringGameInfo();
		}
		else
		{
			string message = string.Empty;
			string popupBoxBg = "default";
			// Only Pumpkin changes the popup frame, to "pumpkin", and shrinks the text; other
			// games keep "default", and unlisted games get an empty message.
			switch(GameData.SelectedGame)
			{
				case "Pumpkin" :
					message = "Our spooky Halloween spectacular is only available until our next update!\n\nAs the clock ticks down pump shots at pumpkins, grab ghosts for extra time and batter bats for bonus multipliers.\n\nWatch out for the witch! Big points for  knocking her off her broom...\n\nCome November we'll clear the Pumpkin scores from the leader board so make the most of bagging big points for bragging rights!";
					popupBoxBg = "Pumpkin".ToString().ToLower();
					customIntro.m_tipDescription.SetCharacterSize(0.7f);
					break;
				case "Christmas" :
					message = "Live until midnight January 5th, see how much you can score in our holiday season special!\n\nSnowflakes earn points and gift targets earn you bonus multipliers.\n\nSmash Santa when he appears for big bonus points!\n\nCan you beat all 25 levels and light up the Christmas sleigh!?";
					break;
				case "Tutorial" :
					message = "Jordan Henderson, Jamie Carragher and Stuart Downing have set the scores in target shooting challenges.\n\nYou need to beat them all to take on Steve Gerrard. Get practicing...";
					break;
				case "Practice" :
					message = "Unlimited time to perfect your technique in the Practice Zone!\n\nWhen you're ready to leave, hit the pause button and tap quit.";
					break;
				
			}			
			customIntro.SetDescription(message);
			customIntro.SetBackgroundFrame(popupBoxBg);
			customIntro.Show ();

			// Each pass shows a random tip for three seconds, so CloseButton is noticed only at
			// the end of a pass.
			while(!_readyToFinish)
			{
				AnimateInRandomTip();
				yield return new WaitForSeconds(3F);
				availableTips[_currentTip].Dismiss ();

				yield return null;
			}
			yield return new WaitForSeconds(.5F);
			StartCoroutine(NextStep (0f));

			yield break;
		}	



		// Info panel path: after half a second NextStep waits 2 more seconds before moving on.
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(NextStep (2f));
	}

	void BringGameInfo()
	{
		string description = string.Empty;
		// Setting _currentTip to 0 also makes NextStep's Parker branch dismiss this panel.
		_currentTip = 0;
		
		gameTips[_currentTip].SetDescription(description);
		gameTips[_currentTip].Show ();
	}



	/// <summary>
	/// Picks a tip index from 1 to Count-1 that differs from the current one. The loop stops at
	/// once with at most one tip, or with two tips and index 1 current, since no other choice
	/// exists. Two tips with index 0 current always give 1. availableTips must not be empty.
	/// </summary>
	void AnimateInRandomTip()
	{
		int newRandomTip = _currentTip;
		while(_currentTip == newRandomTip && availableTips.Count > 1 && !(availableTips.Count == 2 && _currentTip == 1)) 
		{
			newRandomTip = Random.Range(1, availableTips.Count);
		}
		_currentTip = newRandomTip;
		availableTips[_currentTip].Show ();
	}

	IEnumerator NextStep(float delay = 0)
	{
		yield return StartCoroutine(GameData.WaitSeconds(delay));
		switch(GameData.SelectedGame)
		{
		case "Parker" :
			// The Parker tutorial appears once: the PlayerPrefs key is saved right after it is
			// shown, and later visits go straight to the game.
			if(!PlayerPrefs.HasKey("ParkerTutorial"))
			{
				gameTips[_currentTip].Dismiss ();
				Tutorials.Instance.SetupType(0);
				Tutorials.Instance.BringIn ();
				PlayerPrefs.SetInt("ParkerTutorial", 1);
				PlayerPrefs.Save ();
			}
			else
				PlayOrSkipVideo (ShouldPlayVideo ());
			break;
		default :
			PlayOrSkipVideo (ShouldPlayVideo ());
			break;
		}
	}

	public void PlayGame()
	{
		GoToGame (ShouldPlayVideo ());
	}

	void GoToGame(bool playVideo)
	{
		// A false playVideo hides turnLandscapeSprite; either way the screen is forced to
		// landscape.
		GameData.ShouldPlayVideo = playVideo;

		turnLandscapeSprite.Hide (!playVideo);
		
		Screen.orientation = ScreenOrientation.Landscape;
	}

	void PlayOrSkipVideo(bool playVideo)
	{
		GoToGame (playVideo);
	}

	public void ShowLoadingMessage()
	{
		messageText.Hide (false);
	}

	bool IsGameInfoAvailable()
	{
		// Info is shown only when stats hold an entry for the selected game and it is not Pumpkin
		// or Christmas.
		return (_currentGameInfo != null && !IsCustomGame ());
	}

	void SpinWheel()
	{
		loadingWheel.Hide (false);
		loadingWheel.PlayAnim ("loading");
	}

	bool IsCustomGame()
	{
		switch(GameData.SelectedGame)
		{
			case "Pumpkin": return true;
			case "Christmas": return true;
			default : return false;
		}
	}


	bool ShouldPlayVideo()
	{
		if(IsGameInfoAvailable ())
		{
			if(_currentGameInfo.IsGameFirstTimePlayed ())
				return false;
			else
				return false;
		}
		else
		{
			return false;
		}
	}
}
