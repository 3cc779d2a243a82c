using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The passing drill: targets lie on a grid of the pitch; a pass that lands in one scores by where the
/// target lies and how near its centre the ball lands, times the multiplier. Power-ups fly between the
/// player and the targets.
/// </summary>
[Serializable]
public class MinigamePassing : MinigameChallenge
{
	#region Members
	private const float PASS_HEIGHT = 0.5f;

	[SerializeField]
	private List<PassingLevel> _levels = new List<PassingLevel>();
	private PassingLevel _currentLevel;
	private int _currentLevelIndex = -1;
	#endregion

	#region Constructor
	public MinigamePassing()
	{
		m_type = MINIGAME_TYPE.PASSING;
	}
	#endregion

	#region Properties
	public override Vector3 TargetPosition
	{
		get
		{
			// The aim point is the middle of the level's distance range: 20 to 50 gives 35. With
			// no level yet it is 30.
			float distance = _currentLevel != null ? (_currentLevel.MinDistanceRange + _currentLevel.MaxDistanceRange) * 0.5f : 30f;
			return new Vector3(distance, 0f, 0f);
		}
	}
	#endregion

	#region Minigame methods
	protected override void Start()
	{
		// The event is static, so removing the handler first stops a second Start from adding it
		// twice and scoring each hit twice.
		PassingTarget.TargetHitEvent -= HandleTargetHit;
		PassingTarget.TargetHitEvent += HandleTargetHit;
		_currentLevelIndex = -1;
		_currentLevel = null;
	}

	public override void Finish()
	{
		PassingTarget.TargetHitEvent -= HandleTargetHit;
	}

	public override void Reset()
	{
		base.Reset();
		PassingTarget.TargetHitEvent -= HandleTargetHit;
		foreach (PassingLevel level in _levels)
			level.Reset();
		_currentLevel = null;
		_currentLevelIndex = -1;
	}

	public override GameLevel CurrentLevel()
	{
		return _currentLevel;
	}

	public override Vector3 GenerateShootingPosition()
	{
		PlayerPosition = Vector3.zero;
		return PlayerPosition;
	}

	// Once the ball is back at the player's spot: the pass just made took its round of the level, whose
	// power-ups come between the spot and the targets; a level whose targets are all hit, or whose rounds
	// are used up, gives way to the next.
	protected override void GenerateTarget()
	{
		if (_currentLevel != null)
			_currentLevel.UpdateLevel();
		if (_currentLevel == null || _currentLevel.AllBucketsHit() || (_currentLevel.IsRoundBased && _currentLevel.AvailableRounds <= 0))
			NextLevel();

		CheckRoundsSystem();
	}

	private void NextLevel()
	{
		if (_currentLevel != null)
		{
			_currentLevel.Finish();
			// a round-based level that was not passed ends the drill
			if (_currentLevel.IsRoundBased && !_currentLevel.CanPassNextRound)
			{
				GameData.MinigameObject.EndMinigame();
				return;
			}
		}

		// m_difficultyManager is read below whichever way the index is chosen, so it must be set
		// even when the drill is not difficulty based.
		_currentLevelIndex = IsDifficultyBased ? m_difficultyManager.NextLevelIndex() : _currentLevelIndex + 1;
		if (_currentLevelIndex < 0 || _currentLevelIndex >= _levels.Count || m_difficultyManager.IsReadyToEnd)
		{
			GameData.MinigameObject.EndMinigame();
			return;
		}

		_currentLevel = _levels[_currentLevelIndex];
		_currentLevel.IndexID = _currentLevelIndex;
		_currentLevel.Init();
		AddRoundTries(_currentLevel);
		DisplayInstructions(_currentLevelIndex, _currentLevelIndex == _levels.Count - 1);
	}

	private void HandleTargetHit(PassingTarget target)
	{
		if (_currentLevel == null)
			return;

		// For example, a 100-point target with multiplier 3 and a blast multiplier of 2 adds 600.
		AddScore(target.Score * CurrentMultiplier * CurrentBlastPhaseMultiplier(), false, true);
		_currentLevel.CurrentHits++;
		_currentLevel.TargetCleanup(target);
		OnValidHit();
	}

	public override float BallShootingHeight(float flickLength)
	{
		return PASS_HEIGHT;
	}

	// The pass lands where the flick's length sends it, from the nearest row of targets to the farthest.
	public override float BallShootingSpeed(float flickLength, float currentHeight)
	{
		float near = _currentLevel != null ? _currentLevel.MinDistanceRange : 20f;
		float far = _currentLevel != null ? _currentLevel.MaxDistanceRange : 50f;
		// InverseLerp clamps, so a flick of three quarters of the screen height or more reaches
		// the far row. On a 960-pixel screen a 360-pixel flick lands at 35 in a 20 to 50 range.
		float distance = Mathf.Lerp(near, far, Mathf.InverseLerp(0f, Screen.height * 0.75f, flickLength));
		// a ball launched along (d.x, h, d.z) * v lands after 2*h*v/g having run v*|d| (|d| = 1)
		return Mathf.Sqrt(distance * Physics.gravity.magnitude / (2f * currentHeight));
	}

	public override float MaxShootAngle()
	{
		return 50f;
	}

	// The pass ends once, 1.5 s after it lands: the drill's guard keeps the ball's stop from ending it again.
	public override void BallFirstCollision(Collision collision)
	{
		if (Minigame.NextChanceCalled)
			return;
		// The flag is set before NextChance, so any later collision of this pass returns above.
		Minigame.NextChanceCalled = true;
		NextChance(1.5f);
	}
	#endregion

	#region Save - Load
	protected override void LoadParameter(string key, string value)
	{
		string[] values = value.Split(';');
		for (int i = _levels.Count; i < values.Length && key.StartsWith("levels_"); i++)
			_levels.Add(new PassingLevel());

		for (int i = 0; i < values.Length && key.StartsWith("levels_"); i++)
		{
			PassingLevel level = _levels[i];
			string v = values[i];
			switch (key)
			{
				// An unknown levels_ key logs and returns at its first value, after the list has
				// already grown.
				case "levels_difficulty": level.difficultyLevel = (DIFFICULTY)int.Parse(v); break;
				case "levels_rounds": level._settings.rounds = int.Parse(v); break;
				case "levels_round_targets": level._settings.roundTargets = int.Parse(v); break;
				case "levels_success_hits": level._settings.successHits = int.Parse(v); break;
				// The split on ';' comes first, so this text comes back whole only if EscapeText
				// kept its ';' out of the joined value.
				case "levels_success_text": level._settings.roundInformation = UnescapeText(v); break;
				// Invariant culture here and in WriteParameters keeps "2.5" readable in locales
				// that write a decimal comma.
				case "levels_distance": level.bucketsSetup.distance = float.Parse(v, CultureInfo.InvariantCulture); break;
				case "levels_area_width": level.bucketsSetup.areaWidth = int.Parse(v); break;
				case "levels_area_depth": level.bucketsSetup.areaDepth = int.Parse(v); break;
				case "levels_multiplier_chance": level.bucketsSetup.multiplierChance = float.Parse(v, CultureInfo.InvariantCulture); break;
				default: Debug.LogError("Unrecognize parameter: " + key); return;
			}
		}
	}

	protected override void WriteParameters(Dictionary<string, object> json_dictionary)
	{
		if (_levels.Count == 0)
			return;

		json_dictionary.Add("levels_difficulty", Join(l => ((int)l.difficultyLevel).ToString()));
		json_dictionary.Add("levels_rounds", Join(l => l._settings.rounds.ToString()));
		json_dictionary.Add("levels_round_targets", Join(l => l._settings.roundTargets.ToString()));
		json_dictionary.Add("levels_success_hits", Join(l => l._settings.successHits.ToString()));
		json_dictionary.Add("levels_success_text", Join(l => EscapeText(l._settings.roundInformation)));
		json_dictionary.Add("levels_distance", Join(l => l.bucketsSetup.distance.ToString(CultureInfo.InvariantCulture)));
		json_dictionary.Add("levels_area_width", Join(l => l.bucketsSetup.areaWidth.ToString()));
		json_dictionary.Add("levels_area_depth", Join(l => l.bucketsSetup.areaDepth.ToString()));
		json_dictionary.Add("levels_multiplier_chance", Join(l => l.bucketsSetup.multiplierChance.ToString(CultureInfo.InvariantCulture)));
	}

	private string Join(Func<PassingLevel, string> part)
	{
		// Value i of every key belongs to level i, so every key must be joined from the same list
		// in the same order.
		return string.Join(";", _levels.ConvertAll(l => part(l)).ToArray());
	}
	#endregion
}
