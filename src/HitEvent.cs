using UnityEngine;

/// <summary>
/// Something that reacts when the ball meets its trigger: OnActionEnter, OnActionExit and OnActionStay
/// follow the trigger's messages. A valid hit is remembered until Reset.
/// </summary>
public class HitEvent : MonoBehaviour
{
	#region Members
	protected int _num_hits;
	private bool _wasHit;
	#endregion

	#region Properties
	public bool WasHit
	{
		get { return _wasHit; }
	}

	public int HitCount
	{
		get { return _num_hits; }
	}
	#endregion

	#region Unity methods
	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("ball"))
			OnActionEnter(other);
	}

	void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("ball"))
			OnActionExit(other);
	}

	void OnTriggerStay(Collider other)
	{
		if (other.CompareTag("ball"))
			OnActionStay(other);
	}
	#endregion

	#region Functions
	protected virtual void OnActionEnter(Collider other) { }
	protected virtual void OnActionExit(Collider other) { }
	protected virtual void OnActionStay(Collider other) { }

	protected void ValidHit()
	{
		_wasHit = true;
	}

	public virtual void Reset()
	{
		_wasHit = false;
	}
	#endregion
}
