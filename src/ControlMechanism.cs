using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base for shot control schemes. Every hook is an empty virtual, so a subclass overrides only the
/// events it handles.
/// </summary>
public class ControlMechanism : MonoBehaviour
{
	/**
	 * When the shot is enabled do something and maybe call a wrenman animation
	 */
	public virtual void ShotEnabled()
	{
		
	}
	
	/**
	 * If the shot is disabled we might need to stop a wrenman from playing an animation
	 */
	public virtual void ShotDisabled()
	{
		
	}
	
	/**
	 * If the tap n go control mechanisms needs to be reset or stopped.
	 */
	public virtual void Reset()
	{
		
	}

	/**
	 * To be used with stylus, maggie and helga
	 */
	public virtual void Kick()
	{
	}

	/// <summary>
	/// Touch hooks take every touch in that phase for the frame as one list.
	/// </summary>
	public virtual void TouchBegan( List<Touch> touches)
	{
	}

	public virtual void TouchMoved( List<Touch> touches)
	{
	}

	public virtual void TouchEnded( List<Touch> touches)
	{
	}	

	public virtual void TouchCanceled( List<Touch> touches)
	{
	}	
}
