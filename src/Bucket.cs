using UnityEngine;

/// <summary>
/// A bucket of the passing drill: active or not, and how the ball in it scores (outer ring, inner ring,
/// the bucket or its sweet spot).
/// </summary>
public class Bucket : MonoBehaviour
{
	#region Members
	private bool _isActive;
	private BUCKET_CURRENT_SCORING _currentScoring = BUCKET_CURRENT_SCORING.NONE;
	#endregion

	#region Properties
	public bool IsActive
	{
		get { return _isActive; }
	}

	public BUCKET_CURRENT_SCORING CurrentScoring
	{
		get { return _currentScoring; }
		set { _currentScoring = value; }
	}
	#endregion

	#region Functions
	public void ActivateBucket(bool bActive)
	{
		_isActive = bActive;
		_currentScoring = BUCKET_CURRENT_SCORING.NONE;

		renderer.enabled = bActive;
	}
	#endregion
}
