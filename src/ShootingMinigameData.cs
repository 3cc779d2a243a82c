/*
 * Spawns the shooting minigame's targets and celebration effects from serialized prefabs.
 * InstantiateTarget copies the first listed prefab whose Identifier matches the id, and the three
 * celebration methods all go through CelebrateAt, which places an unrotated copy at the given
 * point and schedules its removal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shooting minigame data: the targets' prefabs, the 3D text, the hit sound and the celebrations.
/// </summary>
[Serializable]
public class ShootingMinigameData
{
	public List<ShootingTarget> targetPrefabs = new List<ShootingTarget>();
	public Shooting3DText Text3DPrefab;
	public SFX HitSound;
	public GameObject goalCelebrationPrefab;
	public GameObject flameCelebrationPrefab;
	public GameObject superCelebrationPrefab;
	public float celebrationTime = 2f;

	public GameObject InstantiateTarget(ShootingTarget.ID id)
	{
		ShootingTarget prefab = targetPrefabs.Find(target => target.Identifier == id);
		if (prefab == null)
		{
			// With no matching prefab the miss is logged and the caller receives null instead of
			// an object.
			Debug.LogError("No target prefab for " + id);
			return null;
		}
		return (GameObject)UnityEngine.Object.Instantiate(prefab.gameObject);
	}

	public void CelebrateGoalAt(Vector3 position)
	{
		CelebrateAt(goalCelebrationPrefab, position);
	}

	public void FlameCelebrationAt(Vector3 position)
	{
		CelebrateAt(flameCelebrationPrefab, position);
	}

	public void SuperCelebrationAt(Vector3 position)
	{
		CelebrateAt(superCelebrationPrefab, position);
	}

	private void CelebrateAt(GameObject prefab, Vector3 position)
	{
		// An unassigned celebration prefab is skipped, so nothing spawns and no error is raised.
		if (prefab == null)
			return;

		GameObject celebration = (GameObject)UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);
		// The copy is removed celebrationTime seconds later, 2 by default.
		UnityEngine.Object.Destroy(celebration, celebrationTime);
	}
}
