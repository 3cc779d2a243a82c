/*
 * Serializable per-level values: distance, position range, steps backwards, round and hit
 * criteria, and an information string that defaults to empty.
 */
using UnityEngine;

[System.Serializable]
public class LevelSettings
{    
    public float distance;
    public float positionRange;
    public PLAYER_STEPS stepsBackwards;
    public bool resetDirection;

    //Success criteria
    public int rounds;
    public int roundTargets;
    public int successHits;

    //Misc
    public string roundInformation = string.Empty;
}
