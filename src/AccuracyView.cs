/*
 * Shows the target and current accuracy as whole percentages on a panel, through a singleton
 * instance assigned in Awake. Show and Hide use _isActive so the panel is only brought in or
 * dismissed when the visible state actually changes. Reset sets both readouts to 0%.
 * CurrentAccuracy updates the current figure and colours it red when failing, yellow otherwise.
 */
using UnityEngine;

/// <summary>
/// AccuracyView: displays the target and current accuracy of the player
/// </summary>
public class AccuracyView : MonoSingleton<AccuracyView>
{
    #region Interface
    [SerializeField] private UIPanel _mainPanel;
    [SerializeField] private SpriteText _targetAccuracy;
    [SerializeField] private SpriteText _currentAccuracy;
    #endregion

    #region Members
    private bool _isActive = false;
    #endregion

    #region Properties
    public float TargetAccuracy
    {
        set
        {
            // The value is clamped to 0..1 and then rounded, so 0.876 becomes 87.6 and shows as
            // "88%", while 1.3 shows as "100%".
            int percentage = Mathf.RoundToInt(Mathf.Clamp01(value) * 100.0f);
            _targetAccuracy.Text = percentage + "%";
        }
    }

    private float Accuracy
    {
        set
        {
            int percentage = Mathf.RoundToInt(Mathf.Clamp01(value) * 100.0f);
            _currentAccuracy.Text = percentage + "%";
        }
    }
    #endregion

    #region Functions
    void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        // Repeated Show calls do nothing here, so BringIn is not replayed on a panel that is
        // already in.
        if (_isActive)
            return;

        _isActive = true;
        _mainPanel.BringIn();
    }

    public void Hide()
    {
        if (!_isActive)
            return;

        _isActive = false;
        _mainPanel.Dismiss();
    }

    public void Reset()
    {
        TargetAccuracy = 0.0f;
        Accuracy = 0.0f;
    }

    public void CurrentAccuracy(float newAccuracy, bool bFailing)
    {
        if (_currentAccuracy == null)
            return;

        Accuracy = newAccuracy;
        IsFailing(bFailing);
    }

    public void IsFailing(bool failing)
    {
        _currentAccuracy.SetColor(failing ? Color.red : Color.yellow);
    }
    #endregion
}
