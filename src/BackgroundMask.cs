using UnityEngine;

/// <summary>
/// Masks background whith a semi-transparent quad
/// </summary>
public class BackgroundMask : ScreenQuad
{
    // in seconds
    private const float defaultTransitionTime = 0.75f;

    /// <summary>
    /// Defines how fast the mask fades.
    /// </summary>
    /// <value>
    /// The default time of the transition.
    /// </value>
    public float DefaultTransitionTime {
        // 0.75 seconds, used whenever no time is given.
        get { return defaultTransitionTime; }
    }

    /// <summary>
    /// Masks the background.
    /// </summary>
    public void MaskBackground()
    {
        MaskBackground(DefaultTransitionTime);
    }

    /// <summary>
    /// Masks the background.
    /// </summary>
    public void MaskBackground(float time)
    {
        SetMaskingAmount(time, 0f, 1f);
    }

    /// <summary>
    /// Removes the background mask.
    /// </summary>
    public void UnmaskBackground()
    {
        UnmaskBackground(DefaultTransitionTime);
    }

    /// <summary>
    /// Removes the background mask.
    /// </summary>
    public void UnmaskBackground(float time)
    {
        SetMaskingAmount(time, 1f, 0f);
    }

    /// <summary>
    /// Performs the fading transition between two levels of opacity.
    /// </summary>
    public void SetMaskingAmount(float time, float amountFrom, float amountTo)
    {
        // Alpha runs from amountFrom to amountTo over time seconds. 0 to 1 masks and 1 to 0
        // unmasks.
        iTween.ValueTo(transform.gameObject, iTween.Hash(
            "from", amountFrom,
            "to", amountTo,
            "time", time,
            "onUpdate", (System.Action<object>)((x) => {
                    // RGB is read again on every update, so only alpha changes; x arrives boxed
                    // and holds a float because from and to are floats.
                    QuadColor = new Color(QuadColor.r, QuadColor.g, QuadColor.b, (float) x);
                }
            )));
    }
}
