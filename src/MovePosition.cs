/*
 * Moves the object by m_DeltaPosition with an iTween MoveBy tween, started in Start unless
 * m_MoveAtStart is off, and can destroy the object afterwards.
 */
using UnityEngine;
using System.Collections;

public class MovePosition : MonoBehaviour
{
	private const string m_MoveName = "MovePosition";
	public float m_destroyAfter = 0f;

	public Vector3 m_DeltaPosition = Vector3.zero;
	
	public float m_MoveTime = 0.5f;
	
	public bool m_MoveAtStart = true;
	
	public iTween.LoopType m_LoopType = iTween.LoopType.pingPong;
	
	public iTween.EaseType m_EaseType = iTween.EaseType.linear;

	public void StartMoving()
	{
		iTween.MoveBy(gameObject, iTween.Hash("id",m_MoveName + gameObject.name,"time",m_MoveTime,"looptype", m_LoopType, "amount", m_DeltaPosition, "easetype", m_EaseType ));
		if (m_destroyAfter > 0f)
		{
			// Destruction waits one move time plus the extra delay, e.g. 0.5 + 1 gives 1.5
			// seconds, whatever the loop type.
			StartCoroutine(DestroyWithDelay(m_MoveTime + m_destroyAfter));
		}
	}
	
	public void StopMoving()
	{
		iTween.StopByName(gameObject, m_MoveName + gameObject.name, true);
	}
	
	// Use this for initialization
	void Start ()
	{
		if (m_MoveAtStart)
		{
			StartMoving();
		}
	}

	IEnumerator DestroyWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		Destroy(gameObject);
	}
}
