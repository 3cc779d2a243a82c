/*
 * Shows the detail panel for a game mode when a game-type menu button is tapped, and starts that
 * mode when Play is tapped. The tap handler, subscribed to the static GameTypeMenuView event while
 * enabled, fills the title, symbol, screenshot, description, price and drill progress bars. It
 * also stores the tapped view, which the play handler later reads for appointment and unlock
 * state. The free-or-paid test appears in both SetPlayButton and the play handler, so the shown
 * price matches what is charged.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameDetailsView : View
{

  #region Members

  [SerializeField]
  SpriteText topBarTitleText;

  [SerializeField]
  SpriteText gameDescriptionText;

  [SerializeField]
  SpriteText costToPlayText;

  [SerializeField]
  PackedSprite gameScreenshot;

  [SerializeField]
  PackedSprite gameSymbol;

  [SerializeField]
  PackedSprite coinSymbol;

  [SerializeField]
  DrillProgressView drillProgressView;

  [SerializeField]
  UIButton playButton;

  [SerializeField]
  Transform playNowTransform;

  /// <summary>
  /// This is the play-now label position cached in Start, and SetPlayButton offsets from it or
  /// restores it.
  /// </summary>
  Vector3 playNowPos;

  GameData.GAME_TYPE selectedGameType;

  /// <summary>
  /// This is the last tapped menu view, and the play handler reads its Appointment and
  /// IsNewlyUnlocked.
  /// </summary>
  GameTypeMenuView selectedView;

  /// <summary>
  /// The keys are game types. A type missing here leaves the description text as the previous mode
  /// set it.
  /// </summary>
  Dictionary<GameData.GAME_TYPE, string> gameDescriptions = new Dictionary<GameData.GAME_TYPE, string>()
  {
    {GameData.GAME_TYPE.Countdown, "You've got sixty seconds on the clock to score as many points as you can!"},
    {GameData.GAME_TYPE.Rush, "This challenge is called Rush. I've set you a score to reach, you need to hit it as fast as you can."},
    {GameData.GAME_TYPE.Lifeline, "In Lifeline you've only got three lives to score as many points as possible. Be careful!"},
    {GameData.GAME_TYPE.Knockout, "This challenge is called Knockout. There's a minimum number of targets to hit in each round."},
  };

  #endregion

  #region Methods

  // Start this instance.
  void Start()
  {
    if(playButton)
    {
      playButton.AddInputDelegate(HandlePlayButtonInput);
    }

    playNowPos = playNowTransform.localPosition;
  }

  // Handles the game type button tapped.
  private void HandleGameTypeButtonTapped (GameTypeMenuView gameTypeMenuView)
  {
    SetPlayButton(gameTypeMenuView);
    
    // The high score is passed as the score. Since the two are equal, DrillProgressView hides its
    // separate highscore label, and the bars show the best result.
    drillProgressView.SetProgressBars(gameTypeMenuView.GameInfo, gameTypeMenuView.GameDrillSettings, gameTypeMenuView.GameInfo.HighScore);

    selectedGameType = gameTypeMenuView.GameType;
    selectedView = gameTypeMenuView;

    // The enum name serves as the title text and as the animation name the game symbol plays.
    string gameType = selectedGameType.ToString();

    if(topBarTitleText)
    {
      topBarTitleText.Text = gameType;
    }
    
    gameSymbol.PlayAnim(gameType);

    if(gameScreenshot)
    {
      // The screenshot animation is chosen by the currently selected location's enum name, not by
      // game type.
      gameScreenshot.PlayAnim(GameData.SelectedGameLocation.ToString());
    }
    
    foreach(KeyValuePair<GameData.GAME_TYPE, string> desc in gameDescriptions)
    {
      if (desc.Key == selectedGameType)
      {
        gameDescriptionText.Text = desc.Value;
      }
    }

    DisplayView(true);
  }

  // Handles the play button input.
  void HandlePlayButtonInput(ref POINTER_INFO ptr)
  {
    // A tap is ignored until the menu manager is initialised and while any panel is on screen, so
    // Play cannot start a game behind a dialog.
    if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP 
        && GameTypeMenuManager.IsInitialized 
        && !PanelManager.Instance.IsPanelDisplaying)
    {
      // a mode whose appointment is not due costs the price shown, as Play Again does; a newly unlocked one plays free
      if (!selectedView.Appointment.IsAppointmentDue && !selectedView.IsNewlyUnlocked)
      {
        // If the coins cannot be spent, the coin purchase view opens and the game does not start.
        // Data is saved only after a successful spend.
        if (!GameData.PlayerStats.UseCoins(selectedView.Appointment.CoinsReqToSkipToAppointment))
        {
          GameTypeMenuManager.Instance.DisplayCoinsView();
          return;
        }
        GameData.PlayerStats.SaveData();
      }
      // The newly-unlocked PlayerPrefs key for this location and game type is deleted before play,
      // whether or not coins were paid.
      PlayerPrefs.DeleteKey(GameData.NewlyUnlockedKey(GameData.SelectedGameLocation, selectedGameType));
      GameTypeMenuManager.Instance.PlayGame(selectedGameType);
    }
  }

  // Sets the play button based on the appointment.
  void SetPlayButton(GameTypeMenuView gameTypeMenuView)
  {
    // For free plays, the coin icon and price are hidden and the play-now label moves 10 units
    // right of its cached position. For example, a cached x of 40 becomes 50.
    if (gameTypeMenuView.Appointment.IsAppointmentDue || gameTypeMenuView.IsNewlyUnlocked)
    {
      coinSymbol.renderer.enabled = false;
      costToPlayText.renderer.enabled = false;
      playNowTransform.localPosition = new Vector3(playNowPos.x + 10, playNowPos.y, playNowPos.z);
    }
    else
    {
      coinSymbol.renderer.enabled = true;
      costToPlayText.renderer.enabled = true;
      // The price shown is the number of coins needed to skip to the appointment, which is the
      // same amount the play handler spends.
      costToPlayText.Text = gameTypeMenuView.Appointment.CoinsReqToSkipToAppointment.ToString();
      playNowTransform.localPosition = playNowPos;
    }
  }

  // Raises the enable event.
  void OnEnable()
  {
    GameTypeMenuView.GameTypeButtonTapped += HandleGameTypeButtonTapped;
  }

  // Raises the disable event.
  void OnDisable()
  {
    GameTypeMenuView.GameTypeButtonTapped -= HandleGameTypeButtonTapped;
  }
  #endregion
}
