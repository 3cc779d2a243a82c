/*
 * One cell of the passing grid, with a flag marking it as occupied.
 */
using UnityEngine;

public class GridSpawnPos
{
    public Vector2 position;
    public bool isTaken;
}
