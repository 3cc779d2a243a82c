using UnityEngine;

/// <summary>
/// One place of a GridManager's grid, taken by an obstacle or free.
/// </summary>
public class GridUnit
{
	#region Members
	private Vector3 _worldPosition;
	private bool _isTaken;
	#endregion

	#region Properties
	public Vector3 WorldPosition
	{
		get { return _worldPosition; }
	}

	public bool IsTaken
	{
		get { return _isTaken; }
		set { _isTaken = value; }
	}
	#endregion

	public GridUnit() { }

	public GridUnit(Vector3 worldPosition)
	{
		_worldPosition = worldPosition;
	}
}
