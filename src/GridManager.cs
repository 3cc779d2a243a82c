using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The places where obstacles can stand: a grid of units around a centre. The centre-most free unit is
/// handed out first; a released unit is free again.
/// </summary>
public class GridManager
{
	#region Members
	private List<GridUnit> _units = new List<GridUnit>();
	private Vector3 _center;
	#endregion

	#region Constructors
	public GridManager() { }

	public GridManager(Vector3 center, int columns, int rows, float spacing)
	{
		_center = center;
		for (int x = 0; x < columns; x++)
		{
			for (int z = 0; z < rows; z++)
			{
				Vector3 offset = new Vector3((x - (columns - 1) * 0.5f) * spacing, 0f, (z - (rows - 1) * 0.5f) * spacing);
				_units.Add(new GridUnit(center + offset));
			}
		}
	}
	#endregion

	#region Functions
	public bool AreAllPositionsTaken()
	{
		return _units.TrueForAll(unit => unit.IsTaken);
	}

	public GridUnit GetCenterPositionInGrid()
	{
		GridUnit best = null;
		foreach (GridUnit unit in _units)
		{
			if (!unit.IsTaken && (best == null || Vector3.Distance(unit.WorldPosition, _center) < Vector3.Distance(best.WorldPosition, _center)))
				best = unit;
		}

		if (best != null)
			best.IsTaken = true;

		return best;
	}

	public void ReleaseGridUnit(GridUnit unit)
	{
		if (unit != null)
			unit.IsTaken = false;
	}
	#endregion
}
