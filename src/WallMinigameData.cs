using System;
using UnityEngine;

/// <summary>
/// Wall minigame data. Contains all the information for a wall collision challenge.
/// </summary>
[Serializable]
public class WallMinigameData
{
    /// <summary>
    /// Serializable, so Unity stores these references along with the object that owns it.
    /// </summary>
    public GameObject wallPrefab;
    public GameObject implosionPrefab;
    public GameObject postPrefab;
    public PackedSprite lightR;
    public PackedSprite lightL;
}
