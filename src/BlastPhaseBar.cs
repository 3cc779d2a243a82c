/*
 * Shows the challenge's blast phase as a progress bar. It pulses and glows only when the phase is
 * full.
 */
using UnityEngine;

public class BlastPhaseBar : ProgressBar
{
    bool _increasing;
    
    private void OnEnable()
    {
        // Static events hold these handlers, so each subscription is undone in OnDisable.
        Minigame.MinigameWillStart += Reset;
        MinigameChallenge.BlastPhaseChanged += UpdateBar;
        MinigameGUI.MakeGUIEnabled += Show;
    }
    
    private void OnDisable()
    {
        Minigame.MinigameWillStart -= Reset;
        MinigameChallenge.BlastPhaseChanged -= UpdateBar;
        MinigameGUI.MakeGUIEnabled -= Show;
    }
    
    /// <summary>
    /// Progress is current/max, so 3 of 4 gives 0.75; a value equal to the shown one is set at once
    /// and ends the rising state.
    /// </summary>
    private void UpdateBar(float current, int max)
    {
        if (_increasing && current <= _progress)
            return;
        
        GlowBar(current == max);
        
        float progress = current / max;
        
        if (progress == _progress) { 
            SetProgress(progress, false);
            OnCompleteAnimation();
        }
        // Normal case
        else {
            // Only a rise marks the bar as increasing; a drop animates without it.
            if (progress >= _progress)
                _increasing = true;
            
            SetProgress(progress, true);
        }
    }
    
    protected override void OnCompleteAnimation()
    {
        _increasing = false;
    }
    
    private void Show(bool bShow)
    {
        renderer.enabled = bShow;
    }
    
    public override void GlowBar(bool bFlash)
    {
        SetPulseBar(bFlash);
        
        if (bFlash) {
            Glow();
        }
        else {
            StopGlowing();
        }
    }
    
    private void SetPulseBar(bool bPulseBar)
    {
        SetBarAnimationFrame(0, bPulseBar ? 1 : 0);
    }
    
    private void Reset()
    {
        SetProgress(0, false);
        _increasing = false;
    }
}
