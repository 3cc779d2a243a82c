/*
 * Serializable set of prefabs and a looping sound that a bucket minigame spawns and plays.
 */
using UnityEngine;

[System.Serializable]
public class BucketMinigameData
{
	public Bucket 		bucketPrefab;
	public PassingTarget   targetPrefab;
	public FlyingTarget multiplierHoopPrefab;
	public FlyingTarget shieldPrefab; 
	public FlyingTarget timerPrefab;
	public FlyingTarget heartPrefab;
	public SFX              trainingOutdoorLoop;
}
