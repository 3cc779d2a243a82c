/*
 * Shows, hides and updates the button that switches between normal and super control. The panel
 * appears when the minigame GUI is enabled and the current minigame has awarded super control, and
 * it is dismissed when the minigame finishes. Clicking toggles the state locally and sends a rate
 * to Minigame, while rate changes from elsewhere update the button through
 * HandleSuperControlChanged.
 */
using UnityEngine;

public class SuperControlTrigger : MonoBehaviour
{
    [SerializeField] UIButton _controlButton;
    [SerializeField] UIPanel _controlPannel;

    private bool _enabled;

    private void OnEnable()
    {
        // Subscriptions are paired with removals in OnDisable so a disabled trigger no longer
        // reacts.
        MinigameGUI.MakeGUIEnabled += Show;
        Minigame.MinigameFinished += Dismiss;
        Minigame.SuperControlChangedEvent += HandleSuperControlChanged;
    }

    private void OnDisable()
    {
        MinigameGUI.MakeGUIEnabled -= Show;
        Minigame.MinigameFinished -= Dismiss;
        Minigame.SuperControlChangedEvent -= HandleSuperControlChanged;
    }

    public void SuperControl()
    {
        _enabled = !_enabled;
        UpdateButton();
        // Super control runs at rate 0.5 and normal control at rate 1.
        Minigame.SuperControlRate(_enabled ? 0.5f : 1);
    }

    public void Show(bool bEnable)
    {
        if (bEnable && GameData.MinigameObject.CurrentMinigame.IsSuperControlAwarded)
        {
            _controlPannel.BringIn();
        }
        else
        {
            _controlPannel.Dismiss();
        }
    }

    public void Dismiss()
    {
        _controlPannel.Dismiss();
    }

	private void HandleSuperControlChanged(float newRate)
	{
	    // Any rate other than exactly 1 counts as super control.
	    _enabled = !(newRate == 1);
	    UpdateButton();
	}

	private void ChangeText()
	{
		// Shows either "SUPER Control" or "NORMAL Control".
		_controlButton.Text = string.Empty + (_enabled ? "SUPER" : "NORMAL") + " Control";
	}

    private void ChangeColor()
    {
        _controlButton.SetColor(_enabled ? Color.green : Color.blue);
    }

	private void UpdateButton()
	{
		ChangeText();
		ChangeColor();
	}
}
