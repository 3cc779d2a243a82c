using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Receives the frame's touches from the CR_TouchManager, by phase.
/// </summary>
public interface ICRTouchListener
{
	void OnTouchBegan(List<Touch> touches);
	void OnTouchMoved(List<Touch> touches);
	void OnTouchEnded(List<Touch> touches);
	void OnTouchCanceled(List<Touch> touches);
}
