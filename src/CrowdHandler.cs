using UnityEngine;

/// <summary>
/// A stadium's crowd: taken away for an empty stadium, or flashing cameras for a full one.
/// </summary>
public class CrowdHandler : MonoBehaviour
{
	#region Members
	[SerializeField]
	private GameObject _crowd;

	private GameObject _cameraFlash;
	private float _cameraFlashDelay;
	#endregion

	#region Functions
	public void DestroyCrowd()
	{
		if (_crowd != null)
			Destroy(_crowd);
	}

	public void SetCameraFlash(GameObject cameraFlash, float delay)
	{
		_cameraFlash = cameraFlash;
		_cameraFlashDelay = delay;
	}
	#endregion
}
