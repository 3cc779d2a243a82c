/*
 * Serializable bundle of the wall, bucket and shooting minigame data fields.
 */
using UnityEngine;

[System.Serializable]
public class MinigameData
{
    public WallMinigameData m_wall_data;
    public BucketMinigameData m_bucketData;
    public ShootingMinigameData m_shootingData;    
}
