/*
 * Pops a rush-mode panel in response to static MinigameChallenge events: a green completion
 * message or a periodic remaining-score reminder. Handlers are attached in OnEnable and detached
 * in OnDisable, so messages arrive only while the object is enabled.
 */
using System.Collections;
using UnityEngine;

public class RushNotification : MonoBehaviour
{
    [SerializeField]
    private UIPanel _rushPanel;

    [SerializeField]
    private SpriteText _rushText;

    private int _showTextCounter;

    private void OnEnable()
    {
        MinigameChallenge.RushModeCompleted += new MinigameChallenge.HandleRushCompleted(this.Completed);
        MinigameChallenge.RushRemaining += new MinigameChallenge.HandleRushRemaining(this.RemainingScoreChanged);
    }

    private void OnDisable()
    {
        MinigameChallenge.RushModeCompleted -= new MinigameChallenge.HandleRushCompleted(this.Completed);
        MinigameChallenge.RushRemaining -= new MinigameChallenge.HandleRushRemaining(this.RemainingScoreChanged);
    }

    private void Completed(int rushBonus)
    {
        this._rushText.Text = "RUSH COMPLETED!";
        this._rushText.SetColor(Color.green);
        base.StartCoroutine(this.Show());
    }

    /// <summary>
    /// Only every tenth positive update is shown: calls one to nine just count, the tenth shows the
    /// text and resets the counter to 0. Zero or negative scores neither count nor show.
    /// </summary>
    private void RemainingScoreChanged(int remainingScore)
    {
        if (remainingScore <= 0)
        {
            return;
        }
        this._showTextCounter++;
        if (this._showTextCounter < 10)
        {
            return;
        }
        this._showTextCounter = 0;
        this._rushText.SetColor(new Color(0.7843137f, 1f, 0.3137255f, 1f));
        // The format adds group separators for the current culture, so 12500 shows as "12,500 TO
        // FINISH!" in English.
        this._rushText.Text = remainingScore.ToString("#,##0") + " TO FINISH!";
        base.StartCoroutine(this.Show());
    }

    /// <summary>
    /// Brings the panel in, waits for its transition to finish, then dismisses it straight away; it
    /// does nothing when no panel is assigned.
    /// </summary>
    private IEnumerator Show()
    {
        if (this._rushPanel == null)
        {
            yield break;
        }
        this._rushPanel.BringIn();
        while (this._rushPanel.IsTransitioning)
        {
            yield return null;
        }
        this._rushPanel.Dismiss();
    }
}
