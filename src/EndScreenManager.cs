/*
 * Runs the results screen shown after a minigame. StartEndScreenEvent launches the EndScreenEvent
 * coroutine, which resets and hides the score panels and shows the end panel. It then stamps in
 * the base, curl, streak and optional rush scores while counting the total up, fills the drill
 * progress bars, reveals the coins earned and shows each eligible popup in turn. QuitGame and
 * PlayAgain are the exits, and both return early while a popup or the achievement detail view is
 * open. The play-again price is held in _playAgainCost, which both the button label and
 * CanPlayAgain read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndScreenManager : MonoBehaviour
{
    public delegate void HandleTrophyAward();
    /// <summary>
    /// Raised only through SendTrophyMessage, which checks first that something has subscribed.
    /// </summary>
    public event HandleTrophyAward TrophyAwarded;

    [SerializeField] UIPanel _endScreenPanel = null;
    [SerializeField] UIPanel _scorePanel = null;
    [SerializeField] UIPanel _streakPanel = null;
    [SerializeField] UIPanel _curlPanel = null;
    [SerializeField] UIPanel _rushPanel = null;
    [SerializeField] UIPanel _coinsPanel = null;

    [SerializeField] SpriteText _coinsValue = null;
    [SerializeField] SpriteText _scoreText = null;
    [SerializeField] SpriteText _streakText = null;
    [SerializeField] SpriteText _curlText = null;
    [SerializeField] SpriteText _rushText = null;
    [SerializeField] SpriteText _mainTitle = null;
    [SerializeField] SpriteText _playAgainCoinValue = null;

    [SerializeField] PackedSprite _playAgainCoinSprite = null;
    [SerializeField] PackedSprite coinsEarntSprite = null;

    [SerializeField] Transform _scoreStampPoint = null;
    [SerializeField] Transform _streakStampPoint = null;
    [SerializeField] Transform _curlStampPoint = null;

    [SerializeField] SFX _tallysUpSound = null;

    [SerializeField] UIButton _playAgainButton = null;

    [SerializeField] List<ScreenPopup> _screenPopups = new List<ScreenPopup>();


    [SerializeField] QuitGame _quitGameEvent = null;

    [SerializeField] DrillProgressView drillProgressView = null;
    [SerializeField] AchievementIconListView achievementIconListView = null;
    [SerializeField] AchievementDetailView achievementDetailView = null;
    [SerializeField] ParticleSystem stampParticles = null;

    /// <summary>
    /// Having exactly the cost is enough: with a stock of 50 and a cost of 50 this is true, and
    /// with a stock of 40 it is false.
    /// </summary>
    public bool CanPlayAgain {
        get { return GameData.PlayerStats.CoinsStock >= _playAgainCost;}
    }

    /// <summary>
    /// True if any popup in the list is active or the achievement detail view is displaying;
    /// QuitGame and PlayAgain use it to ignore input while something sits on top of the end screen.
    /// </summary>
    public bool IsScreenPopActive {
        get {
            bool popActive = false;
            foreach(ScreenPopup popup in _screenPopups){
                if(popup.IsActive){
                    popActive = true;
                }
            }

            if(achievementDetailView.IsDisplaying){
                popActive = true;
            }


            return popActive;
        }
    }

    /// <summary>
    /// Set only by the first manager to wake; later instances leave it unchanged, and nothing here
    /// clears it.
    /// </summary>
    public static EndScreenManager Instance = null;

    void Awake()
    {
        GameData.CheckInstance();
        
        if(Instance == null){
            Instance = this;
        }
    }

    /// <summary>
    /// Zero until Start reads it from the current game's settings; SetPlayAgainCoins rewrites it.
    /// </summary>
    private int _playAgainCost;

    private void Start()
    {
        _playAgainCost = GlobalSettings.GetCurrentGame().CoinsToSkipAppt;

        bool isTutorial = GameData.SelectedGameType == GameData.GAME_TYPE.Tutorial;
        // The button object is only shown or hidden here when the button component is disabled,
        // and in that case it is hidden during the tutorial.
        if(!_playAgainButton.enabled)
            _playAgainButton.gameObject.SetActiveRecursively(!isTutorial);
            
        SetPlayAgainCoins(_playAgainCost);
    }

    /// <summary>
    /// Each handler subscribed here is removed in OnDisable, so a disabled manager receives none of
    /// these events.
    /// </summary>
    private void OnEnable()
    {
        Minigame.MinigameWillStart += Initialize;

        AchievementIconListView.IconViewInputted += HandleAchievementIconListViewIconViewInputted;


        PlayerManager.NewAchievementUnlocked += HandleNewAchievementUnlocked;
    }

    /// <summary>
    /// Opens the detail view for a tapped icon with an empty subtitle; while it displays,
    /// IsScreenPopActive blocks quitting and replaying.
    /// </summary>
    private void HandleAchievementIconListViewIconViewInputted (Achievement achievement)
    {
        achievementDetailView.Init(achievement.Title, string.Empty, achievement.Description, achievement);
        achievementDetailView.DisplayView(true);
    }

    private void OnDisable()
    {
        Minigame.MinigameWillStart -= Initialize;

        AchievementIconListView.IconViewInputted -= HandleAchievementIconListViewIconViewInputted;

        PlayerManager.NewAchievementUnlocked -= HandleNewAchievementUnlocked;
    }

    void Initialize()
    {
        // The game type's enum name in upper case, so a value named Tutorial is shown as
        // "TUTORIAL".
        _mainTitle.Text = GameData.SelectedGameType.ToString().ToUpper();
    }


    public void StopEndScreenEvent()
    {
        // Stopping by name only works because StartEndScreenEvent started the coroutine with the
        // same string.
        StopCoroutine("EndScreenEvent");
    }

    public void StartEndScreenEvent()
    {
        StartCoroutine("EndScreenEvent");
    }


    /// <summary>
    /// The whole results sequence; it can be cut short by StopEndScreenEvent, as QuitGame does.
    /// </summary>
    IEnumerator EndScreenEvent()
    {
        drillProgressView.Reset();

        // Labels are zeroed and sub-panels dismissed before the end panel comes in, so no figures
        // from an earlier round are visible.
        ResetElements();
        GameData.GUIManager.ShowGameGUI(false);
        GameData.MinigameObject.CurrentMinigame.TimerSound(false);
        // Game input is switched off while the results play.
        CR_TouchManager.IsActive = false;
        ShowEndScreen(true);
        AudioManager.PlaySFX(AudioManager.Instance.audioCollection.CurrentGame.standardAudio.endScreenIn);

        MinigameChallenge mc = GameData.MinigameObject.CurrentMinigame;
        
        GameData.GameCamera.BlurCamera();

        SetPlayAgainCoins(_playAgainCost);

        // The tally waits until the end panel has finished arriving.
        while(_endScreenPanel.IsTransitioning){
            yield return null;
        }

        // With a plain score of zero or less the stamps, coins and popups are all skipped; the
        // feedback below is still sent.
        if(mc.PlainScore > 0){
                // Worked example: plain 1200, curl 300, streak 150 and rush 500 count up 0→1200,
                // 1200→1500, 1500→1650 and 1650→2150, and 2150 is passed to the progress bars.
                int currentScore = mc.PlainScore;
                MinigameGUI.CountUpText(_scoreText, 0, currentScore, _tallysUpSound, 3f);
                // The curl and streak labels are filled now, before their panels are stamped in.
                SetElementScore(_curlText, mc.CurlScore);
                SetElementScore(_streakText, mc.StreakScore);
                AnimateStampElement(_scorePanel, _scoreStampPoint.position);
                yield return new WaitForSeconds(1f);

                AnimateStampElement(_curlPanel, _curlStampPoint.position);
                MinigameGUI.CountUpText(_scoreText, currentScore, currentScore + mc.CurlScore, _tallysUpSound, 3f);
                currentScore += mc.CurlScore;
                yield return new WaitForSeconds(1f);

                AnimateStampElement(_streakPanel, _streakStampPoint.position);
                MinigameGUI.CountUpText(_scoreText, currentScore, currentScore + mc.StreakScore, _tallysUpSound, 3f);
                currentScore += mc.StreakScore;

                // The rush bonus is added only in rush mode, and its panel slides in without a
                // stamp.
                if(mc.UsingRushMode){
                    SetElementScore(_rushText, mc.RushBonus);
                    yield return new WaitForSeconds(0.5f);
                    _rushPanel.BringIn();
                    MinigameGUI.CountUpText(_scoreText, currentScore, currentScore + mc.RushBonus, _tallysUpSound, 3f);
                    currentScore += mc.RushBonus;
                }

                drillProgressView.SetProgressBars(
                    PlayerManager.GetGameInfoForLocationAndType(GameData.SelectedGameLocation, mc.GameType),
                                             GlobalSettings.GetGame(mc.GameType, GameData.SelectedGameLocation),
                    currentScore);


                yield return new WaitForSeconds(2f);

                _coinsPanel.BringIn();
                // The coin count-up is attached to the end of the coins panel's transition, so the
                // coins only count once the panel is in place.
                _coinsPanel.GetTransition(UIPanelManager.SHOW_MODE.BringInForward).AddTransitionEndDelegate((EZTransition d) => {
                    iTween.PunchScale(coinsEarntSprite.gameObject, new Vector3(1f,1f,1f), 3f);
                    MinigameGUI.CountUpText(_coinsValue, 0, GameData.PlayerStats.CoinRewardForScore, _tallysUpSound, 3f);
                });

                yield return new WaitForSeconds(2f);

                //Show the popup screens to have them come up once we need to
                foreach(ScreenPopup popup in _screenPopups){
                    if(popup.CanShow){
                        popup.Bring();
                        while(popup.IsActive){
                            yield return null;
                        }
                    }
                }
                
        }


        // Two feedback events, one for completing the selected game and one with the coins just
        // earned, are sent whether or not a score was tallied.
        PlayerManager.SendFeedback("Completed " + GameData.SelectedGame.ToString(),string.Empty,string.Empty);
        PlayerManager.SendFeedback("Coins Awarded " + GameData.SelectedGame.ToString(),"Number of Coins", GameData.PlayerStats.CoinsJustEarned.ToString());

        yield return true;
    }


    /// <summary>
    /// Notifies TrophyAwarded listeners, if there are any.
    /// </summary>
    void SendTrophyMessage()
    {
        if(TrophyAwarded != null){
            TrophyAwarded();
        }
    }

    /// <summary>
    /// Stores the cost before colouring the label, because CanPlayAgain reads _playAgainCost; the
    /// text turns red when the player cannot afford it.
    /// </summary>
    void SetPlayAgainCoins(int coins)
    {
        _playAgainCost = coins;
        _playAgainCoinValue.Text = _playAgainCost.ToString();
        _playAgainCoinValue.Color = (CanPlayAgain) ? Color.white : Color.red;
    }

    public void ShowEndScreen(bool bShow)
    {
        // The current minigame's flag is set to match before the panel starts its transition in or
        // out.
        GameData.MinigameObject.CurrentMinigame.IsEndScreenShown = bShow;
        _endScreenPanel.StartTransition(bShow ? UIPanelManager.SHOW_MODE.BringInForward : UIPanelManager.SHOW_MODE.DismissForward);
    }

    /// <summary>
    /// Slides the panel in and, once the transition ends, plays the dust and stamp sound at the
    /// given point; it returns the same panel.
    /// </summary>
    UIPanel AnimateStampElement(UIPanel element, Vector3 stampPoint)
    {
        element.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);

        element.GetTransition(UIPanelManager.SHOW_MODE.BringInForward).AddTransitionEndDelegate((EZTransition transition) => {
            StampDustAnimation(stampPoint);
        });

        return element;
    }

    /// <summary>
    /// Returns true as soon as one popup reports CanShow, meaning it could be shown, not that it is
    /// open.
    /// </summary>
    bool AnyPopupActive()
    {
        foreach(ScreenPopup popup in _screenPopups){
            if(popup.CanShow){
                return true;
            }
        }
        return false;
    }


    void SetElementScore(SpriteText element, int score)
    {
        // The "#,##0" format groups thousands, so 12345 becomes "12,345" and 0 stays "0".
        element.Text = score.ToString("#,##0");
    }

    void StampDustAnimation(Vector3 spawnPosition)
    {
        // A single particle system is moved to each stamp point and replayed, so stamps reuse it.
        stampParticles.transform.position = spawnPosition;
        stampParticles.Play();
        AudioManager.PlaySFX(AudioManager.Instance.audioCollection.CurrentGame.standardAudio.stamp);
    }


    void ResetElements()
    {
        SetElementScore(_scoreText, 0);
        SetElementScore(_curlText, 0);
        SetElementScore(_streakText, 0);
        SetElementScore(_rushText, 0);
        SetElementScore(_coinsValue, 0);

        _scorePanel.Dismiss();
        _curlPanel.Dismiss();
        _streakPanel.Dismiss();
        _rushPanel.Dismiss();
        _coinsPanel.Dismiss();
    }

    /// <summary>
    /// Hides the end screen and zeroes and dismisses its sub-panels.
    /// </summary>
    public void ResetState()
    {
        ShowEndScreen(false);
        ResetElements();
    }

    public void QuitGame()
    {
        if(IsScreenPopActive){
            return;
        }

        // A quit to the map resets the current appointment first.
        if(_quitGameEvent.sceneToCall == SCENES.MAP)
            Appointment.ResetCurrentAppointment();
        
        StopEndScreenEvent();

        // The scene change is hooked to the end of the dismiss transition before
        // ShowEndScreen(false) starts it, so the scene loads only after the panel has left.
        _endScreenPanel.GetTransition(UIPanelManager.SHOW_MODE.DismissForward).AddTransitionEndDelegate((EZTransition transition) => {
            _quitGameEvent.GoToScene();
        });

        ShowEndScreen(false);
    }

    public void PlayAgain()
    {
        if(IsScreenPopActive){
            return;
        }

        // When the player is short of coins, the buy screen opens and returns to this panel, and
        // nothing is charged.
        if(!CanPlayAgain){
            BuyController.Instance.ShowAndComeBackToPanel(_endScreenPanel, "OUT OF COINS");
            return;
        }

        drillProgressView.StopParticles();
        stampParticles.Stop();
        stampParticles.Clear();
        achievementIconListView.ClearAchievementsList();
        // Coins are taken only after the particles and achievement list have been cleared, just
        // before the replay starts.
        GameData.PlayerStats.UseCoins(_playAgainCost);
        PlayAgainHandler.Instance.MinigamePlayAgain();
    }

    /// <summary>
    /// Greys or restores the button, its price label and its coin sprite together.
    /// </summary>
    void GreyOutPlayAgainButton(bool bGreyout)
    {
        MinigameGUI.GreyOutButton(_playAgainButton, bGreyout);
        MinigameGUI.GreyOutSpriteText(_playAgainCoinValue, bGreyout);
        MinigameGUI.GreyOutPackedSprite(_playAgainCoinSprite, bGreyout);
    }

    void HandleNewAchievementUnlocked (Achievement achievement)
    {
        // Unlocking the tutorial level-up achievement redirects quitting to the map, which also
        // makes QuitGame reset the appointment.
        if(achievement.Type == Achievement.TYPE.Tutorial_LevelUp){
                _quitGameEvent.sceneToCall = SCENES.MAP;
            }
    }
}
