/*
 * Shows a level-up popup and fills it in when PlayerManager raises LevelledUp. HandleLevelledUp
 * sets the level, rank and coin texts and sets hasLevelledUp, which makes CanShow true. It then
 * picks either a location-upgrade message or a game-unlock message and records the choice in
 * isGameUnlock. When the panel's BringInForward transition ends, DisplayLevelUpSequence shows and
 * hides the coin reward panel, then fades in the icon that isGameUnlock selected. Reset hides both
 * icons, stops the glitter and clears the message, so the next level-up starts from a blank popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewGamePopup : ScreenPopup
{
    [SerializeField]
    PackedSprite gameUnlockIcon;

    [SerializeField]
    PackedSprite locationUpgradeIcon;

    [SerializeField]
    SpriteText newGameMessage;

    [SerializeField]
    SpriteText rankText;

    [SerializeField]
    SpriteText levelText;

    [SerializeField]
    SpriteText coinRewardValueText;

    [SerializeField]
    UIButton closeButton;

    [SerializeField]
    ParticleSystem glitterParticles;

    [SerializeField]
    UIPanel coinRewardPanel;

    bool hasLevelledUp = false;

    bool isGameUnlock = false;

    /// <summary>
    /// Reports whether a level-up is waiting to be shown; HandleLevelledUp sets the flag and
    /// Dismiss clears it.
    /// </summary>
    public override bool CanShow { get { return hasLevelledUp; } }
    public override void Dismiss ()
    {
        hasLevelledUp = false;

        // _isActive follows CanShow, which now reads the flag that was just cleared.
        _isActive = CanShow;

        DismissPanel ();

        if (CanShow)
            Invoke ("Bring", .5f);
        else
            Reset ();
    }
    public override void Bring ()
    {
        base.Bring ();

        // Glitter runs only while the popup is brought in; Reset stops it and clears any leftover
        // particles.
        glitterParticles.Play ();
    }
    protected override void Reset ()
    {
        base.Reset ();

        glitterParticles.Stop ();
        glitterParticles.Clear ();

        isGameUnlock = false;

        // Both icons start hidden, so only the one chosen in DisplayLevelUpSequence becomes
        // visible later.
        locationUpgradeIcon.renderer.enabled = false;
        gameUnlockIcon.renderer.enabled = false;

        newGameMessage.Text = string.Empty;
    }
    void Start ()
    {
        closeButton.AddInputDelegate (HandleCloseButtonInput);

        // The sequence is started from the end of the bring-in transition, so the coin panel and
        // icon fade begin only after the popup has finished arriving.
        Panel.GetTransition (UIPanelManager.SHOW_MODE.BringInForward).AddTransitionEndDelegate (delegate(EZTransition transition) {
            StartCoroutine (DisplayLevelUpSequence ());
        });
    }
    void OnEnable ()
    {
        // Subscribed here and removed in OnDisable, so level-ups raised while this object is
        // disabled leave its texts unchanged.
        PlayerManager.LevelledUp += HandleLevelledUp;
    }
    void HandleCloseButtonInput (ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
            Dismiss ();
    }
    void OnDisable ()
    {
        PlayerManager.LevelledUp -= HandleLevelledUp;
    }
    void HandleLevelledUp (int level)
    {
        levelText.Text = "Level " + Color.yellow + level + Color.white + " Unlocked!";

        rankText.Text = "Rank: " + Color.yellow + GameData.PlayerStats.Rank;

        coinRewardValueText.Text = GameData.PlayerStats.CoinRewardForLevelUp.ToString ();

        hasLevelledUp = true;

        Dictionary<int, GameData.GAME_LOCATION> upgrades = GameData.Instance.MapUpgrades;

        // A map upgrade keyed to this level takes priority: its message is set and the method
        // returns, so any game unlock at the same level is not shown.
        foreach (KeyValuePair<int, GameData.GAME_LOCATION> upgrade in upgrades) {
            if (upgrade.Key == level) {
                // False selects locationUpgradeIcon for the fade in DisplayLevelUpSequence.
                isGameUnlock = false;

                locationUpgradeIcon.PlayAnim (GameData.GetProperNameForLocation (upgrade.Value));

                newGameMessage.Text = "The " + Color.yellow + GameData.GetProperNameForLocation (upgrade.Value) + Color.white + " has just been upgraded!";
                return;
            }
        }

        // Matches UnlockedAt against PlayerStats.CurrentLevel rather than the level argument. If
        // several games unlock at the same level, each one overwrites the frame and message, so
        // the last match in Games is the one shown.
        foreach (GameInfo gameInfo in GameData.PlayerStats.Games) {
            if (gameInfo.UnlockedAt == GameData.PlayerStats.CurrentLevel) {
                gameUnlockIcon.SetFrame (gameInfo.Name.ToLower (), 0);

                newGameMessage.Text = "You've unlocked " + Color.yellow + gameInfo.GameType + Color.white
                + " in " + Color.yellow + GameData.FormattedGameLocation (gameInfo.Location);

                isGameUnlock = true;
            }
        }
    }
    /// <summary>
    /// Timing: the coin panel comes in at 0 s and is dismissed at 1 s. The icon starts fading at 2
    /// s and is fully opaque at 3 s.
    /// </summary>
    IEnumerator DisplayLevelUpSequence ()
    {
        coinRewardPanel.BringIn ();

        yield return new WaitForSeconds (1f);

        coinRewardPanel.Dismiss ();

        yield return new WaitForSeconds (1f);

        PackedSprite iconToDisplay;

        if (isGameUnlock)
            iconToDisplay = gameUnlockIcon;
        else
            iconToDisplay = locationUpgradeIcon;

        // Unity's object bool check skips the fade if the chosen icon is unassigned or destroyed.
        if (iconToDisplay) {
            iconToDisplay.renderer.enabled = true;

            // ValueTo tweens from 0 to 1 over one second. Each onUpdate value is written into the
            // alpha channel, and the icon's RGB is kept.
            iTween.ValueTo (iconToDisplay.gameObject, iTween.Hash ("from", 0.0f, "to", 1.0f, "time", 1.0f, "onUpdate", (System.Action<System.Object>)(x => {
                iconToDisplay.SetColor (new Color (iconToDisplay.Color.r, iconToDisplay.Color.g, iconToDisplay.Color.b, (float)x));
            })));
        }
    }
}
