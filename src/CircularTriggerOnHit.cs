using UnityEngine;

/// <summary>
/// A round target: the ball that meets its trigger within the radius of its centre hits it, the
/// nearer the centre the more accurate (1 at the centre, 0 at the rim).
/// </summary>
public class CircularTriggerOnHit : HitEvent
{
	#region Members
	[SerializeField]
	protected float _radius = 1f;

	protected Vector3 _hitPosition;
	protected float _accuracy;
	private bool _isActive = true;
	#endregion

	#region Properties
	public Vector3 HitPosition
	{
		get { return _hitPosition; }
	}

	public float Accuracy
	{
		get { return _accuracy; }
	}

	public bool IsActive
	{
		get { return _isActive; }
		set { _isActive = value; }
	}
	#endregion

	#region Functions
	protected override void OnActionEnter(Collider other)
	{
		if (!_isActive || WasHit)
			return;

		// where the ball crosses the target's face
		Vector3 local = transform.InverseTransformPoint(other.transform.position);
		Vector3 scale = transform.lossyScale;
		Vector2 offset = new Vector2(local.x * scale.x, local.y * scale.y);
		float distance = offset.magnitude;
		if (distance > _radius)
			return;

		_hitPosition = transform.TransformPoint(new Vector3(local.x, local.y, 0f));
		_accuracy = _radius > 0f ? Mathf.Clamp01(1f - distance / _radius) : 1f;
		EnteredCircle(other);
	}

	protected virtual void EnteredCircle(Collider other)
	{
		_num_hits++;
	}

	public override void Reset()
	{
		base.Reset();
		_isActive = true;
		_accuracy = 0f;
		_hitPosition = Vector3.zero;
	}
	#endregion
}
