/*
 * Holds the chosen local position axes at their Start values by overwriting them every Update, so
 * movement on those axes from other code or animation is undone each frame while the other axes
 * move freely.
 */
using UnityEngine;

public class LockPosition : MonoBehaviour 
{
	[SerializeField]
	private bool _x;
	
	[SerializeField]
	private bool _y;
	
	[SerializeField]
	private bool _z;

	private Transform _cachedTransform;
	private float _positionX;
	private float _positionY;
	private float _positionZ;
	
	// Use this for initialization
	void Start () 
	{
		// The locked values are read only here, so a later change to the local position is not
		// picked up.
		_cachedTransform = transform;

		_positionX = transform.localPosition.x;
		_positionY = transform.localPosition.y;
		_positionZ = transform.localPosition.z;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(_x)
		{
			_cachedTransform.localPosition = new Vector3(_positionX, _cachedTransform.localPosition.y, _cachedTransform.localPosition.z);
		}

		if(_y)
		{
			_cachedTransform.localPosition = new Vector3(_cachedTransform.localPosition.x, _positionY, _cachedTransform.localPosition.z);
		}

		if(_z)
		{
			_cachedTransform.localPosition = new Vector3(_cachedTransform.localPosition.x, _cachedTransform.localPosition.y, _positionZ);
		}
	}
}
