/*
 * Serializable tuning for the passing grid: bonus chance, grid dimensions and start distance.
 */
using System;
using UnityEngine;

[Serializable]
public class BucketSetup
{
    public float multiplierChance;
    public int areaWidth = 5;
    public int areaDepth = 4;
    public float distance = 20f;
}
