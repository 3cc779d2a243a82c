using UnityEngine;

using System.Runtime;				// TJC added

public enum iPhoneOrientation {
	/// <summary>
	/// Starts at 1, so a zero default matches no named orientation.
	/// </summary>
	Unknown = 1,
	Portrait,
	PortraitUpsideDown,
	LandscapeLeft,
	LandscapeRight,
	FaceUp,
	FaceDown
}

public enum iPhoneTouchPhase {
	/// <summary>
	/// Likewise, a zero-filled touch has no valid phase.
	/// </summary>
	Began = 1,
    Moved,
    Stationary,
    Ended,
    Canceled
};

// Touch structure used to return touch information back to Unity scripts from the iOS at runtime. 
// The definitions for this structure has to exactly match the definitions inside TouchCatcher.mm
public struct iPhoneTouch {
	public int			fingerId;
	public Vector2		position;
	public Vector2		positionDelta;
	public float		timeDelta;
	public int			tapCount;
	public iPhoneTouchPhase		phase;
}
