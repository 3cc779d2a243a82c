using UnityEngine;

/// <summary>
/// Overriden PackedSprite to follow a sticky toggle behaviour:
///
/// - Plays activation for the first time and only once
/// - Awaits until director calls deactivation
/// - Plays deactivation for the first time and only once
/// 
/// i.e:
/// If this sprite is at (true) state,
/// it can only be dismissed from outside
/// </summary>
public class ActiveSprite : PackedSprite 
{
    #region Members
    private bool _isActive = false;
    #endregion

    #region Properties
    public bool IsActive { get { return _isActive; } }
    #endregion

    #region Functions
    /// <summary>
    /// Calls made while active are ignored, so the activation animation plays once until Deactivate
    /// runs.
    /// </summary>
    public void Activate(string animationName)
    {
        if (_isActive)
            return;

        this.PlayAnim(animationName);
        _isActive = true;
    }

    public void Deactivate(string animationName)
    {
        // Only an active sprite plays the deactivation animation.
        if (!_isActive)
            return;

        this.PlayAnim(animationName);
        _isActive = false;
    }
    #endregion
}
