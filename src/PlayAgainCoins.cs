/*
 * Decides once in Start whether to show the coin cost for skipping an appointment or to hide both
 * the coin and its value.
 */
using UnityEngine;

public class PlayAgainCoins : MonoBehaviour
{
    [SerializeField]
    private SpriteText _coinsValue;

    [SerializeField]
    private PackedSprite _coin;

    private void Start()
    {
        // The key joins location, game type and the IsNewlyUnlocked suffix, and a missing key
        // reads as 0, so coins show when the game is not flagged as newly unlocked and no
        // appointment is due.
        bool test = PlayerPrefs.GetInt(GameData.SelectedGameLocation.ToString() + GameData.SelectedGameType.ToString() + "IsNewlyUnlocked") == 0 && !GameData.Instance.IsCurrentApptDue;
        if (test)
        {
            SetCoins(GlobalSettings.GetCurrentGame().CoinsToSkipAppt);
            _coin.renderer.enabled = true;
        }
        else 
        {
            _coinsValue.Text = string.Empty;
            _coin.renderer.enabled = false;
        }
    }

    public void SetCoins(int coinsValue)
    {
        // The null check lets the component run with no text assigned.
        if (this._coinsValue != null)
        {
            this._coinsValue.Text = coinsValue.ToString();
        }
    }
}
