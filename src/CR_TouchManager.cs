/*
 * Each frame, while active and with at least one touch, sorts the touches by phase into four fresh
 * lists. It then calls every registered listener with each non-empty list, in the order began,
 * moved, ended, cancelled. The listener list and the active flag are static, so they outlive any
 * one instance, and listeners can be added before an instance exists.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands each frame's touches to its listeners, as began, moved, ended and cancelled. While it is not
/// active, the touches go nowhere.
/// </summary>
public class CR_TouchManager : MonoBehaviour
{
	#region Members
	private static CR_TouchManager m_instance;
	private static List<ICRTouchListener> m_listeners = new List<ICRTouchListener>();
	private static bool m_isActive = true;
	#endregion

	#region Properties
	public static bool IsInitialized
	{
		get { return m_instance != null; }
	}

	public static bool IsActive
	{
		get { return m_isActive; }
		set { m_isActive = value; }
	}
	#endregion

	#region Unity methods
	void Awake()
	{
		m_instance = this;
	}

	void Update()
	{
		if (!m_isActive || Input.touchCount == 0)
			return;

		List<Touch> began = new List<Touch>(), moved = new List<Touch>(), ended = new List<Touch>(), canceled = new List<Touch>();
		foreach (Touch touch in Input.touches)
		{
			switch (touch.phase)
			{
				case TouchPhase.Began: began.Add(touch); break;
				// Stationary touches are reported as moved, so a finger held still still reaches
				// OnTouchMoved every frame.
				case TouchPhase.Moved: case TouchPhase.Stationary: moved.Add(touch); break;
				case TouchPhase.Ended: ended.Add(touch); break;
				case TouchPhase.Canceled: canceled.Add(touch); break;
			}
		}

		// Walking a copy lets a listener add or remove listeners from inside its callback without
		// breaking the loop.
		foreach (ICRTouchListener listener in m_listeners.ToArray())
		{
			if (began.Count > 0) listener.OnTouchBegan(began);
			if (moved.Count > 0) listener.OnTouchMoved(moved);
			if (ended.Count > 0) listener.OnTouchEnded(ended);
			if (canceled.Count > 0) listener.OnTouchCanceled(canceled);
		}
	}
	#endregion

	#region Listeners
	public static void AddListener(ICRTouchListener listener)
	{
		if (!m_listeners.Contains(listener))
			m_listeners.Add(listener);
	}

	public static void RemoveListener(ICRTouchListener listener)
	{
		m_listeners.Remove(listener);
	}
	#endregion
}
