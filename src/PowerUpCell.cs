/*
 * Shows one power-up slot on a selection screen and lets the player buy it for the next game.
 * SetupForType resets the visuals, then fills in lock state, name, description, cost and an icon
 * frame from the player's stats. AddPowerUp toggles the selection, taking coins on select and
 * refunding them on deselect. The player stats receive the award only when
 * PowerUpManager.WillPlayGame fires, and the cell listens for that only while it is enabled.
 */
using UnityEngine;
using System.Collections;

public class PowerUpCell : MonoBehaviour {

    [SerializeField]
    private PackedSprite _icon;

    [SerializeField]
    private Transform _padlock;

    [SerializeField]
    private Transform _coinImage;

    [SerializeField]
    private Transform _checkedIcon;

    [SerializeField]
    private SpriteText _description;

    [SerializeField]
    private SpriteText _coins;

    [SerializeField]
    private UIRadioBtn _addButton;

    private string _name = string.Empty;
    private POWER_UP _type = POWER_UP.MULTIPLIER_BONUS;

    /// <summary>
    /// True while the player has paid for this slot on the screen. It does not mean the award has
    /// already been given.
    /// </summary>
    private bool _awarded = false;
    private bool _isTransitioning = false;

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable stops the static event from calling
        // cells that are disabled.
        PowerUpManager.WillPlayGame += AwardPowerUp;
    }

    void OnDisable()
    {
        PowerUpManager.WillPlayGame -= AwardPowerUp;
    }

    public void SetupForType(POWER_UP powerupType)
    {
        Reset();

        _type = powerupType;

        Unlock(GameData.PlayerStats.IsPowerUpUnlocked(powerupType));
        SetName();
        SetDescription();
        SetCost();
        // The icon frame is the upgrade level relative to the type's minimum, from GetRoughIndex.
        SetIcon(powerupType, GameData.PlayerStats.PowerUpWithType(powerupType).GetRoughIndex());
    }

    private void Reset()
    {
        _addButton.SetState(0);
        HideTransForm(_checkedIcon, true);
        HideTransForm(_coins.transform, false);
        HideTransForm(_coinImage, false);

        // Clears the selection so a reused cell starts unselected.
        _awarded = false;
    }

    private void SetIcon(POWER_UP type, int level)
    {
        _icon.SetFrame(type.ToString().ToLower(), level);
    }

    private void Unlock(bool bUnlocked)
    {
        _addButton.controlIsEnabled = bUnlocked;
        // Locked cells show a half-transparent icon, a padlock and the unlock text, and hide the
        // cost.
        _icon.Color = new Color(1.0f, 1.0f, 1.0f, (bUnlocked) ? 1.0f : 0.5f);
        HideTransForm(_padlock, bUnlocked);
        HideTransForm(_coins.transform, !bUnlocked);
        HideTransForm(_coinImage, !bUnlocked);
        HideTransForm(_description.transform, bUnlocked);
    }

    private void SetDescription()
    {
        switch(_type)
        {
            default:
                _description.Text = "Reach level " + Color.yellow + PowerUp.UnlockThresholdForType(_type).ToString() + Color.white + " to unlock";
            break;

            // BLAST_BONUS gets fixed text because player level never unlocks it.
            case POWER_UP.BLAST_BONUS:
                _description.Text = "Unlock all power ups";
            break;
        }
    }

    private void SetName()
    {
        // For example, TIMER_BONUS becomes "TIMER BONUS". This name is used in feedback and in the
        // info popup.
        _name = _type.ToString().Replace("_", " ");
    }

    private void SetCost()
    {
        _coins.Text = string.Empty + PowerUp.CostForType(_type);
    }

    private void HideTransForm(Transform t, bool bHide)
    {
        // Hides by scaling to zero rather than deactivating, so the objects stay active.
        t.localScale = (bHide) ? new Vector3(0, 0, 0) : new Vector3(1, 1, 1);
    }

    public void AddPowerUp()
    {
        // If the player cannot afford the item, the coin view opens instead. Deselecting is always
        // allowed because it only refunds.
        if(GameData.PlayerStats.CoinsStock < PowerUp.CostForType(_type) && !_awarded)
        {
            PowerUpManager.Instance.AddCoinsView();
            return;
        }

        _awarded = !_awarded;

        if(_awarded)
            PowerUpManager.Instance.UseCoins(PowerUp.CostForType(_type));
        else
            GameData.PlayerStats.AddCoins(PowerUp.CostForType(_type));

        
        _addButton.controlIsEnabled = true;

        // Button state 2 marks a selected slot and state 0 an unselected one.
        _addButton.SetState((_awarded) ? 2 : 0);
        HideTransForm(_checkedIcon, !_awarded);
        HideTransForm(_coins.transform, _awarded);
        HideTransForm(_coinImage, _awarded);        
    }

    private void AwardPowerUp()
    {
        if(!_awarded)
            return;

        GameData.PlayerStats.AwardPowerUp(_type);

        // Runs for each selected cell when a game is about to start.
        PlayerManager.SendFeedback("Buy " + _name, string.Empty, string.Empty);
    }

    private void FlashButton()
    {
        // Fades green and blue from 1 to 0 over 0.3 seconds while keeping red, so the button and
        // cost fade toward red. iTween calls FlashAnimComplete by name when the tween ends.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.3f, "onUpdate", 
            new System.Action<object>(delegate(object x) { 
            _addButton.SetColor(new Color(_addButton.Color.r, (float)x, (float)x));
            _coins.SetColor(new Color(_coins.Color.r, (float)x, (float)x));
            }),  "oncomplete", "FlashAnimComplete"));
    }

    private void FlashAnimComplete()
    {
        _addButton.Color = Color.white;
        _coins.Color = Color.white;

        PowerUpManager.Instance.AddCoinsView();
    }

    /// <summary>
    /// Sets _isTransitioning for the 0.3-second wait before opening the coin view.
    /// </summary>
    private IEnumerator ShowCoinsWindow()
    {
        _isTransitioning = true;

        yield return StartCoroutine(GameData.WaitSeconds(0.3f));

        _isTransitioning = false;

        PowerUpManager.Instance.AddCoinsView();
    }

    public void ShowInfo()
    {
        PowerUpManager.Instance.ShowPowerupInfo(_name, PowerUp.DescriptionForType(_type));
    }
}
