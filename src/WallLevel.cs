using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One level of a wall drill: the targets it puts on the wall, its tutorial step and the width of wall
/// that its targets may take. A round-based level puts its round's targets up each round.
/// </summary>
[Serializable]
public class WallLevel : GameLevel
{
	#region Members
	public List<WallTargetSettings> targets = new List<WallTargetSettings>();
	public Tutorial tutorial = new Tutorial();
	public float _targetsRange;

	private bool _tutorialPassed;
	#endregion

	#region Properties
	public float TargetsRange
	{
		get { return _targetsRange; }
		set { _targetsRange = value; }
	}

	public bool TutorialPassed
	{
		get { return _tutorialPassed; }
		set { _tutorialPassed = value; }
	}
	#endregion

	#region Functions
	// The level starts: all its targets, or the first round's.
	public List<WallTargetSettings> TargetsToSpawn()
	{
		InitialSetup();
		return IsRoundBased ? NextRoundTargets() : targets;
	}

	// A round's targets: as many as the level's round takes (all when it names none), taken in turn.
	public List<WallTargetSettings> NextRoundTargets()
	{
		_availableRounds--;
		int count = _settings.roundTargets > 0 ? Mathf.Min(_settings.roundTargets, targets.Count) : targets.Count;
		List<WallTargetSettings> round = new List<WallTargetSettings>();
		for (int i = 0; i < count; i++)
			round.Add(targets[(CurrentTries * count + i) % targets.Count]);
		return round;
	}

	public override void Reset()
	{
		base.Reset();
		_tutorialPassed = false;
	}
	#endregion
}
