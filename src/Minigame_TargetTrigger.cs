/*
 * Hit detector for minigame targets: a trigger entry or a solid collision by a ball-tagged object
 * or another target trigger calls OnAction. OnAction reports the hit to the minigame object and
 * plays an optional sound, and subclasses can override it.
 */
using UnityEngine;

public class Minigame_TargetTrigger : MonoBehaviour
{
	private GameObject m_obj_hit;
	
	public int m_ID = -1;

	public bool m_single_hit;

	private int num_hits;

	public SFX m_hit_noise;
	
	public int ID
	{
		get{return m_ID;}
		set{m_ID = value;}
	}
	
	public bool	SingleHit
	{
		get{return m_single_hit;}
		set{m_single_hit = value;}
	}
	
	public virtual void	OnTriggerEnter(Collider other)
	{
		// With SingleHit set, further hits are ignored once ValidHit has been called; num_hits
		// grows only through ValidHit, so the minigame decides which hits count.
		if (!SingleHit || (num_hits == 0))
		{
			if (enabled && m_obj_hit != other.gameObject)
			{
				if (other.CompareTag("ball") || other.gameObject.GetComponent<Minigame_TargetTrigger>() != null)
				{
					m_obj_hit = other.gameObject;
					
					OnAction();
				}
			}
		}
	}
	/// <summary>
	/// Same checks as the trigger path, so a target reacts whether its collider is a trigger or
	/// solid.
	/// </summary>
	public virtual void	OnCollisionEnter(Collision other)
	{
		if (!SingleHit || (num_hits == 0))
		{
			if (enabled && m_obj_hit != other.gameObject)
			{
				if (other.gameObject.CompareTag("ball") || other.gameObject.GetComponent<Minigame_TargetTrigger>() != null)
				{
					m_obj_hit = other.gameObject;
					
					OnAction();
				}
			}
		}
	}
	
	protected virtual void	OnAction()
	{
		GameData.MinigameObject.TargetHit(this);
		
		if (m_hit_noise.audioClip != null)
			AudioManager.PlaySFX(m_hit_noise, 0f);
	}

	public void ValidHit()
	{
		num_hits++;
	}
}
