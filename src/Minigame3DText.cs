/*
 * Shows and hides the sprite text by switching its renderer on or off, and treats empty text as
 * nothing to show. A delayed dismiss runs as a named coroutine, so a later Show cancels it. Glow
 * pulses the alpha between 0.6 and 1 with a named looping iTween, keeping the colour it had when
 * the glow started.
 */
using UnityEngine;
using System.Collections;

public class Minigame3DText : SpriteText
{
	protected Color _cachedColor;
	
	public bool IsEmpty
	{
		get { return Text == string.Empty; }
	}
	
	public bool IsActive
	{
		get { return renderer.enabled; }
	}
	
	protected void ActivateRenderer(bool bActive)
	{
		renderer.enabled = bActive;
	}
	
	public virtual void Show()
	{
		// Cancels any pending delayed dismiss, so the new text is not hidden by an older
		// Dismiss(delay).
		StopCoroutine("DismissWithDelay");
		if (IsEmpty) return;
		
		ActivateRenderer(true);
	}
	
	public virtual void Show(string message)
	{
		Text = message;
		Show();
	}
	
	public virtual void Dismiss()
	{
		Clear();
		// The text is cleared even when the renderer is already off.
		if (!IsActive) return;
		
		ActivateRenderer(false);
	}
	
	public virtual void Dismiss(float delay)
	{
		if (!IsActive) return;
		
		StartCoroutine("DismissWithDelay", delay);
	}
	
	IEnumerator DismissWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		Dismiss();
	}
	
	public virtual void Reset()
	{
		Clear();
	}
	
	public virtual void Glow()
	{	
		// Stopping first keeps two looping glow tweens from running at once.
		StopGlow();
		
		_cachedColor = Color;
		
		iTween.ValueTo(gameObject, iTween.Hash("name", "_glow_text", "from", 0.6f, "to", 1f, "time", 0.2f, "looptype", iTween.LoopType.pingPong, "onUpdate", new System.Action<object>((x) =>
		{
			SetColor( new Color(_cachedColor.r, _cachedColor.g, _cachedColor.b, (float)x ) );	    
		    }
		)));
	}
	
	public virtual void StopGlow()
	{
		iTween.Stop(gameObject, "_glow_text");
	}
	
	public virtual void Punch()
	{
		iTween.PunchScale(gameObject, Vector3.one * 0.3f, 1f);
	}
	
	public virtual void Clear()
	{
		Text = string.Empty;
	}
}
