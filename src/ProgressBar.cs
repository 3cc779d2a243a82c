/*
 * Draws a fill bar by truncating a PackedSprite from the right to a fraction. It can tint the bar
 * from red to yellow and pulse its alpha. Changes can be animated through iTween with the time
 * scale ignored, so they still run while the game is paused. SetProgress, GlowBar and
 * OnCompleteAnimation are virtual so subclasses can extend them.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour 
{ 
    [SerializeField]
    protected float _progressAnimationTime = 0.3f;

    [SerializeField]
    protected float _glowTime = 0.5f;

    [SerializeField]
    private PackedSprite _barSprite = null;

    [SerializeField]
    private bool _progressColor;

    protected Color _cachedColor;

    protected float _progress = 0f;
    
    private bool _isGlowing = false;

    void Awake()
    {
        // The glow effect pulses alpha over this cached colour.
        _cachedColor = _barSprite.Color;
    }

    public virtual void SetProgress(float current, bool animated = true) 
    { 
        if(animated)
        {
            // The tween is named after the GameObject. iTween calls OnCompleteAnimation by name
            // when it ends, which reaches subclass overrides.
            iTween.ValueTo(gameObject, iTween.Hash("name", gameObject.name, "from", _progress, "to", current, "time", _progressAnimationTime,
                "ignoretimescale", true, 
                "onUpdate", new System.Action<object>((object x) => {
                    SetValue((float) x);
                }), "oncomplete", "OnCompleteAnimation"
            )); 
        }
        else
        {
            SetValue(current);
        }
            
        // During the animation, each tween update overwrites _progress with the displayed value.
        _progress = current;
    }
 
    protected virtual void OnCompleteAnimation() {}

    private void SetValue(float current)
    {
        _barSprite.TruncateRight(current);

        if(_progressColor)
            _barSprite.Color = new Color(1f, 1f * current, 0f);

        _progress = current;
    }

    public virtual void GlowBar(bool bFlash)
    {
        if(bFlash)
            Glow();
        else
            StopGlowing();
    }

    protected void Glow()
    {
        // The guard stops a second looping tween from stacking on the first.
        if(_isGlowing)
            return;

        _isGlowing = true;

        // Pulses alpha between 0.5 and 1 in a ping-pong loop. The "_flash" name lets StopGlowing
        // stop only this tween.
        iTween.ValueTo(gameObject, iTween.Hash("name", gameObject.name + "_flash", "from", 0.5f, "to", 1.0f, "time", _glowTime,
            "ignoretimescale", true,
            "looptype", iTween.LoopType.pingPong, 
            "onUpdate", new System.Action<object>((object x) => {
                _barSprite.SetColor(new Color(_cachedColor.r, _cachedColor.g, _cachedColor.b, (float) x));
            })
        )); 
    }

    protected void StopGlowing()
    {
        if(!_isGlowing)
            return;

        _isGlowing = false;
        iTween.StopByName(gameObject, gameObject.name + "_flash");
    }

    protected void SetBarAnimationFrame(int anim, int frame)
    {
        _barSprite.SetFrame(anim, frame);
    }
}
