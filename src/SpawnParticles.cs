/*
 * Instantiates the particle prefab at this object's position plus m_spawnOffset when a hit enters
 * or EmitParticles is called. The newest instance is kept in CurrentParticles and, with
 * _autoDestroy set, destroyed after _destroyDelay seconds.
 */
using UnityEngine;

/// <summary>
/// This script will spawn particles upon entry someOther thing.
/// </summary>

public class SpawnParticles : HitEvent
{
	public GameObject particlesPrefab;
	
	[SerializeField]
	private bool _autoDestroy;
	
	[SerializeField]
	private float _destroyDelay;
	
	public Vector3 m_spawnOffset;
	
	private GameObject _currentParticles;
	
	public GameObject CurrentParticles
	{
		get { return _currentParticles; }
	}

	protected override void OnActionEnter (UnityEngine.Collider other)
	{
		if(particlesPrefab == null)
		{
			Debug.LogError("No particles prefab has been assigned to " + name);
			return;
		}
		Spawn();
	}
	
	public void EmitParticles()
	{
		Spawn();
	}
	
	private void Spawn()
	{
		_currentParticles = (GameObject) Instantiate(particlesPrefab, transform.position + m_spawnOffset, Quaternion.identity);
		// Counts every spawn, whether it came from a hit or from EmitParticles.
		_num_hits++;

		if(_currentParticles != null && _autoDestroy)
		{
			Destroy(_currentParticles.gameObject, _destroyDelay);
		}
	}
}
