/*
 * Plays an animation when the hit phase chosen in fireEvent occurs, ignoring the other phases.
 */
using UnityEngine;

/// <summary>
/// This script will play an animation upon hit.
/// </summary>

public class PlayAnimOnHit : HitEvent
{
	public TRIGGER_TYPE fireEvent;
	public Animation animationEvent;
	public string clipName;
	
	protected override void OnActionEnter (Collider other)
	{
		FireEvent(TRIGGER_TYPE.ON_ENTER);
	}
	
	protected override void OnActionExit(Collider other)
	{
		FireEvent(TRIGGER_TYPE.ON_EXIT);
	}
	
	protected override void OnActionStay (Collider other)
	{
		FireEvent(TRIGGER_TYPE.ON_STAY);
	}
	
	protected virtual void FireEvent(TRIGGER_TYPE callingFrom)
	{
		if(callingFrom == fireEvent)
		{
			if(animationEvent == null)
			{
				// Falls back to the Animation on this object the first time one is needed and
				// keeps it for later hits.
				animationEvent = GetComponent<Animation>();
			}
			// An empty clip name plays the default clip instead of a named one.
			if(clipName.Equals(string.Empty))
			{
				animationEvent.Play();
			}
			else
			{
				animationEvent.Play(clipName);
			}
		}
	}
}
