/*
 * Runs a shooting challenge in which the player kicks from a point in front of a goal mouth at x =
 * 52 and scores by hitting moving targets or by scoring a plain goal. Its levels come from
 * semicolon-separated parameters: LoadParameter and LoadNestedParameter build the levels, and
 * WriteParameters writes them back in the same format. Start subscribes to the goal-entered and
 * target-hit events and picks the first level, while Reset and Finish unsubscribe. For each shot,
 * GenerateShootingChance clears the per-shot flags, GenerateShootingPosition starts or advances
 * the level and places the player, the two hit handlers gather score and accuracy, and MinigameEnd
 * decides what the player loses. Round-based levels only let the player advance while the average
 * accuracy reaches the level's Accuracy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Minigame shooting.
/// </summary>
[Serializable]
public class MinigameShooting : MinigameChallenge
{
    /* CONSTANTS */

    /// <summary>
    /// Distance between the pitch's half line and the goal mouth.
    /// </summary>
    public const float MIDPOINT_TO_TARGET = 52f;
    /// <summary>
    /// Maximum distance of the player to the ball when he is about to shoot.
    /// </summary>
    public const float MAX_SHOOT_DISTANCE = 40f;
    /// <summary>
    /// Minimum distance of the player to the ball when he is about to shoot.
    /// </summary>
    public const float MIN_SHOOT_DISTANCE = 25f;
    /// <summary>
    /// Maximum distance of the player from center when he is about to shoot.
    /// </summary>
    public const float MAX_SHOOTING_OFFSET = 25f;

    /* MEMBER VARIABLES */
    [SerializeField]
    private List<ShootLevel> _levels = new List<ShootLevel>();
    /* DEBUGGING */
    [SerializeField] private int _levelDebug = 0;
    /// <summary>
    /// The level being played, which CurrentLevel() returns; NextLevel replaces it.
    /// </summary>
    private ShootLevel _currentLevel;
    /// <summary>
    /// Set by NextLevel just before it advances, so that the outgoing level can be finished if the
    /// minigame ends there.
    /// </summary>
    private ShootLevel _previousLevel;

    /// <summary>
    /// Base points for a goal that earned no target points; HandleGoalEntered multiplies it by the
    /// current multiplier.
    /// </summary>
    private int _goalScore = 100;

    /// <summary>
    /// Created once in Start from the prefab and reused for the rest of the minigame.
    /// </summary>
    private Shooting3DText _text3D;
    /// <summary>
    /// Target points earned during the current shot, cleared by GenerateShootingChance; when it is
    /// above zero, a goal pays this sum instead of the goal score.
    /// </summary>
    private int _acumulatedScore = 0;
    /// <summary>
    /// Accuracy of the last points target hit in this shot (0 if none); MinigameEnd compares it
    /// with 0.895.
    /// </summary>
    private float _accuracy;
    /// <summary>
    /// Where the goal celebration plays: the last points-target hit, or otherwise the goal's own
    /// hit position.
    /// </summary>
    private Vector3 _celebPosition;
    /// <summary>
    /// Set by any target hit during the shot, and used by OnShootEnd, MinigameEnd and the "TARGET
    /// MISSED" text.
    /// </summary>
    private bool _targetHit;
    private bool _goalEntered;
    /// <summary>
    /// HandleTargetHit sets this to true and clears it only for POINTS targets, so it reflects the
    /// type of the last target hit this shot.
    /// </summary>
    private bool _bonusHit;
    /// <summary>
    /// Mean of _accuracyList, cached by the AccuracyAverage setter.
    /// </summary>
    private float _accuracyAverage;
    /// <summary>
    /// One clamped accuracy sample per points-target hit; ResetAccuracy clears it when a
    /// round-based level starts.
    /// </summary>
    private List<float> _accuracyList = new List<float>();

    /* CONSTRUCTOR */
    public MinigameShooting() : base()
    {
        // Tags the challenge type for the base class.
        m_type = MINIGAME_TYPE.SHOOTING;
    }

    /* PROPERTIES */

    public override Vector3 TargetPosition
    {
        get
        {
            // The goal mouth lies on the x axis, MIDPOINT_TO_TARGET from the half line; players
            // stand at smaller x values.
            return new Vector3(MIDPOINT_TO_TARGET, 0.0f, 0.0f);
        }
    }

    public override bool DollyEffectActive
    {
        get
        {
            return true;
        }
    }

    public override float CameraFollowDistance
    {
        get
        {
            // Puts the camera 65% of the way from the player to the goal along x; with the player
            // at x = 22 this gives (52 − 22) × 0.65 + 22 = 41.5.
            return ((TargetPosition.x - PlayerPosition.x) * 0.65f) + PlayerPosition.x;
        }
    }

    public override float EndShotBallSpeed
    {
        get
        {
            return 1f;
        }
    }

    public override float MaxFlickForCurl
    {
        get
        {
            // The horizontal flick length at which CurlAppliedWithDelta reaches its maximum curl.
            return Screen.width * 0.1f;
        }
    }

    public override bool UseDefaultStreakCounterIncrement
    {
        get
        {
            // False because HandleTargetHit increments the streak counter itself, and only on
            // target hits.
            return false;
        }
    }

    protected override int BlastPhaseTrigger
    {
        get
        {
            return 5;
        }
    }

    private bool NextLevelAvailable
    {
        get
        {
            // True while the current level is not the last one in _levels.
            return _levels.IndexOf((ShootLevel)CurrentLevel()) < _levels.Count - 1;
        }
    }

    private Shooting3DText Text3D
    {
        get
        {
            return _text3D;
        }
    }

    public bool HitPointsTarget
    {
        get
        {
            // True only when the last target hit this shot was a POINTS target.
            return _targetHit && !_bonusHit;
        }
    }

    private ShootLevel CurrentShootLevel
    {
        get
        {
            return _currentLevel;
        }
    }

    public float AccuracyAverage
    {
        get
        {
            return _accuracyAverage;
        }
        // Assigning a value adds a sample, clamped to 0..1, and recomputes the mean of all
        // samples; reading returns that cached mean. For example, setting 0.8 and then 1.3 stores
        // 0.8 and 1.0, so the mean becomes 0.9.
        set
        {
            _accuracyList.Add(Mathf.Clamp01(value));
            float total = 0;
            foreach (float accuracy in _accuracyList)
            {
                total += accuracy;
            }

            if (_accuracyList.Count > 0)
            {
                _accuracyAverage = total / _accuracyList.Count;
            }
            else
            {
                _accuracyAverage = 0f;
            }
        }
    }

    private bool CanProgressLevel
    {
        get
        {
            // A round-based level needs its average accuracy to be at least the level's Accuracy
            // (for example, 0.65 against 0.7 fails); any other level always allows progress.
            if (CurrentShootLevel.IsRoundBased)
            {
                return CurrentShootLevel.Accuracy <= AccuracyAverage;
            }
            return true;
        }
    }

    /* METHODS */

    protected override void Start()
    {
        // Reset and Finish remove these handlers again.
        GoalTrigger.GoalEntered += HandleGoalEntered;
        SpriteTarget.TargetHit += HandleTargetHit;
        //set the dolly's target
        DollyEffect.Instance.SetTargetPosition(TargetPosition + (Vector3.right * 5f));

        // Keeps the inspector debug index inside the level list.
        _levelDebug = Mathf.Clamp(_levelDebug, 0, _levels.Count - 1);

        // The difficulty manager has to receive the level list before NextLevelIndex is called on
        // the next line.
        m_difficultyManager.SetLevelList(_levels.Cast<GameLevel>().ToList());
        // Difficulty-based games let the manager choose the first level; otherwise the debug index
        // is used.
        int index = IsDifficultyBased ? m_difficultyManager.NextLevelIndex() : _levelDebug;

        _currentLevel = _levels[index];

        // Starts the challenge with no wall in place.
        ObstacleManager.Instance.RemoveWall();

        // The 3D text is created only the first time, floating 3.5 units above the goal mouth.
        if (_text3D == null)
        {
            GameObject cloneObject = (GameObject)Instantiate(GameData.MinigameObject.ShootingData.Text3DPrefab.gameObject);
            cloneObject.transform.position = TargetPosition + (Vector3.up * 3.5f);
            _text3D = cloneObject.GetComponent<Shooting3DText>();
        }
        // Hides the text until the first result is shown.
        Text3D.Dismiss();

        MonoSingleton<WeatherManager>.Instance.ShowSun(true);
        MonoSingleton<WeatherManager>.Instance.SetRandomConditions();
    }

    override public void Reset()
    {
        // Besides the base reset, this removes every obstacle, drops both event handlers and
        // clears the accuracy samples.
        base.Reset();
        ObstacleManager.Instance.RemoveAll();

        GoalTrigger.GoalEntered -= HandleGoalEntered;
        SpriteTarget.TargetHit -= HandleTargetHit;
        ResetAccuracy();
    }

    override public void Finish()
    {
        // Only unsubscribes; the levels are left as they are.
        GoalTrigger.GoalEntered -= HandleGoalEntered;
        SpriteTarget.TargetHit -= HandleTargetHit;
    }

    protected override void LoadParameter(string key, string value)
    {
        string[] data_array = null; //helper
        // Each "levels_*" value holds one entry per level index, separated by ';'. Missing
        // ShootLevels are appended before the field is written, so the keys may arrive in any
        // order. For example, "levels_rounds" = "3;0;5" yields at least three levels with 3, 0 and
        // 5 rounds. int.Parse throws on a bad entry, float.TryParse stores 0, and unknown keys are
        // ignored.
        switch (key)
        {
            case "levels_difficulty":
                string[] difficulty_array = value.Split(new char[] { ';' });
                // Grows the list to the entry count and never shrinks it; levels beyond the
                // entries keep their values.
                for (int missing_levels = difficulty_array.Length - _levels.Count; missing_levels > 0; missing_levels--)
                {
                    _levels.Add(new ShootLevel());
                }
                for (int i = difficulty_array.Length - 1; i >= 0; i--)
                {
                    _levels[i].difficultyLevel = (DIFFICULTY)int.Parse(difficulty_array[i]);
                }
                break;
            case "levels_obstacle":
                string[] obstacle_array = value.Split(new char[] { ';' });
                for (int missing_levels = obstacle_array.Length - _levels.Count; missing_levels > 0; missing_levels--)
                {
                    _levels.Add(new ShootLevel());
                }
                for (int i = obstacle_array.Length - 1; i >= 0; i--)
                {
                    _levels[i].Obstacle = (ObstacleTarget.ID)int.Parse(obstacle_array[i]);
                }
                break;
            case "levels_multi_obstacle":
                string[] multi_obstacle_array = value.Split(new char[] { ';' });
                for (int missing_levels = multi_obstacle_array.Length - _levels.Count; missing_levels > 0; missing_levels--)
                {
                    _levels.Add(new ShootLevel());
                }
                for (int i = multi_obstacle_array.Length - 1; i >= 0; i--)
                {
                    _levels[i].AllowLastObstacle = (int.Parse(multi_obstacle_array[i]) != 0) ? true : false;
                }
                break;
            case "levels_wall_offset":
                string[] offset_array = value.Split(new char[] { ';' });
                for (int missing_levels = offset_array.Length - _levels.Count; missing_levels > 0; missing_levels--)
                {
                    _levels.Add(new ShootLevel());
                }
                for (int i = offset_array.Length - 1; i >= 0; i--)
                {
                    float offset;
                    // An entry that fails to parse leaves offset at 0, and that 0 is stored.
                    float.TryParse(offset_array[i], out offset);
                    _levels[i].WallOffset = offset;
                }
                break;
            case "levels_accuracy":
                string[] accuracy_array = value.Split(new char[] { ';' });
                for (int missing_levels = accuracy_array.Length - _levels.Count; missing_levels > 0; missing_levels--)
                {
                    _levels.Add(new ShootLevel());
                }
                for (int i = accuracy_array.Length - 1; i >= 0; i--)
                {
                    float accuracy;
                    float.TryParse(accuracy_array[i], out accuracy);
                    _levels[i].Accuracy = accuracy;
                }
                break;
            case "levels_distance":
                string[] distance_array = value.Split(new char[] { ';' });
                for (int missing_levels = distance_array.Length - _levels.Count; missing_levels > 0; missing_levels--)
                {
                    _levels.Add(new ShootLevel());
                }
                for (int i = distance_array.Length - 1; i >= 0; i--)
                {
                    // Parses directly into the level's settings; an entry that fails to parse
                    // stores 0.
                    float.TryParse(distance_array[i], out _levels[i]._settings.distance);
                }
                break;
            case "levels_position_range":
                string[] position_array = value.Split(new char[] { ';' });
                for (int missing_levels = position_array.Length - _levels.Count; missing_levels > 0; missing_levels--)
                {
                    _levels.Add(new ShootLevel());
                }
                for (int i = position_array.Length - 1; i >= 0; i--)
                {
                    float.TryParse(position_array[i], out _levels[i]._settings.positionRange);
                }
                break;
            case "levels_step_back":
                string[] back_array = value.Split(new char[] { ';' });
                for (int missing_levels = back_array.Length - _levels.Count; missing_levels > 0; missing_levels--)
                {
                    _levels.Add(new ShootLevel());
                }
                for (int i = back_array.Length - 1; i >= 0; i--)
                {
                    _levels[i]._settings.stepsBackwards = (PLAYER_STEPS)int.Parse(back_array[i]);
                }
                break;
            case "levels_reset_direction":
                string[] direction_array = value.Split(new char[] { ';' });
                for (int missing_levels = direction_array.Length - _levels.Count; missing_levels > 0; missing_levels--)
                {
                    _levels.Add(new ShootLevel());
                }
                for (int i = direction_array.Length - 1; i >= 0; i--)
                {
                    _levels[i]._settings.resetDirection = (int.Parse(direction_array[i]) != 0) ? true : false;
                }
                break;
            case "levels_rounds":
                string[] rounds_array = value.Split(new char[] { ';' });
                for (int missing_levels = rounds_array.Length - _levels.Count; missing_levels > 0; missing_levels--)
                {
                    _levels.Add(new ShootLevel());
                }
                for (int i = rounds_array.Length - 1; i >= 0; i--)
                {
                    _levels[i]._settings.rounds = int.Parse(rounds_array[i]);
                }
                break;
            case "levels_round_targets":
                string[] targets_array = value.Split(new char[] { ';' });
                for (int missing_levels = targets_array.Length - _levels.Count; missing_levels > 0; missing_levels--)
                {
                    _levels.Add(new ShootLevel());
                }
                for (int i = targets_array.Length - 1; i >= 0; i--)
                {
                    _levels[i]._settings.roundTargets = int.Parse(targets_array[i]);
                }
                break;
            case "levels_success_hits":
                string[] sucess_array = value.Split(new char[] { ';' });
                for (int missing_levels = sucess_array.Length - _levels.Count; missing_levels > 0; missing_levels--)
                {
                    _levels.Add(new ShootLevel());
                }
                for (int i = sucess_array.Length - 1; i >= 0; i--)
                {
                    _levels[i]._settings.successHits = int.Parse(sucess_array[i]);
                }
                break;
            case "levels_success_text":
                string[] info_array = value.Split(new char[] { ';' });
                for (int missing_levels = info_array.Length - _levels.Count; missing_levels > 0; missing_levels--)
                {
                    _levels.Add(new ShootLevel());
                }
                for (int i = info_array.Length - 1; i >= 0; i--)
                {
                    // Reverses the EscapeText that WriteParameters applies to this text.
                    _levels[i]._settings.roundInformation = UnescapeText(info_array[i]);
                }
                break;

            //nested lists (targets per level)
            case "targets_start_score":
                // Target keys are passed on unparsed as a flat list; LoadNestedParameter reads it
                // as count-prefixed groups, one group per level.
                data_array = value.Split(new char[] { ';' });
                LoadNestedParameter(data_array, key);
                break;
            case "targets_end_score":
                data_array = value.Split(new char[] { ';' });
                LoadNestedParameter(data_array, key);
                break;
            case "targets_speed":
                data_array = value.Split(new char[] { ';' });
                LoadNestedParameter(data_array, key);
                break;
            case "targets_initial_size":
                data_array = value.Split(new char[] { ';' });
                LoadNestedParameter(data_array, key);
                break;
            case "targets_end_size":
                data_array = value.Split(new char[] { ';' });
                LoadNestedParameter(data_array, key);
                break;
            case "targets_duration":
                data_array = value.Split(new char[] { ';' });
                LoadNestedParameter(data_array, key);
                break;
            case "targets_loop":
                data_array = value.Split(new char[] { ';' });
                LoadNestedParameter(data_array, key);
                break;
            case "targets_id":
                data_array = value.Split(new char[] { ';' });
                LoadNestedParameter(data_array, key);
                break;
            case "targets_vertical_pos":
                data_array = value.Split(new char[] { ';' });
                LoadNestedParameter(data_array, key);
                break;
            case "targets_horizontal_pos":
                data_array = value.Split(new char[] { ';' });
                LoadNestedParameter(data_array, key);
                break;
            case "targets_xboundaries":
                data_array = value.Split(new char[] { ';' });
                LoadNestedParameter(data_array, key);
                break;
        }
    }

    /// <summary>
    /// Reads the list as groups of "count; value × count", one group per level in order. For
    /// example, "2;10;20;1;5" gives level 0 the targets 10 and 20 and level 1 the target 5. After
    /// the count at index 0, entries 2 and 1 are written, index jumps to 2 and the loop's ++ moves
    /// it to 3, where the next count (1) sits.
    /// </summary>
    private void LoadNestedParameter(string[] str_list, string key)
    {
        ShootLevel level;

        int str_count = str_list.Length;
        int target_count = 0;
        int level_count = 0;

        for (int index = 0; index < str_count; index++)
        {
            // The level index grows by one per group, so at most one new level is appended per
            // pass.
            if (level_count == _levels.Count)//if we need to start a new level
            {
                _levels.Add(new ShootLevel());
            }

            level = _levels[level_count];

            target_count = int.Parse(str_list[index]);
            // Adds targets until there are at least target_count; surplus targets are kept.
            for (int missing_levels = target_count - level.Targets.Count; missing_levels > 0; missing_levels--)
            {
                level.Targets.Add(new ShootTargetSettings());
            }

            for (int i = target_count - 1; i >= 0; i--)
            {
                switch (key)
                {
                    case "targets_start_score":
                        level.Targets[i].ScoreSettings.Min = int.Parse(str_list[index + 1 + i]);
                        break;
                    case "targets_end_score":
                        level.Targets[i].ScoreSettings.Max = int.Parse(str_list[index + 1 + i]);
                        break;
                    case "targets_speed":
                        // Each speed entry must hold two comma-separated numbers, x and y, as
                        // WriteParameters writes them.
                        string[] speed = str_list[index + 1 + i].Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        level.Targets[i].Speed = new Vector2(float.Parse(speed[0]), float.Parse(speed[1]));
                        break;
                    case "targets_initial_size":
                        level.Targets[i].SizeSettings.Start = (TargetSettings.SIZE)int.Parse(str_list[index + 1 + i]);
                        break;
                    case "targets_end_size":
                        level.Targets[i].SizeSettings.End = (TargetSettings.SIZE)int.Parse(str_list[index + 1 + i]);
                        break;
                    case "targets_duration":
                        float duration;
                        // An entry that fails to parse stores 0.
                        float.TryParse(str_list[index + 1 + i], out duration);
                        level.Targets[i].SizeSettings.Duration = duration;
                        break;
                    case "targets_loop":
                        level.Targets[i].SizeSettings.LoopType = (LOOP_TYPE)int.Parse(str_list[index + 1 + i]);
                        break;
                    case "targets_id":
                        level.Targets[i].Identifier = (ShootingTarget.ID)int.Parse(str_list[index + 1 + i]);
                        break;
                    case "targets_vertical_pos":
                        level.Targets[i].VerticalPosition = (ShootTargetSettings.VERTICAL)int.Parse(str_list[index + 1 + i]);
                        break;
                    case "targets_horizontal_pos":
                        level.Targets[i].HorizontalPosition = (ShootTargetSettings.HORIZONTAL)int.Parse(str_list[index + 1 + i]);
                        break;
                    case "targets_xboundaries":
                        float xBoundaries;
                        float.TryParse(str_list[index + 1 + i], out xBoundaries);
                        level.Targets[i].XBoundaries = xBoundaries;
                        break;
                    default:
                        // Reached only when a key outside this list is passed in; it logs once per
                        // target of every group.
                        Debug.LogError("Unrecognize parameter: " + key);
                        break;
                }
            }
            // Moves past this group's values, so the loop's ++ lands on the next group's count.
            index += target_count;//skip the targets we have already parsed
            level_count++;
        }
    }

    /// <summary>
    /// Writes each key in the format LoadParameter reads: level keys get one entry per level, and
    /// target keys get a count followed by that many values per level. Every entry is prefixed with
    /// ';', and the leading one is removed at the end. When no levels exist, nothing is added.
    /// Dictionary.Add throws if a key is already in json_dictionary.
    /// </summary>
    protected override void WriteParameters(Dictionary<string, object> json_dictionary)
    {
        if (_levels.Count > 0)
        {
            string difficulty_param = string.Empty;
            string obstacle_param = string.Empty;
            string allowLast_param = string.Empty;
            string wall_param = string.Empty;
            string accuracy_param = string.Empty;
            string distance_param = string.Empty;
            string range_param = string.Empty;
            string step_param = string.Empty;
            string reset_param = string.Empty;
            string rounds_param = string.Empty;
            string roundtargets_param = string.Empty;
            string success_param = string.Empty;
            string info_param = string.Empty;

            string startscore_param = string.Empty;
            string endscore_param = string.Empty;
            string speed_param = string.Empty;
            string initialsize_param = string.Empty;
            string endsize_param = string.Empty;
            string duration_param = string.Empty;
            string loop_param = string.Empty;
            string id_param = string.Empty;
            string vpos_param = string.Empty;
            string hpos_param = string.Empty;
            string xboundaries_param = string.Empty;

            int count;

            // A one-character string ";".
            string separator = string.Empty + ';';
            foreach (ShootLevel level in _levels)
            {
                count = level.Targets.Count;
                difficulty_param += separator + (int)level.difficultyLevel;
                obstacle_param += separator + (int)level.Obstacle;
                allowLast_param += separator + ((level.AllowLastObstacle) ? 1 : 0);
                wall_param += separator + level.WallOffset;
                accuracy_param += separator + level.Accuracy;
                distance_param += separator + level._settings.distance;
                range_param += separator + level._settings.positionRange;
                step_param += separator + (int)level._settings.stepsBackwards;
                reset_param += separator + ((level._settings.resetDirection) ? 1 : 0);
                rounds_param += separator + level._settings.rounds;
                roundtargets_param += separator + level._settings.roundTargets;
                success_param += separator + level._settings.successHits;
                // Paired with UnescapeText in LoadParameter.
                info_param += separator + EscapeText(level._settings.roundInformation);
                // Writes the group's count first, so that LoadNestedParameter knows how many
                // values follow for this level.
                startscore_param += separator + count;
                endscore_param += separator + count;
                speed_param += separator + count;
                initialsize_param += separator + count;
                endsize_param += separator + count;
                duration_param += separator + count;
                loop_param += separator + count;
                id_param += separator + count;
                vpos_param += separator + count;
                hpos_param += separator + count;
                xboundaries_param += separator + count;

                foreach (ShootTargetSettings target in level.Targets)
                {
                    startscore_param += separator + target.ScoreSettings.Min;
                    endscore_param += separator + target.ScoreSettings.Max;
                    // Written as "x,y"; the loader splits on the comma.
                    speed_param += separator + target.Speed.x + "," + target.Speed.y;
                    initialsize_param += separator + (int)target.SizeSettings.Start;
                    endsize_param += separator + (int)target.SizeSettings.End;
                    duration_param += separator + target.SizeSettings.Duration;
                    loop_param += separator + (int)target.SizeSettings.LoopType;
                    id_param += separator + (int)target.Identifier;
                    vpos_param += separator + (int)target.VerticalPosition;
                    hpos_param += separator + (int)target.HorizontalPosition;
                    xboundaries_param += separator + target.XBoundaries;
                }
            }
            // Remove(0, 1) strips the leading ';'. Each string is non-empty here, because at least
            // one level was written.
            json_dictionary.Add("levels_difficulty", difficulty_param.Remove(0, 1));
            json_dictionary.Add("levels_obstacle", obstacle_param.Remove(0, 1));
            json_dictionary.Add("levels_multi_obstacle", allowLast_param.Remove(0, 1));
            json_dictionary.Add("levels_wall_offset", wall_param.Remove(0, 1));
            json_dictionary.Add("levels_accuracy", accuracy_param.Remove(0, 1));
            json_dictionary.Add("levels_distance", distance_param.Remove(0, 1));
            json_dictionary.Add("levels_position_range", range_param.Remove(0, 1));
            json_dictionary.Add("levels_step_back", step_param.Remove(0, 1));
            json_dictionary.Add("levels_reset_direction", reset_param.Remove(0, 1));
            json_dictionary.Add("levels_rounds", rounds_param.Remove(0, 1));
            json_dictionary.Add("levels_round_targets", roundtargets_param.Remove(0, 1));
            json_dictionary.Add("levels_success_hits", success_param.Remove(0, 1));
            json_dictionary.Add("levels_success_text", info_param.Remove(0, 1));
            json_dictionary.Add("targets_start_score", startscore_param.Remove(0, 1));
            json_dictionary.Add("targets_end_score", endscore_param.Remove(0, 1));
            json_dictionary.Add("targets_speed", speed_param.Remove(0, 1));
            json_dictionary.Add("targets_initial_size", initialsize_param.Remove(0, 1));
            json_dictionary.Add("targets_end_size", endsize_param.Remove(0, 1));
            json_dictionary.Add("targets_duration", duration_param.Remove(0, 1));
            json_dictionary.Add("targets_loop", loop_param.Remove(0, 1));
            json_dictionary.Add("targets_id", id_param.Remove(0, 1));
            json_dictionary.Add("targets_vertical_pos", vpos_param.Remove(0, 1));
            json_dictionary.Add("targets_horizontal_pos", hpos_param.Remove(0, 1));
            json_dictionary.Add("targets_xboundaries", xboundaries_param.Remove(0, 1));
        }
    }

    /// <summary>
    /// call this to remove any dependencies left before leaving this class
    /// </summary>
    public override void FinalizeParameters()
    {
        // Resets every level, then finishes the active one if there is one.
        foreach (ShootLevel level in _levels)
        {
            level.Reset();
        }
        if (CurrentLevel() != null)
        {
            CurrentLevel().Finish();
        }
    }

    /// <summary>
    /// Returns the current level for the game (building from loaded parameters)
    /// </summary>
    /// <returns></returns>
    public override GameLevel CurrentLevel()
    {
        return _currentLevel;
    }

    #region Generate

    /// <summary>
    /// Generates the next target to be shot
    /// </summary>
    protected override void GenerateTarget()//hide when invoking this method
    {
        // each shot, from where the ball now stands: the round, the knockout target, the power-ups and the wall
        CurrentLevel().UpdateLevel();
    }

    /// <summary>
    /// Call this method to generate the next shooting chance.
    /// </summary>
    protected override void GenerateShootingChance()
    {
        // Per-shot state is cleared before the shot, so the hit handlers and MinigameEnd only see
        // what happens during this shot.
        GameData.PlayerControl.EnableShoot(true);
        GameData.GameCamera.SetFieldOfView(25f);
        _acumulatedScore = 0;
        _goalEntered = false;
        _targetHit = false;
        _bonusHit = false;
        _accuracy = 0f;
        Text3D.Dismiss(0.5f);

        CheckRoundsSystem();

        // Marks the accuracy panel as failing while the average is below what the level requires.
        MonoSingleton<AccuracyView>.Instance.IsFailing(!CanProgressLevel);
    }

    /// <summary>
    /// Indicates where the next shooting point will be and improves each shoot.
    /// </summary>
    /// <returns>Returns the next player position.</returns>
    public override Vector3 GenerateShootingPosition()
    {
        // First use of a level: it is initialised, its round tries are added, its instructions are
        // shown (flagged when it is the last level), and the accuracy panel is prepared.
        if (!CurrentLevel().IsInitialized)
        {
            CurrentLevel().Init();
            AddRoundTries(CurrentLevel());

            DisplayInstructions(CurrentLevel().IndexID, CurrentLevel().IndexID == _levels.Count -1);

            CheckAccuracy();
        }

        // When the level is over, NextLevel either switches _currentLevel or ends the minigame;
        // the position below comes from whichever level is current after that.
        if (CurrentLevel().ShouldEnd() || CurrentLevel().AllTargetsHit)
        {
            //go to next level
            NextLevel();
        }

        // Turns the level's distance into the player's x coordinate. A distance of 30 gives x = 52
        // − 30 = 22. A distance of 0 or less takes 19.5, which the clamp raises to 25, giving x =
        // 27.
        float distance = CurrentLevel().Distance;
        distance = (distance > 0f) ? distance : 19.5f;
        distance = Mathf.Clamp(distance, MIN_SHOOT_DISTANCE, MAX_SHOOT_DISTANCE);
        distance = MIDPOINT_TO_TARGET - distance;

        // The sideways offset is clamped to ±25 and applied as −z.
        float offset = CurrentLevel().Range;
        offset = Mathf.Clamp(offset, -MAX_SHOOTING_OFFSET, MAX_SHOOTING_OFFSET);  

        PlayerPosition = new Vector3(distance, 0.0f, -offset);

        return PlayerPosition;
    }

    public override void NextChance(float delay)
    {
        base.NextChance(delay);
    }

    /// <summary>
    /// Advances only when another level exists, the current level allows the next round and the
    /// accuracy requirement is met. If any of these fails, or the difficulty manager reports it is
    /// ready to end, the outgoing level is finished and the minigame ends.
    /// </summary>
    private void NextLevel()
    {
        _previousLevel = _currentLevel;
        if (NextLevelAvailable && CurrentLevel().CanPassNextRound && CanProgressLevel)
        {
            ResetRoundsPanel();

            int index;
            if (IsDifficultyBased)
            {
                index = m_difficultyManager.NextLevelIndex();
            }
            else
            {
                // Without difficulty, levels are played in list order.
                index = _levels.IndexOf(_currentLevel) + 1;
            }

            // Checked whether or not the game is difficulty-based; when it is true, the game ends
            // instead of loading the chosen level.
            if (!m_difficultyManager.IsReadyToEnd)
            {
                _currentLevel = _levels[index];

                DisplayInstructions(index, (index == _levels.Count-1));

                _currentLevel.Init();
                AddRoundTries(_currentLevel);
                if (_currentLevel.IsRoundBased)
                {
                    // A new round-based level sets its own target accuracy and starts with no
                    // accuracy samples.
                    MonoSingleton<AccuracyView>.Instance.TargetAccuracy = _currentLevel.Accuracy;
                    ResetAccuracy();
                }
                return;
            }
        }
        if (_previousLevel != null)
        {
            _previousLevel.Finish();
        }
        GameData.MinigameObject.EndMinigame();
    }

    #endregion

    #region Shoot

    /// <summary>
    /// Only round-based levels show the accuracy panel, with the target, the current average and
    /// the failing state.
    /// </summary>
    private void CheckAccuracy()
    {
        if (CurrentLevel() == null)
            return;

        if (CurrentLevel().IsRoundBased)
        {
            MonoSingleton<AccuracyView>.Instance.TargetAccuracy = CurrentShootLevel.Accuracy;
            MonoSingleton<AccuracyView>.Instance.CurrentAccuracy(AccuracyAverage, !CanProgressLevel);
            MonoSingleton<AccuracyView>.Instance.Show();
        }
    }

    /// <summary>
    /// When the shot earned target points, the goal pays those points with the hit sound and
    /// celebrates at the last target hit. Otherwise it pays the goal score times the multiplier
    /// (100 × 3 = 300) at the goal's hit position. The "TARGET MISSED" text appears only when no
    /// target was hit this shot.
    /// </summary>
    private void HandleGoalEntered(GoalTrigger goalTrigger)
    {
        _goalEntered = true;
        int hitPoints;
        if(_acumulatedScore > 0) {
            AudioManager.PlaySFX(GameData.MinigameObject.ShootingData.HitSound, 0f);
            hitPoints = _acumulatedScore;
        }
        else {
            _celebPosition = goalTrigger.HitPosition;
            hitPoints = _goalScore * CurrentMultiplier;
        }

        GameData.MinigameObject.ShootingData.CelebrateGoalAt(_celebPosition);

        AddScore(hitPoints, _acumulatedScore > 0, true);
        if (!_targetHit) {
            Text3D.MissedShot("TARGET MISSED");
        }
    }

    /// <summary>
    /// Counts the streak and the level's hits for every target. A POINTS target scores Score ×
    /// multiplier × blast multiplier, scaled by accuracy and rounded; for example, 50 × 2 × 1 = 100
    /// at accuracy 0.9 gives 90. An accuracy of 0.895 or more raises the multiplier, and more than
    /// 0.995 starts the blast phase if it is not already on. The other target types grant a life, a
    /// shield, 6 seconds or a multiplier step.
    /// </summary>
    private void HandleTargetHit(SpriteTarget target)
    {
        IncrementStreakCounter();

        _targetHit = true;
        _bonusHit = true;

        CurrentLevel().CurrentHits++;

        switch (target.ScoreType)
        {
            case SCORE_TYPE.POINTS:
                _celebPosition = target.HitPosition;
                int score = target.Score * CurrentMultiplier * CurrentBlastPhaseMultiplier();
                score = Mathf.RoundToInt(score * target.Accuracy);
                _acumulatedScore += score;
                _accuracy = target.Accuracy;
                _bonusHit = false;
                if (_accuracy >= 0.895f)
                {
                    IncrementMultiplier();
                }
                if (_accuracy > 0.995f && !IsBlastPhaseOn)
                {
                    FireUpBlastPhase();
                }

                // Adds this hit's accuracy as a new sample for the level's average.
                AccuracyAverage = _accuracy;
                MonoSingleton<AccuracyView>.Instance.CurrentAccuracy(AccuracyAverage, !CanProgressLevel);

                Text3D.ShowResult(target.Accuracy, score);
                break;
            case SCORE_TYPE.LIVES:
                AddLife();
                break;
            case SCORE_TYPE.SHIELD:
                AwardShield();
                break;
            case SCORE_TYPE.SECONDS:
                AddTimeBonus(6);
                break;
            case SCORE_TYPE.MULTIPLIER:
                IncrementMultiplier();
                break;
        }
    }
    #endregion

    public override bool TargetHit(Minigame_TargetTrigger trigger)
    {

        return true;
    }

    // The shot hit when it went in or hit a target; the misses are MinigameEnd's to rule on.
    public override bool OnShootEnd()
    {
        return _goalEntered || _targetHit;
    }

    /// <summary>
    /// The penalty applies when no target was hit, or when the last target hit was a points target
    /// and its accuracy was below 0.895; a shot whose last hit was a bonus target is spared. A
    /// shield absorbs the penalty instead of the multiplier, but it is spent only when the
    /// multiplier is above 1 or lives are in use. A life is lost only when no target was hit in
    /// lives mode. The method always returns false.
    /// </summary>
    public override bool MinigameEnd()
    {
        // lose MULTIPLIER FROM: not reach pass, not hit goalpost or unsuccesful attemp (mainly because of obstacles)
        if ( ( HitPointsTarget||(!_targetHit) ) && (_accuracy < 0.895f) || (!_targetHit) )
        {
            if (CurrentShield > 0) // there's shield active: lose shield, not multiplier
            {
                if (CurrentMultiplier > 1 || UsingLives)//always lose shield if we're using lives
                    LoseShield();
            }
            else
            {
                LoseMultiplier();
            }

            if (!_targetHit && UsingLives)
            {
                LoseLife();

            }
        }
        if (!SuccesfulAttemp)
        {
            Text3D.MissedShot("GOAL MISSED");
        }
        return false;
    }

    /// <summary>
    /// Empties the samples and shows an average of 0, marked as failing.
    /// </summary>
    private void ResetAccuracy()
    {
        _accuracyList.Clear();
        _accuracyAverage = 0f;
        MonoSingleton<AccuracyView>.Instance.CurrentAccuracy(AccuracyAverage, true);
    }

    public override void CameraFollow()
    {
        GameData.GameCamera.SmoothFollow(GameData.Ball.transform, 2.0f, 0.7f, false, Vector3.up * 1.0f);
        GameData.GameCamera.SmoothLookAt(TargetPosition + new Vector3(-1f, 1f, 0f), 4.0f);
    }

    /// <summary>
    /// Lerps the height from 0.14 to 0.24 as the flick grows to half the screen height and clamps
    /// above that; on a 1080-pixel-high screen, a 270-pixel flick gives t = 0.5 and a height of
    /// 0.19.
    /// </summary>
    public override float BallShootingHeight(float flickLength)
    {
        //shortest flick in terms of distance in screen: 0.05815, largest flick: 0.9059
        //to keep it short for test purposes, the shortest flick is the same as the golf minigame; it'll reach the mid-area
        //the longest flick will have double of the height used in the golf game

        return Mathf.Lerp(0.14f, 0.24f, Mathf.InverseLerp(0f, Screen.height / 2f, flickLength));
    }

    /// <summary>
    /// Uses only the ball's ground distance to the goal point (52, 0) and ignores both arguments;
    /// with d = 25 and g = 9.81, speed = √(25 × 9.81 / 0.25) ≈ 31.3.
    /// </summary>
    public override float BallShootingSpeed(float flickLength, float currentHeight)
    {
        //First, calculate the 2D distance between the ball and the midpoint to target.
        //Supposing that the texture is ignored.
        float ground_distance = Vector2.Distance(new Vector2(TargetPosition.x, 0), new Vector2(GameData.Ball.transform.position.x, GameData.Ball.transform.position.z));
        //find the speed needed to reach the goal
        float speed = Mathf.Sqrt((ground_distance * Physics.gravity.magnitude) / 0.25f);

        return speed;
    }

    public override float MaxShootAngle()
    {
        return 15f;
    }

    public override void BallFirstCollision(Collision collision)
    {

    }

    /// <summary>
    /// Curl grows from 2 to 10 with the horizontal flick size, reaching 10 at MaxFlickForCurl; on a
    /// screen 1000 pixels wide, a flick of 50 gives 6.
    /// </summary>
    public override float CurlAppliedWithDelta(Vector2 deltaFlick)
    {
        float min_curl = 2f;
        float max_curl = 10f;

        return Mathf.Lerp(min_curl, max_curl, Mathf.InverseLerp(0f, MaxFlickForCurl, Mathf.Abs(deltaFlick.x)));
    }

    public override void DisplayGUI()
    {
        // Shows the player's high score next to the bronze, silver and gold thresholds.
        GameData.GUIManager.ShowThresholdToBeat(GameData.PlayerStats.CurrentGameInfo().HighScore, m_bronze_score, m_silver_score, m_gold_score, 0);
    }

    /// <summary>
    /// Maps the bonus index to a probability: 0 never appears, indexes 1 to 4 give 0.1, 0.2, 0.4
    /// and 0.6, and any other index falls back to 0.1.
    /// </summary>
    public override float GetBonusProbabiltyForType(POWER_UP bonusType)
    {
        switch (GetBonusIndexFor(bonusType))
        {
            case 0:
                return 0f;
            case 1:
                return 0.1f;
            case 2:
                return 0.2f;
            case 3:
                return 0.4f;
            case 4:
                return 0.6f;
            default:
                return 0.1f;
        }
    }

    public override void OnDrawGizmos(Minigame minigame)
    {
        base.OnDrawGizmos(minigame);
    }
}
