/*
 * Ends the shot a delay after something enters the trigger, but only if that something is the
 * ball.
 */
using UnityEngine;
using System.Collections;

public class EndShotWithDelay : MonoBehaviour 
{
	public float delay = 0f;
	
	/// <summary>
	/// Shared by all instances, so a repeat entry by the same collider is ignored until a ball wait
	/// clears it.
	/// </summary>
	static Collider m_last_collider = null;
	
	public  void OnTriggerEnter(Collider other)
	{
		if( m_last_collider == other )
			return;
		
		m_last_collider = other;
		
		if( delay == 0f )
			delay = GameData.MinigameObject.CurrentMinigame.EndShotDelay;
		
		StartCoroutine( EndShot( delay , other.gameObject ) );
	}
	
	IEnumerator EndShot(float delay, GameObject other = null)
	{
		yield return new WaitForSeconds(delay);
		
		if( other == GameData.Ball.gameObject )
		{
			m_last_collider = null;
			
			GameData.MinigameObject.NextChance ();
		}
	}
}
