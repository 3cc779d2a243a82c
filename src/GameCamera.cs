/*
 * Registers itself with the GameData hub on Awake and remembers its starting pose, which
 * ResetPosition restores. SmoothFollow and SmoothLookAt only set targets. LateUpdate then eases
 * the position toward a point behind and above the followed transform and eases the rotation
 * toward the look point, every frame until ResetPosition clears them.
 */
using UnityEngine;

/// <summary>
/// The drill's camera: it looks down the pitch from behind the player, follows the ball in flight when a
/// drill asks, blurs behind the menus and shows the loading logo.
/// </summary>
[RequireComponent(typeof(Camera))]
public class GameCamera : MonoBehaviour
{
	#region Members
	[SerializeField]
	private GameObject _blurPlane;
	[SerializeField]
	private GameObject _loadingLogo;

	private Vector3 _startPosition;
	private Quaternion _startRotation;
	private float _startFieldOfView;

	private Transform _followTarget;
	private float _followDistance;
	private float _followHeight;
	private Vector3 _followOffset;
	private bool _hasLookPoint;
	private bool _lookAtFollowTarget;
	private Vector3 _lookPoint;
	private float _lookSpeed;
	#endregion

	#region Unity methods
	void Awake()
	{
		GameData.CheckInstance();
		GameData.GameCamera = this;
		GameData.CameraTransform = transform;

		_startPosition = transform.position;
		_startRotation = transform.rotation;
		_startFieldOfView = camera.fieldOfView;
	}

	void LateUpdate()
	{
		if (_followTarget != null)
		{
			// The point lies distance units back along the camera's own facing, so the camera
			// keeps its heading instead of turning with the ball; the height is added to the
			// target's own height.
			Vector3 back = _followTarget.position - transform.forward * _followDistance;
			Vector3 wanted = new Vector3(back.x, _followTarget.position.y + _followHeight, back.z) + _followOffset;
			// The factor is Time.deltaTime*5, about 0.08 at 60 fps, so each frame closes roughly
			// 8% of the gap; it shrinks in slow motion and is zero while paused.
			transform.position = Vector3.Lerp(transform.position, wanted, Time.deltaTime * 5f);
		}

		if (_lookAtFollowTarget && _followTarget != null)
			_lookPoint = _followTarget.position;
		if (_hasLookPoint)
		{
			Quaternion wanted = Quaternion.LookRotation(_lookPoint - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation, wanted, Time.deltaTime * _lookSpeed);
		}
	}
	#endregion

	#region Functions
	public void BlurCamera()
	{
		_blurPlane.SetActive(true);
	}

	public void RemoveBlur()
	{
		_blurPlane.SetActive(false);
	}

	public void EnableLoadingLogo(bool bEnable)
	{
		_loadingLogo.SetActive(bEnable);
	}

	public void LookAt(Vector3 point)
	{
		transform.LookAt(point);
		// Storing the new rotation means ResetPosition returns to this view, not to the one
		// captured in Awake.
		_startRotation = transform.rotation;
	}

	public void SetFieldOfView(float fieldOfView)
	{
		camera.fieldOfView = fieldOfView;
	}

	public void SmoothFollow(Transform target, float distance, float height, bool lookAtTarget, Vector3 offset)
	{
		_followTarget = target;
		_followDistance = distance;
		_followHeight = height;
		_followOffset = offset;
		_lookAtFollowTarget = lookAtTarget;
		if (lookAtTarget)
			SmoothLookAt(target.position, 4f);
	}

	public void SmoothLookAt(Vector3 point, float speed)
	{
		_hasLookPoint = true;
		_lookPoint = point;
		_lookSpeed = speed;
	}

	// Back behind the player for the next shot.
	public void ResetPosition()
	{
		_followTarget = null;
		_hasLookPoint = false;
		transform.position = _startPosition;
		transform.rotation = _startRotation;
		camera.fieldOfView = _startFieldOfView;
	}
	#endregion
}
