/*
 * Runs a wall-shooting minigame in which the player kicks from a fixed spot toward a wall of
 * targets, grouped into a list of levels that may be round-based, tutorial-based or picked by a
 * difficulty manager. WriteParameters flattens every level, tutorial and target into ';'-separated
 * strings, and LoadParameter and LoadNestedParameter rebuild them, growing the levels list as
 * values arrive. At play time FinalizeParameters binds the wall display and filters levels, and
 * GenerateShootingPosition moves through rounds and levels via NextLevel and SetCurrrentLevel.
 * Each shot starts in GenerateShootingChance, is scored by TargetHit and WallHasBeenHit, and is
 * penalised for misses in OnShootEnd, with the hit count kept in a static field.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class MinigameWall : MinigameChallenge{
	/// <summary>
	/// X coordinate of the wall face; the shooting point and the camera look-at target are both
	/// measured from it.
	/// </summary>
	public const float WALL_POSITION        = 15.8f;
	/// <summary>
	/// Both distance limits are 15, so the clamp in PlayerDistance always yields a distance of
	/// exactly 15.
	/// </summary>
	public const float MIN_WALL_DISTANCE    = 15;
	public const float MAX_WALL_DISTANCE    = 15;
	/// <summary>
	/// Bounds the lateral random offset to [-5, 5] in PositionRange.
	/// </summary>
	public const float WALL_LATERAL_LIMIT 	= 5;
	/// <summary>
	/// Try budget given to any level that is not round-based.
	/// </summary>
	private const int  MAX_TRIES_PER_LEVEL	= 200;
	public const int MAX_MULTIPLIER			  = 9;
	/// <summary>
	/// Total width assigned to each new level's target range in SetCurrrentLevel; the bounding
	/// posts then sit at z = ±8.5.
	/// </summary>
	public const float WALL_WIDTH_BOUNDS 		= 17;
	/// <summary>
	/// MIN and MAX shooting height are the two ends of the Lerp in BallShootingHeight, and MAX also
	/// divides the launch-speed formula.
	/// </summary>
	private const float MIN_SHOOTING_HEIGHT = 0.28f;
	private const float MAX_SHOOTING_HEIGHT = 0.4f;
	private const float MAX_SHOOTING_ANGLE  = 35f;
	private const float SPEED_DIVIDER       = 0.4f;
	//------------------------------------------------//
	//- initialization 			        -						//
	//------------------------------------------------//
	public List<WallLevel> levels = new List<WallLevel>();
	/// <summary>
	/// Saved and loaded as "shooting_distance"; it is clamped when read through PlayerDistance but
	/// used raw by OnDrawGizmos.
	/// </summary>
	public float distanceFromWall = 0;
	/// <summary>
	/// Saved and loaded as "shooting_range"; a level with a negative range keeps whatever value is
	/// already here.
	/// </summary>
	public float positionRange    = 0;
	/// <summary>
	/// When above 0, play starts at this level index instead of 0; Start clamps it to the last
	/// valid index.
	/// </summary>
	public int debugLevel         = 0;
	//
	private int  _currentLevelIndex 	= -1;
	public static float m_game_speed = 1f;
	//------------------------------------------------//
	//- static properties	    	                   -//
	//------------------------------------------------//
	public static float HitCount{
		get{
			// Static, so the count is shared by all instances and is cleared at the start of each
			// shot by GenerateShootingChance.
			return _hitCount;
		}
	}

	public static bool TargetHitOnCurrentShot{
		get{
			return (_hitCount > 0) ? true : false;
		}
	}

	public override Vector3 TargetPosition{
		get{
			// Fixed aim point slightly past the wall face; BallShootingSpeed measures distance to
			// its x.
			return new Vector3(16, 0, 0);
		}
	}
  //Wall minigame keeps own logic for increasing streak counter
  public override bool UseDefaultStreakCounterIncrement {
    get {
      return false;
    }
  }

  public override bool TimeRunningOutSound {
    get {
      return true;
    }
  }

  //------------------------------------------------//
  //- scene objects               	      	       -//
  //------------------------------------------------//
  [HideInInspector]
  public GameObject shoottingWall;
  private WallDisplay _wallDisplay;
  private bool _main_camera_setup = false;

  //------------------------------------------------//
  //- shot state                 		         	   -//
  //------------------------------------------------//
  private static int _hitCount;
  /// <summary>
  /// Count and summed points of POINTS-type targets hit in the current shot, used for the combo
  /// bonus and the score reveal.
  /// </summary>
  private int _comboPointsCount;
  private int _comboPointsScore;
  /// <summary>
  /// Set once any target is hit this shot; OnShootEnd uses it to decide whether the multiplier is
  /// lost.
  /// </summary>
  private bool _multiplierApplies;

  private MinigameGUI _GUI;

  private GameObject _rightPost;
  private GameObject _leftPost;

	public MinigameWall(){
		m_type = MINIGAME_TYPE.WALL;
	}

	//------------------------------------------------//
	//- Properties	   		                       -//
	//------------------------------------------------//
  public Vector3 GetPosition{
    get{
      // Each read draws a new random lateral offset through PositionRange, so two reads in a row
      // can differ.
      return new Vector3(PlayerDistance, 0, PositionRange);
    }
  }

  public float StepBackwards{
    get{
      // The cast binds to the enum before the division, so a stepsBackwards value of 3 gives 1.0
      // and 1 gives about 0.333.
      return (int)CurrentWallLevel()._settings.stepsBackwards/3f;
    }
  }

  public float PlayerDistance{
    get{
      // There is no distance from wall anymore, players cannot move. Preventing Player from shooting against the wall
      distanceFromWall = Mathf.Clamp(distanceFromWall, MIN_WALL_DISTANCE, MAX_WALL_DISTANCE);
      // With both limits at 15, the result is 15.8 - 15 = 0.8, whatever value was written before.
      return WALL_POSITION - distanceFromWall;
    }
    set{
      // Stores the distance as an offset from the wall; the next get clamps it back into the
      // limits.
      distanceFromWall = WALL_POSITION - value;
    }
  }

  public float PositionRange{
    get{
      // Values outside [-5, 5] are written back clamped, so a stored 8 becomes 5.
      positionRange = Mathf.Clamp(positionRange, -WALL_LATERAL_LIMIT, WALL_LATERAL_LIMIT);
      // A range of 3 returns a uniform value in [-3, 3]; zero or a negative range returns 0, so
      // the player stays centred.
      return (positionRange > 0) ? UnityEngine.Random.Range(-positionRange, positionRange) : 0;
    }
  }

  protected override void Start(){
    // Start dereferences _wallDisplay, which FinalizeParameters assigns, so FinalizeParameters
    // must have run before this method.
    _GUI = GameData.MinigameObject.GUIManager;
    _GUI.SetGUIStyle = GUI_STYLE.NEON;

    Debug.Log("Drill name : " + Name);
    // With an empty levels list the upper bound is -1, and Mathf.Clamp returns the minimum 0 in
    // that case.
    debugLevel = Mathf.Clamp(debugLevel, 0, (levels.Count - 1));
    _wallDisplay.WallGame = this;
  }

	//------------------------------------------------//
	//- Minigame Methods  		                   -//
	//------------------------------------------------//
	public override void Finish(){}
	public override void DisplayGUI(){
		if(Minigame.GameInfoExists()){
			// Shows the medal thresholds against a current score of 0; TargetHit repeats this call
			// with the live score.
			GameData.GUIManager.ShowThresholdToBeat(GameData.PlayerStats.CurrentGameInfo().HighScore, m_bronze_score, m_silver_score, m_gold_score, 0);
		}
	}

  protected override void ConsumeEnergy() {
    // The Christmas variant adds half a unit of energy per use and every other variant adds a full
    // unit.
    switch(m_name) {
      case "Christmas":
        this.m_energy_consumption = this.m_energy_consumption + 0.5f;
        break;
      default:
  			this.m_energy_consumption++;
        break;
    }
  }

	/// <summary>
	/// Brings the game back to the "no level started" state so the next GenerateShootingPosition
	/// call starts over from the first level.
	/// </summary>
	public override void Reset(){
    base.Reset();

    _currentLevelIndex = -1;
    _main_camera_setup = false;

    _hitCount        = 0;
    _comboPointsCount  = 0;
    _comboPointsScore  = 0;
    _multiplierApplies = false;

    if(_wallDisplay != null){
		  _wallDisplay.RemoveChildren();
    }

    // Each level clears its own round and hit progress, so replaying starts with fresh counters.
    foreach(WallLevel game in levels){
  	  game.Reset();
  	}

    if(_rightPost != null){
      Destroy(_rightPost.gameObject);
    }

    if(_leftPost != null){
        Destroy(_leftPost.gameObject);
    }
	}

	//------------------------------------------------//
	//- Modifiers		  		                         -//
	//------------------------------------------------//
	public void InsertNewGameLevel(int index){
		// Only an existing index is accepted, so this can insert before any level but never append
		// after the last; on an empty list every index is rejected.
		if(index < 0 || index > levels.Count-1){
			UnityEngine.Debug.LogError("GameLevel index must be a number within 0 and " + (levels.Count-1));
			return;
		}
		Debug.Log("Inserting Level at index " + index);
		levels.Insert(index, new WallLevel());
	}

	public void RemoveGameLevel(int index){
		if(index < 0 || index > levels.Count-1){
			UnityEngine.Debug.LogError("GameLevel index must be a number within 0 and " + (levels.Count-1));
			return;
		}
		Debug.Log("Removing Level at index " + index);
		levels.RemoveAt(index);
	}

	//------------------------------------------------//
	//- Save - Load Methods	  		                     -//
	//------------------------------------------------//
	protected override void WriteParameters(Dictionary<string, object> json_dictionary){
		// Player position settings are written whether or not any levels exist.
		json_dictionary.Add("shooting_distance", distanceFromWall);
		json_dictionary.Add("shooting_range", positionRange);

		// The per-level keys are written only when at least one level exists, because Remove(0, 1)
		// on an empty string would throw.
		if(levels.Count > 0){
			string levels_difficulty  = string.Empty,
				     levels_obstacle 	  = string.Empty,
						 levels_multi_obstacle= string.Empty,
						 levels_distance 	  = string.Empty,
						 levels_position_range= string.Empty,
						 levels_step_back 	  = string.Empty,
						 levels_reset_dir 	  = string.Empty,
						 levels_rounds 		  = string.Empty,
						 levels_round_targets = string.Empty,
						 levels_success_hits  = string.Empty,
						 levels_success_text  = string.Empty,
						 levels_target_range  = string.Empty,

						 tutorials_type 		= string.Empty,
						 tutorials_intro 	    = string.Empty,
						 tutorials_success 	    = string.Empty,
						 tutorials_success_delay= string.Empty,
						 tutorials_failure 	    = string.Empty,
					     tutorials_clock 	    = string.Empty,
					     tutorials_gesture_type = string.Empty,
					     tutorials_gesture_time = string.Empty,

						 targets_id 					= string.Empty,
						 targets_start_score 			= string.Empty,
						 targets_end_score 				= string.Empty,
						 targets_initial_delay 			= string.Empty,
						 targets_life_time 				= string.Empty,
						 targets_respawn_time 			= string.Empty,
						 targets_lives_number 			= string.Empty,
						 targets_probability 			= string.Empty,
						 targets_speed_x 				= string.Empty,
						 targets_speed_y 				= string.Empty,
						 targets_initial_size 			= string.Empty,
						 targets_end_size 				= string.Empty,
						 targets_duration 				= string.Empty,
						 targets_start_delay 			= string.Empty,
						 targets_loop 					= string.Empty,
						 targets_vertical_pos 			= string.Empty,
						 targets_horizontal_pos 		= string.Empty,
						 targets_bound_box 				= string.Empty;

			// Number of targets in the level being written; it is emitted ahead of that level's
			// target values as a length prefix.
			int targets = 0;
			// Every value is prefixed with the separator, and the leading one is stripped before
			// storing, so three levels give "a;b;c".
			const string break_ = ";";

			foreach(WallLevel game in levels){
				targets = game.targets.Count;

				levels_difficulty += break_ + (int)game.difficultyLevel;
				levels_obstacle   += break_ + (int)game.Obstacle;
				levels_multi_obstacle += break_ + ((game.AllowLastObstacle) ? 1 : 0);
				levels_distance    += break_ + game._settings.distance;
				levels_position_range += break_ + game._settings.positionRange;
				levels_step_back  += break_ + (int)game._settings.stepsBackwards;
				levels_reset_dir  += break_ + ((game._settings.resetDirection) ? 1 : 0);
				levels_rounds     += break_ + game._settings.rounds;
				levels_round_targets += break_ + game._settings.roundTargets;
				levels_success_hits += break_ + game._settings.successHits;
				// Free text goes through EscapeText here and is read back through UnescapeText in
				// LoadParameter.
				levels_success_text += break_ + EscapeText(game._settings.roundInformation);
				levels_target_range += break_ + game.TargetsRange;

				tutorials_type 		+= break_ + (int)game.tutorial.type;
				tutorials_intro 	+= break_ + EscapeText(game.tutorial.introMessage);
				tutorials_success 	+= break_ + EscapeText(game.tutorial.successMessage);
				tutorials_success_delay += break_ + game.tutorial.successHoldDelay;
				tutorials_failure 	+= break_ + EscapeText(game.tutorial.failureMessage);
				tutorials_clock 	+= break_ + game.tutorial.clockTime;
				tutorials_gesture_type 		+= break_ + (int)game.tutorial.visualGesture;
				tutorials_gesture_time 		+= break_ + game.tutorial.trailTime;

				// Each target key gets the level's target count first, then one value per target;
				// two levels with 2 and 1 targets give "2;x;y;1;z" after stripping.
				targets_id 					+= break_ + targets;
				targets_start_score 		+= break_ + targets;
				targets_end_score 			+= break_ + targets;
				targets_initial_delay 		+= break_ + targets;
				targets_life_time 			+= break_ + targets;
				targets_respawn_time 		+= break_ + targets;
				targets_lives_number 		+= break_ + targets;
				targets_probability 		+= break_ + targets;
				targets_speed_x 			+= break_ + targets;
				targets_speed_y 			+= break_ + targets;
				targets_initial_size 		+= break_ + targets;
				targets_end_size 			+= break_ + targets;
				targets_duration 			+= break_ + targets;
				targets_start_delay 		+= break_ + targets;
				targets_loop 				+= break_ + targets;
				targets_vertical_pos 		+= break_ + targets;
				targets_horizontal_pos 		+= break_ + targets;
				targets_bound_box 			+= break_ + targets;

				// Target values follow list order, and LoadNestedParameter uses the same order to
				// rebuild them.
				foreach(WallTargetSettings target in game.targets){
					targets_id 					+= break_ + (int)target.id;
					targets_start_score 		+= break_ + target.scoreSettings.minScore;
					targets_end_score 			+= break_ + target.scoreSettings.maxScore;
					targets_initial_delay 		+= break_ + target.life.initialDelay;
					targets_life_time 			+= break_ + target.life.lifeTime;
					targets_respawn_time 		+= break_ + target.life.respawnTime;
					targets_lives_number 		+= break_ + target.life.livesNumber;
					targets_probability 		+= break_ + target.life.probability;
					targets_speed_x 			+= break_ + target.activity.speed.x;
					targets_speed_y 			+= break_ + target.activity.speed.y;
					targets_initial_size 		+= break_ + (int)target.activity.size.initialSize;
					targets_end_size 			+= break_ + (int)target.activity.size.endSize;
					targets_duration 			+= break_ + target.activity.size.duration;
					targets_start_delay 		+= break_ + target.activity.size.startDelay;
					targets_loop 				+= break_ + ((target.activity.size.loop) ? 1 : 0);
					targets_vertical_pos 		+= break_ + (int)target.activity.positioning.vertical;
					targets_horizontal_pos 		+= break_ + target.activity.positioning.horizontal;
					targets_bound_box 			+= break_ + target.activity.positioning.boundBox;
				}
			}

			json_dictionary.Add("levels_difficulty", levels_difficulty.Remove(0, 1));
			json_dictionary.Add("levels_obstacle", levels_obstacle.Remove(0, 1));
			json_dictionary.Add("levels_multi_obstacle", levels_multi_obstacle.Remove(0, 1));
			json_dictionary.Add("levels_distance", levels_distance.Remove(0, 1));
			json_dictionary.Add("levels_position_range", levels_position_range.Remove(0, 1));
			json_dictionary.Add("levels_step_back", levels_step_back.Remove(0, 1));
			json_dictionary.Add("levels_reset_direction", levels_reset_dir.Remove(0, 1));
			json_dictionary.Add("levels_rounds", levels_rounds.Remove(0, 1));
			json_dictionary.Add("levels_round_targets", levels_round_targets.Remove(0, 1));
			json_dictionary.Add("levels_success_hits", levels_success_hits.Remove(0, 1));
			json_dictionary.Add("levels_success_text", levels_success_text.Remove(0, 1));
			// The target range is stored under the "levels_visual_bound_box" key, and
			// LoadParameter reads it into _targetsRange.
			json_dictionary.Add("levels_visual_bound_box", levels_target_range.Remove(0, 1));

			json_dictionary.Add("tutorials_type", tutorials_type.Remove(0, 1));
			json_dictionary.Add("tutorials_intro", tutorials_intro.Remove(0, 1));
			json_dictionary.Add("tutorials_success", tutorials_success.Remove(0, 1));
			json_dictionary.Add("tutorials_success_delay", tutorials_success_delay.Remove(0, 1));
			json_dictionary.Add("tutorials_failure", tutorials_failure.Remove(0, 1));
			json_dictionary.Add("tutorials_clock", tutorials_clock.Remove(0, 1));
			json_dictionary.Add("tutorials_gesture_type", tutorials_gesture_type.Remove(0, 1));
			json_dictionary.Add("tutorials_gesture_time", tutorials_gesture_time.Remove(0, 1));

			json_dictionary.Add("targets_id", targets_id.Remove(0, 1));
			json_dictionary.Add("targets_start_score", targets_start_score.Remove(0, 1));
			json_dictionary.Add("targets_end_score", targets_end_score.Remove(0, 1));
			json_dictionary.Add("targets_initial_delay", targets_initial_delay.Remove(0, 1));
			json_dictionary.Add("targets_life_time", targets_life_time.Remove(0, 1));
			json_dictionary.Add("targets_respawn_time", targets_respawn_time.Remove(0, 1));
			json_dictionary.Add("targets_lives_number", targets_lives_number.Remove(0, 1));
			json_dictionary.Add("targets_probability", targets_probability.Remove(0, 1));
			json_dictionary.Add("targets_speed_x", targets_speed_x.Remove(0, 1));
			json_dictionary.Add("targets_speed_y", targets_speed_y.Remove(0, 1));
			json_dictionary.Add("targets_initial_size", targets_initial_size.Remove(0, 1));
			json_dictionary.Add("targets_end_size", targets_end_size.Remove(0, 1));
			json_dictionary.Add("targets_duration", targets_duration.Remove(0, 1));
			json_dictionary.Add("targets_start_delay", targets_start_delay.Remove(0, 1));
			json_dictionary.Add("targets_loop", targets_loop.Remove(0, 1));
			json_dictionary.Add("targets_vertical_pos", targets_vertical_pos.Remove(0, 1));
			json_dictionary.Add("targets_horizontal_pos", targets_horizontal_pos.Remove(0, 1));
			json_dictionary.Add("targets_bound_box", targets_bound_box.Remove(0, 1));
		}
	}

	/// <summary>
	/// Handles one key/value pair at a time, so each level field can arrive in any order; whichever
	/// key holds the most entries sets the size of the levels list.
	/// </summary>
	protected override void LoadParameter(string key, string value){
		string[] values_array = null;
		switch(key){
			case "shooting_distance":

				// float.TryParse writes 0 to its out argument when parsing fails, so bad text sets
				// the field to 0 rather than leaving it unchanged.
				float.TryParse(value, out distanceFromWall);
				return;
			case "shooting_range":
				float.TryParse(value, out positionRange);
				return;
			case "levels_difficulty":
				string[] levels_difficulty = value.Split(';');
				// Appends empty levels until the list is as long as the value array; an existing
				// longer list is left as it is.
				for (int i = (levels_difficulty.Length - levels.Count); i>0; i--){
					levels.Add(new WallLevel());
				}
				// Filled from the last index down; integer fields use int.Parse, which throws on
				// non-numeric or empty entries.
				for (int i = (levels_difficulty.Length - 1); i>=0; i--){
					levels[i].difficultyLevel = (DIFFICULTY)(int.Parse(levels_difficulty[i]));
				}
				return;
			case "levels_obstacle":
				string[] levels_obstacle = value.Split(';');
				for (int i = (levels_obstacle.Length - levels.Count); i>0; i--){
					levels.Add(new WallLevel());
				}
				for (int i = (levels_obstacle.Length - 1); i>=0; i--){
					levels[i].Obstacle = (ObstacleTarget.ID) (int.Parse(levels_obstacle[i]));
				}
				return;
			case "levels_multi_obstacle":
				string[] levels_multi_obstacle = value.Split(';');
				for (int i = (levels_multi_obstacle.Length - levels.Count); i>0; i--){
					levels.Add(new WallLevel());
				}
				for (int i = (levels_multi_obstacle.Length - 1); i>=0; i--){
					// Any non-zero integer is read as true, matching the 1/0 written by
					// WriteParameters.
					levels[i].AllowLastObstacle = (int.Parse(levels_multi_obstacle[i]) != 0) ? true : false;
				}
			return;
			case "levels_distance":
				string[] levels_distance = value.Split(';');
				for (int i = (levels_distance.Length - levels.Count); i>0; i--){
					levels.Add(new WallLevel());
				}
				for (int i = (levels_distance.Length - 1); i>=0; i--){
					float.TryParse(levels_distance[i], out levels[i]._settings.distance);
				}
				return;
			case "levels_position_range":
				string[] levels_position_range = value.Split(';');
				for (int i = (levels_position_range.Length - levels.Count); i>0; i--){
					levels.Add(new WallLevel());
				}
				for (int i = (levels_position_range.Length - 1); i>=0; i--){
					float.TryParse(levels_position_range[i], out levels[i]._settings.positionRange);
				}
				return;
			case "levels_step_back":
				string[] levels_step_back = value.Split(';');
				for (int i = (levels_step_back.Length - levels.Count); i>0; i--){
					levels.Add(new WallLevel());
				}
				for (int i = (levels_step_back.Length - 1); i>=0; i--){
					levels[i]._settings.stepsBackwards = (PLAYER_STEPS) (int.Parse(levels_step_back[i]));
				}
				return;
			case "levels_reset_direction":
				string[] levels_reset_dir = value.Split(';');
				for (int i = (levels_reset_dir.Length - levels.Count); i>0; i--){
					levels.Add(new WallLevel());
				}
				for (int i = (levels_reset_dir.Length - 1); i>=0; i--){
					levels[i]._settings.resetDirection = (int.Parse(levels_reset_dir[i]) != 0) ? true : false;
				}
				return;
			case "levels_rounds":
				string[] levels_rounds = value.Split(';');
				for (int i = (levels_rounds.Length - levels.Count); i>0; i--){
					levels.Add(new WallLevel());
				}
				for (int i = (levels_rounds.Length - 1); i>=0; i--){
					levels[i]._settings.rounds = (int.Parse(levels_rounds[i]));
				}
				return;
			case "levels_round_targets":
				string[] levels_round_targets = value.Split(';');
				for (int i = (levels_round_targets.Length - levels.Count); i>0; i--){
					levels.Add(new WallLevel());
				}
				for (int i = (levels_round_targets.Length - 1); i>=0; i--){
					levels[i]._settings.roundTargets = (int.Parse(levels_round_targets[i]));
				}
				return;
			case "levels_success_hits":
				string[] levels_success_hits = value.Split(';');
				for (int i = (levels_success_hits.Length - levels.Count); i>0; i--){
					levels.Add(new WallLevel());
				}
				for (int i = (levels_success_hits.Length - 1); i>=0; i--){
					levels[i]._settings.successHits = (int.Parse(levels_success_hits[i]));
				}
				return;
			case "levels_success_text":
				string[] levels_success_text = value.Split(';');
				for (int i = (levels_success_text.Length - levels.Count); i>0; i--){
					levels.Add(new WallLevel());
				}
				for (int i = (levels_success_text.Length - 1); i>=0; i--){
					levels[i]._settings.roundInformation = UnescapeText(levels_success_text[i]);
				}
				return;
			case "levels_visual_bound_box":
				string[] levels_target_range = value.Split(';');
				for (int i = (levels_target_range.Length - levels.Count); i>0; i--){
					levels.Add(new WallLevel());
				}
				for (int i = (levels_target_range.Length - 1); i>=0; i--){
					// Writes the backing field _targetsRange directly, not the TargetsRange
					// property.
					float.TryParse(levels_target_range[i], out levels[i]._targetsRange);
				}
				return;
			case "tutorials_type":
				string[] tutorials_type = value.Split(';');
				for (int i = (tutorials_type.Length - levels.Count); i>0; i--){
					levels.Add(new WallLevel());
				}
				for (int i = (tutorials_type.Length - 1); i>=0; i--){
					levels[i].tutorial.type = (TUTORIAL_TYPE)(int.Parse(tutorials_type[i]));
				}
				return;
			case "tutorials_intro":
				string[] tutorials_intro = value.Split(';');
				for (int i = (tutorials_intro.Length - levels.Count); i>0; i--){
					levels.Add(new WallLevel());
				}
				for (int i = (tutorials_intro.Length - 1); i>=0; i--){
					levels[i].tutorial.introMessage = UnescapeText(tutorials_intro[i]);
				}
				return;
			case "tutorials_success":
				string[] tutorials_success = value.Split(';');
				for (int i = (tutorials_success.Length - levels.Count); i>0; i--){
					levels.Add(new WallLevel());
				}
				for (int i = (tutorials_success.Length - 1); i>=0; i--){
					levels[i].tutorial.successMessage = UnescapeText(tutorials_success[i]);
				}
			return;
			case "tutorials_success_delay":
				string[] tutorials_success_delay = value.Split(';');
				for (int i = (tutorials_success_delay.Length - levels.Count); i>0; i--){
					levels.Add(new WallLevel());
				}
				for (int i = (tutorials_success_delay.Length - 1); i>=0; i--){
					float.TryParse(tutorials_success_delay[i], out levels[i].tutorial.successHoldDelay);
				}
				return;
			case "tutorials_failure":
				string[] tutorials_failure = value.Split(';');
				for (int i = (tutorials_failure.Length - levels.Count); i>0; i--){
					levels.Add(new WallLevel());
				}
				for (int i = (tutorials_failure.Length - 1); i>=0; i--){
					levels[i].tutorial.failureMessage = UnescapeText(tutorials_failure[i]);
				}
				return;
			case "tutorials_clock":
				string[] tutorials_clock = value.Split(';');
				for (int i = (tutorials_clock.Length - levels.Count); i>0; i--){
					levels.Add(new WallLevel());
				}
				for (int i = (tutorials_clock.Length - 1); i>=0; i--){
					levels[i].tutorial.clockTime = int.Parse(tutorials_clock[i]);
				}
				return;
			case "tutorials_gesture_type":
				string[] tutorials_gesture_type = value.Split(';');
				for (int i = (tutorials_gesture_type.Length - levels.Count); i>0; i--){
					levels.Add(new WallLevel());
				}
				for (int i = (tutorials_gesture_type.Length - 1); i>=0; i--){
					levels[i].tutorial.visualGesture = (VISUAL_GESTURES)(int.Parse(tutorials_gesture_type[i]));
				}
				return;
			case "tutorials_gesture_time":
				string[] tutorials_gesture_time = value.Split(';');
				for (int i = (tutorials_gesture_time.Length - levels.Count); i>0; i--){
					levels.Add(new WallLevel());
				}
				for (int i = (tutorials_gesture_time.Length - 1); i>=0; i--){
					float.TryParse(tutorials_gesture_time[i], out levels[i].tutorial.trailTime);
				}
				return;
		  // Every target key goes through the same length-prefixed parser, which selects the field
		  // to set by key.
		  case "targets_id":
				values_array = value.Split(';');
				LoadNestedParameter(values_array, key);
				return;
			case "targets_start_score":
				values_array = value.Split(';');
				LoadNestedParameter(values_array, key);
				return;
			case "targets_end_score":
				values_array = value.Split(';');
				LoadNestedParameter(values_array, key);
				return;
			case "targets_initial_delay":
				values_array = value.Split(';');
				LoadNestedParameter(values_array, key);
				return;
			case "targets_life_time":
				values_array = value.Split(';');
				LoadNestedParameter(values_array, key);
				return;
			case "targets_respawn_time":
				values_array = value.Split(';');
				LoadNestedParameter(values_array, key);
				return;
			case "targets_lives_number":
				values_array = value.Split(';');
				LoadNestedParameter(values_array, key);
				return;
			case "targets_probability":
				values_array = value.Split(';');
				LoadNestedParameter(values_array, key);
				return;
			case "targets_speed_x":
				values_array = value.Split(';');
				LoadNestedParameter(values_array, key);
				return;
			case "targets_speed_y":
				values_array = value.Split(';');
				LoadNestedParameter(values_array, key);
				return;
			case "targets_initial_size":
				values_array = value.Split(';');
				LoadNestedParameter(values_array, key);
				return;
			case "targets_end_size":
				values_array = value.Split(';');
				LoadNestedParameter(values_array, key);
				return;
			case "targets_duration":
				values_array = value.Split(';');
				LoadNestedParameter(values_array, key);
				return;
			case "targets_start_delay":
				values_array = value.Split(';');
				LoadNestedParameter(values_array, key);
				return;
			case "targets_loop":
				values_array = value.Split(';');
				LoadNestedParameter(values_array, key);
				return;
			case "targets_vertical_pos":
				values_array = value.Split(';');
				LoadNestedParameter(values_array, key);
				return;
			case "targets_horizontal_pos":
				values_array = value.Split(';');
				LoadNestedParameter(values_array, key);
				return;
			case "targets_bound_box":
				values_array = value.Split(';');
				LoadNestedParameter(values_array, key);
				return;
		}
	}

	/// <summary>
	/// Reads length-prefixed groups: for "2;5;7;1;3", level 0 gets targets set to 5 and 7, and
	/// level 1 gets one target set to 3.
	/// </summary>
	public void LoadNestedParameter(string[] str_list, string key){
		int len = str_list.Length, count = 0, current_level_index=0;
		for(int i=0; i<len; i++){
			// Levels are created only one step ahead, so the number of groups decides how many
			// levels exist.
			if(current_level_index == levels.Count)
				levels.Add(new WallLevel());

			WallLevel current_level = levels[current_level_index];
			// Throws on a non-integer count; a count past the array's end makes the str_list
			// indexing below throw.
			count = int.Parse(str_list[i]);

			// Adds targets until the level has count entries; a level that already has more keeps
			// its extra targets unchanged.
			for (int j = (count - current_level.targets.Count); j>0; j--){
				current_level.targets.Add(new WallTargetSettings());
			}

			for (int j = (count - 1); j>=0; j--){
				switch(key){
					case "targets_id":
						// continue here moves to the next j of the inner loop, not to the next
						// group.
						current_level.targets[j].id 					= (TARGET_TYPE)(int.Parse(str_list[i+1+j]));
						continue;
					case "targets_start_score":
						current_level.targets[j].scoreSettings.minScore = int.Parse(str_list[i+1+j]);
						continue;
					case "targets_end_score":
						current_level.targets[j].scoreSettings.maxScore = int.Parse(str_list[i+1+j]);
						continue;
					case "targets_initial_delay":
						float.TryParse(str_list[i+1+j], out current_level.targets[j].life.initialDelay);
						continue;
					case "targets_life_time":
						float.TryParse(str_list[i+1+j], out current_level.targets[j].life.lifeTime);
						continue;
					case "targets_respawn_time":
						float.TryParse(str_list[i+1+j], out current_level.targets[j].life.respawnTime);
						continue;
					case "targets_lives_number":
						current_level.targets[j].life.livesNumber = int.Parse(str_list[i+1+j]);
						continue;
					case "targets_probability":
						float.TryParse(str_list[i+1+j], out current_level.targets[j].life.probability);
						continue;
					case "targets_speed_x":
						float.TryParse(str_list[i+1+j], out current_level.targets[j].activity.speed.x);
						continue;
					case "targets_speed_y":
						float.TryParse(str_list[i+1+j], out current_level.targets[j].activity.speed.y);
						continue;
					case "targets_initial_size":
						current_level.targets[j].activity.size.initialSize = (SIZE)(int.Parse(str_list[i+1+j]));
						continue;
					case "targets_end_size":
						current_level.targets[j].activity.size.endSize = (SIZE)(int.Parse(str_list[i+1+j]));
						continue;
					case "targets_duration":
						float.TryParse(str_list[i+1+j], out current_level.targets[j].activity.size.duration);
						continue;
					case "targets_start_delay":
						float.TryParse(str_list[i+1+j], out current_level.targets[j].activity.size.startDelay);
						continue;
					case "targets_loop":
						current_level.targets[j].activity.size.loop = (int.Parse(str_list[i+1+j]) != 0) ? true : false;
						continue;
					case "targets_vertical_pos":
						current_level.targets[j].activity.positioning.vertical = (WALL_LOCATION)(int.Parse(str_list[i+1+j]));
						continue;
					case "targets_horizontal_pos":
						float.TryParse(str_list[i+1+j], out current_level.targets[j].activity.positioning.horizontal);
						continue;
					case "targets_bound_box":
						float.TryParse(str_list[i+1+j], out current_level.targets[j].activity.positioning.boundBox);
						continue;
			    default:
			      // An unknown key logs once per target of every level, and no field is changed.
			      Debug.LogError("Unrecognize parameter: " + key);
			      break;
				}
			}
			// Skips the count values just consumed; the loop's own i++ then lands on the next
			// group's count.
			i = i + count;
			current_level_index++;
		}
	}

	//------------------------------------------------//
	//- Behaviour methods			                     -//
	//------------------------------------------------//
	public override void FinalizeParameters(){
		base.FinalizeParameters();

		WallMinigameData data_ = GameData.MinigameObject.WallData;

		// A wall prefab is created only when no wall was assigned and no WallDisplay instance
		// exists yet; the display then registers itself as the singleton read below.
		if(shoottingWall == null && WallDisplay.Instance == null){
			shoottingWall = (GameObject)GameObject.Instantiate(data_.wallPrefab);
		}

		_wallDisplay = WallDisplay.Instance;

		// The manager is given every level, and when the current difficulty has levels, the list
		// is replaced by just those, so later indices refer to the filtered list.
		m_difficultyManager.SetLevelList(levels.Cast<GameLevel>().ToList());
		if(m_difficultyManager.IsDifficultyAvailable(m_current_difficulty)){
			List<WallLevel> levelsForDifficulty = m_difficultyManager.GamesAvailableListForDifficulty(m_current_difficulty).Cast<WallLevel>().ToList();
			levels.Clear();
			levels = levelsForDifficulty;
		}
	}

	public override IEnumerator CustomIntro(){
		switch(m_name) {
			case "Pumpkin":
			/* no lightning */
				break;
			case "Christmas":
			/* no lightning */
				break;
			default:
				// Dims the scenario lighting for every variant except the two named above.
				GameData.StadiumObject.Settings.SetScenarioLighting(0.5f, 2.0f);
				break;
	  }

		yield return true;
	}

	protected override void GenerateTarget(){}

	public override Vector3 GenerateShootingPosition(){
		// First call: starting at debugLevel-1 lets NextLevel advance one step, so debugLevel 2
		// finishes level 1 and starts level 2 if its tutorial check passes.
		if(_currentLevelIndex == -1){
			_currentLevelIndex = (debugLevel > 0) ? (debugLevel-1) : _currentLevelIndex;
			NextLevel();
        }
        else if(levels[_currentLevelIndex].IsRoundBased){
			// Round-based levels swap in a fresh set of targets each shot until their rounds run
			// out, then move on to the next level.
			if(levels[_currentLevelIndex].AvailableRounds > 0){
				_wallDisplay.RemoveChildren();
				_wallDisplay.SetTargets(levels[_currentLevelIndex].NextRoundTargets());
			}
			else{
				_wallDisplay.RemoveChildren();
				NextLevel();
			}
        }
		else if(!ActiveTargets()){
			NextLevel();
        }

		_wallDisplay.UpdateWall();
		CheckRoundsSystem();

		// PlayerPosition reads GetPosition, which draws a new random lateral offset on every call.
		PlayerPosition = GetPosition;

		return PlayerPosition;
	}

	protected override void GenerateShootingChance(){
		GameData.PlayerControl.EnableShoot(true);
		// Clears the per-shot hit state so that OnShootEnd and the combo logic only see hits from
		// this shot.
		_hitCount          = 0;
		_comboPointsCount  = 0;
		_comboPointsScore  = 0;
		_multiplierApplies = false;
	}

	public override void BallFirstCollision(Collision collision){
		// Only the first collision of a shot ends it; later bounces return here without effect.
		if(Minigame.NextChanceCalled){
			return;
		}

		switch(collision.gameObject.tag){
			case "wall_trigger":
				// Hitting the wall trigger ends the shot after 0.5 s, and any other first contact
				// waits 0.8 s.
				NextChance(.5f);
				return;
			default:
				NextChance(0.8f);
				return;
		}
	}

	public override void NextChance(float delay = 0){
		// The Christmas variant ignores the delay argument and ends the shot at once, except on a
		// passed last level, where the ending waits 3 s once no rounds remain.
		switch(m_name) {
			case "Christmas":
				if(!NextLevelAvailable()){
					if(CanPassNextLevel()){
						// Reached only on the last level when its pass condition holds; the tree
						// and snow effects start before the shot ends.
						SantaController.Instance.TurnOn();
						XmasAssetsManager.Instance.EmitSnowOnTrees();
						if(CurrentLevel().AvailableRounds > 0){
							FinishCurrentChance();
						}
						else{
							GameData.MinigameObject.Invoke("FinishCurrentChance", 3f);
						}
					}
					else{
						GameData.EndShot(false);
					}
				}
				else{
					GameData.EndShot(false);
				}
				break;
			default:
				GameData.EndShotWithDelay(false, delay);
				break;
		}
	}

	public override void FinishCurrentChance() {
			GameData.EndShot(false);
	}

	public override void FinalizeGameSettings() {
		GameData.StadiumObject.Settings.EnableLights(true);
	}


	public override bool OnShootEnd(){
		// launched at the end of the shoot phase. Manages losing a streak, a shield or a life
		// after a missed shot.
		if(!_multiplierApplies){
			// A shot with no target hit and no shield left costs the multiplier; the wall's
			// multiplier visual is swapped when it is shown.
			if(CurrentShield <= 0 && CurrentMultiplier > 1){
				LoseMultiplier();
				if(_wallDisplay.ActiveMultiplier()){
					_wallDisplay.SwapMultiplier();
				}
			}
		}

		// A complete miss uses up a shield when there is one, and otherwise costs a life if lives
		// are in use.
		if(_hitCount == 0){
			if(m_current_shield > 0){
				// The shield is spent only when it protects something, namely a multiplier above 1
				// or a life.
				if(m_current_multiplier > 1 || UsingLives){
					LoseShield();
				}

				// Once shields reach 0, the progress panel is redrawn without its shield
				// indicator.
				if(CurrentShield == 0){
					if(_GUI.ProgressPanelType == PROGRESS_PANEL_TYPE.LIVES){
						_GUI.ShowLifePanel(true, false);
					}
					else if(_GUI.ProgressPanelType == PROGRESS_PANEL_TYPE.SHOTS){
						_GUI.ShowShotsPanel(true, false);
					}
				}
			}
			else if(UsingLives){
				LoseLife();
			}
		}

		// Always returns false, so the miss handling above never ends the shot by itself.
		return false;
	}

	public override bool MinigameEnd(){
		// Round-based levels keep the game going while rounds remain; afterwards it ends on the
		// last level or when the level's pass condition fails.
		if(IsRoundBased()){
			if(levels[_currentLevelIndex].AvailableRounds > 0)
				return false;
			return (!NextLevelAvailable() || !CanPassNextLevel());
		}
		else if(!ActiveTargets() && !NextLevelAvailable() && !IsDifficultyBased)
			return true;

		return false;
	}
	//------------------------------------------------//
	//- Target collision methods		               -//
	//------------------------------------------------//
	public override bool TargetHit(Minigame_TargetTrigger trigger){

		WallTargetTrigger targetTrigger = (WallTargetTrigger)trigger;
		// Each target scores once per shot, and nothing scores after the wall itself has been hit.
		if(targetTrigger.Parent.HasBeenHit || _wallDisplay.WallHasBeenHit){
			return false;
		}

		// The shared hit sound plays only for the first hit of a shot and only when the trigger
		// has no clip of its own.
		if(_hitCount == 0 && trigger.m_hit_noise.audioClip == null){
			AudioManager.PlaySFX(AudioManager.Instance.audioCollection.minigameWall.targetHit, 0);
		}

		_hitCount++;
		ComboHitCount(targetTrigger);
		_multiplierApplies                 = true;
		targetTrigger.Parent.HasBeenHit    = true;
		// Adds the hit to the level's own counter, separate from the per-shot _hitCount.
		CurrentWallLevel().CurrentHits++;

		if(Minigame.GameInfoExists()){
			GameData.GUIManager.ShowThresholdToBeat(GameData.PlayerStats.CurrentGameInfo().HighScore, m_bronze_score, m_silver_score, m_gold_score, Score);
		}

		// In tutorial mode a hit starts the blast phase and passes a BLAST tutorial level.
		if(m_gameMode == GAME_MODE.TUTORIAL && CurrentTutorial().type == TUTORIAL_TYPE.BLAST){
			FireUpBlastPhase();
			PassTutorialOfType(TUTORIAL_TYPE.BLAST);
		}

		return true;
	}
  public override float BallShootingHeight(float flickLength){
    // InverseLerp clamps to [0, 1], so a flick of a quarter screen height gives 0.34, and any
    // flick of half the screen height or more gives 0.4.
    return Mathf.Lerp(MIN_SHOOTING_HEIGHT, MAX_SHOOTING_HEIGHT, Mathf.InverseLerp(0f, Screen.height/2, flickLength));
  }

  public override float BallShootingSpeed(float flickLength, float currentHeight){
			// horizontal distance between player and target (d)
			float distance    = new Vector2(0, TargetPosition.x - GameData.Ball.transform.position.x).magnitude;
			// calculate what would be the parabola's velocity by which the ball hits to collector point
			float speed       = Mathf.Sqrt(distance * Physics.gravity.magnitude/MAX_SHOOTING_HEIGHT);

			return speed;
  }

  public override float MaxShootAngle(){
      return MAX_SHOOTING_ANGLE;
  }


	//------------------------------------------------//
	//- Target streak hit			  	               -//
	//------------------------------------------------//
    private void ComboHitCount(WallTargetTrigger target){
        // Only POINTS targets add to the combo, so other score types count as hits without feeding
        // the bonus.
        switch(target.ScoreType){
			case SCORE_TYPE.POINTS:
				this._comboPointsCount++;
				this._comboPointsScore += target.Points;
				return;
        }
    }

    private void RevealScore(){
        if(this._comboPointsScore > 0){
            // The revealed amount is scaled by the blast-phase multiplier, and nothing is shown
            // when no points were collected.
            _GUI.RevealScoreWithDelay(this._comboPointsScore*CurrentBlastPhaseMultiplier(), IsBlastPhaseOn);
        }

    }
	//------------------------------------------------//
	//- Wall collision methods		              -//
	//------------------------------------------------//
	public void WallHasBeenHit(Vector3 hitPoint){
		// The bonus is added before the score reveal, so the combo banner and its score come
		// before the per-shot total.
		ComboBonus(hitPoint);
		RevealScore();
	}

	private void ComboBonus(Vector3 spawnPoint){
		// Two or more POINTS hits add their summed points times the multiplier again; targets
		// worth 10, 20 and 30 at multiplier 2 add 120.
		if(this._comboPointsCount > 1){
			this._GUI.RevealComboBonus(this._comboPointsCount);
			GameData.MinigameObject.CurrentMinigame.AddScore(this._comboPointsScore * CurrentMultiplier, true, false);
			AudioManager.PlaySFX(AudioManager.Instance.audioCollection.minigameWall.multipleHit, 0);
		}

		if(m_gameMode != GAME_MODE.TUTORIAL)
			return;

		// Four hits pass either tutorial type, but PassTutorialOfType only marks the level whose
		// tutorial type matches.
		if(this._comboPointsCount >= 3){
			this.PassTutorialOfType(TUTORIAL_TYPE.TRIPLE_HIT);
		}

		if(this._comboPointsCount > 3){
			this.PassTutorialOfType(TUTORIAL_TYPE.OVER_TRIPLE);
		}
	}
	//------------------------------------------------//
	//- Camera and trail methods	                   -//
	//------------------------------------------------//
	public override bool ResetPlayerCameraDirection(){

		// The step is added to distanceFromWall, but PlayerDistance clamps it back to 15 the next
		// time it is read.
		distanceFromWall += StepBackwards;

		if(CurrentWallLevel()._settings.resetDirection){
			// Turns the camera back toward the wall centre at a height of 1.5 when the level asks
			// for it.
			GameData.GameCamera.LookAt(new Vector3(WALL_POSITION, 1.5f, 0));
		}

		bool firstTime = false;
		// Returns true only on the first call after construction or Reset.
		if(!_main_camera_setup){
			firstTime = true;
			_main_camera_setup = true;
		}
		return firstTime;
	}
	//------------------------------------------------//
	//- GameLevel methods					       -//
	//------------------------------------------------//
	public override void BallKicked(){
		GameData.PathManager.ShowTrail(false);
		_GUI.ShowTutorialGesture(false);
		_GUI.DismissTutorialText();
	}

	/// <summary>
	/// IsRoundBased is checked here while the index still points at the previous level, so the flag
	/// and the Christmas light index describe the level being left.
	/// </summary>
	private void SetCurrrentLevel(int level){
		bool setup_round_instructions = false;

		if(IsRoundBased()){
			_wallDisplay.RemoveChildren();
			setup_round_instructions = true;
			switch(m_name) {
				case "Christmas":
					if(XmasLightsController.Instance != null) {
						XmasLightsController.Instance.TurnOnAtIndex(_currentLevelIndex);
					}
					break;
			}
		}
		AudioManager.PlaySFX(AudioManager.Instance.audioCollection.minigameWall.roundPassed, 0);
		// The same level is set up again only for tutorial or difficulty levels; a non-tutorial
		// replay of the same index just plays the sound.
		if(_currentLevelIndex != level || IsTutorialBased() || IsDifficultyBased){
			// The intro message waits for the outgoing level's success hold delay, and on the
			// first level it shows at once.
			float delay = (_currentLevelIndex >= 0) ? CurrentTutorial().successHoldDelay : 0;
			_wallDisplay.DestroyHiddenTargets();
			_currentLevelIndex = level;
      // Assigned 17 just before SetBounds reads it, so the posts are placed for that width.
      CurrentWallLevel().TargetsRange = WALL_WIDTH_BOUNDS;
      SetBounds();
			_wallDisplay.SetTargets(levels[_currentLevelIndex].TargetsToSpawn());
      _GUI.ShowTutorialMessage(CurrentTutorial().introMessage, delay);

			if(IsRoundBased()){
				// Round-based levels add rounds + 1 tries to the running total, while other levels
				// reset the total to 200.
				m_total_tries += levels[_currentLevelIndex]._settings.rounds + 1;
			}
			else{
			    m_total_tries = MAX_TRIES_PER_LEVEL;
			}

			if(IsRoundBased()){
				m_rounds_panel_setup = false;
				CheckRoundsSystem();
				DisplayInstructions((CurrentLevel().IndexID), (CurrentLevel().IndexID == (levels.Count - 1)));
			    // Moving from a non-round level into a round-based one swaps the lives panel for
			    // the shots panel; the else branch swaps it the other way.
			    if(_currentLevelIndex > 0 && !setup_round_instructions){
						_GUI.ShowLifePanel(false, false);
						_GUI.ShowShotsPanel(true, (CurrentShield > 0));
					}
			}
			else{
			    if(_currentLevelIndex > 0 && setup_round_instructions){
					_GUI.ShowShotsPanel(false, false);
					_GUI.ShowLifePanel(true, (CurrentShield > 0));
				}
			}

			if(m_gameMode == GAME_MODE.TUTORIAL){
				// A tutorial with a clock time above 0 sets the time limit and starts the timer
				// system; the timer panel is shown whenever a limit is set.
				if(CurrentTutorial().clockTime > 0){
		    		m_time_limit = CurrentTutorial().clockTime;
		    		CheckTimeSystem(true);
		    	}

					_GUI.ShowTimerPanel((m_time_limit > 0));
			}

			// A level distance of 0 or less keeps the current player distance.
			if(CurrentWallLevel().Distance > 0){
				PlayerDistance = CurrentWallLevel().Distance;
			}

			positionRange  = (CurrentWallLevel()._settings.positionRange >= 0) ? CurrentWallLevel()._settings.positionRange : positionRange;
		}
	}

	/// <summary>
	/// Finishes the current level, then either sets up the next one or ends the minigame when no
	/// level is left or the difficulty manager is ready to end.
	/// </summary>
	public void NextLevel(){

		if(_currentLevelIndex != -1){
			CurrentLevel().Finish();
		}

		if(NextLevelAvailable() || IsDifficultyBased){

			int level = _currentLevelIndex;
			// Before any level, CurrentTutorial falls back to level 0's tutorial, because
			// CurrentIndex maps -1 to 0.
			string final_msg = CurrentTutorial().failureMessage;
			Color message_color = Color.red;
			// A failed tutorial keeps the same index, so the level is replayed with the failure
			// message in red.
			if(HasPassedTutorial()){
				final_msg = (_currentLevelIndex >= 0) ? CurrentTutorial().successMessage : string.Empty;
				message_color = Color.white;
				level = _currentLevelIndex + 1;
			}

			if(IsDifficultyBased){
				// The difficulty manager's choice overrides the index chosen above.
				level = m_difficultyManager.NextLevelIndex();
			}

			_GUI.ShowTutorialResult(final_msg, message_color, CurrentTutorial().successHoldDelay, false);

			// When the manager reports it is ready to end, control falls through to EndMinigame
			// even though a next level exists.
			if(!m_difficultyManager.IsReadyToEnd){
				SetCurrrentLevel(level);
				return;
			}
		}

		Debug.Log("No more Tiers available, finishing game...");
		GameData.MinigameObject.EndMinigame();
	}

	public bool HasPassedTutorial(){
		// Non-tutorial levels, and the state before the first level, always count as passed.
		if(IsTutorialBased() && _currentLevelIndex >= 0)
			return (CurrentWallLevel().TutorialPassed);

		return true;
	}

	public void PassTutorialOfType(TUTORIAL_TYPE type){
		// Hits for a different tutorial type are ignored, so each level can only be passed by its
		// own type.
		if(CurrentWallLevel().tutorial.type != type)
			return;

		CurrentWallLevel().TutorialPassed = true;
	}

	public bool IsRoundBased(){
		if(_currentLevelIndex >= 0){
			return (levels[_currentLevelIndex].IsRoundBased);
		}
		return false;
	}

	public bool NextLevelAvailable(){
		// At index -1 this is true for any non-empty list; for an empty list -1 < -1 is false.
		return (_currentLevelIndex < (levels.Count - 1));
	}

    public override GameLevel CurrentLevel(){
		return levels[CurrentIndex()];
	}

	private int CurrentIndex(){
		// Before the first level this falls back to index 0; with an empty levels list,
		// CurrentLevel then throws.
		return (_currentLevelIndex >= 0) ? _currentLevelIndex : 0;
	}

	public WallLevel CurrentWallLevel(){
		return (WallLevel)CurrentLevel();
	}

	public Tutorial CurrentTutorial(){
		return CurrentWallLevel().tutorial;
	}
	//------------------------------------------------//
	//- Private methods           	                   -//
    //------------------------------------------------//
	private bool ActiveTargets(){
		return _wallDisplay.ActiveTargets();
	}

	private bool CanPassNextLevel(){
		// Indexes with _currentLevelIndex directly, so a level must already be set before this is
		// called.
		return levels[_currentLevelIndex].CanPassNextRound;
	}

	private bool IsTutorialBased(){
		return (!(CurrentWallLevel().tutorial.type == TUTORIAL_TYPE.DEFAULT));
	}

	public bool IsHalloweenGame(){
		return (m_name == "Pumpkin");
	}

	private void SetBounds(){
    // A range of 0 or less shrinks any existing posts and creates none.
    if(CurrentWallLevel().TargetsRange <= 0f){
      if(_rightPost!=null){
        _rightPost.GetComponent<BoundingPost>().Scale(false);
      }
      if(_leftPost!=null){
        _leftPost.GetComponent<BoundingPost>().Scale(false);
      }
      return;
    }

    if(_rightPost==null){
      // A new post is placed at z = -range/2 (for example -8.5 when the range is 17), while an
      // existing one tweens there over 2 seconds.
      _rightPost = GameObject.Instantiate(GameData.MinigameObject.WallData.postPrefab) as GameObject;
      Vector3 position = _rightPost.transform.position;
      position.z = -(CurrentWallLevel().TargetsRange/2f);
      _rightPost.transform.position = position;
      _rightPost.GetComponent<BoundingPost>().Scale(true);
    }
    else{
      iTween.MoveTo(_rightPost, new Vector3(_rightPost.transform.position.x, _rightPost.transform.position.y, -(CurrentWallLevel().TargetsRange/2f)), 2);
    }

    if(_leftPost==null){
      _leftPost = GameObject.Instantiate(GameData.MinigameObject.WallData.postPrefab) as GameObject;
      Vector3 position = _leftPost.transform.position;
      position.z = CurrentWallLevel().TargetsRange/2f;
      _leftPost.transform.position = position;
      _leftPost.GetComponent<BoundingPost>().Scale(true);
    }
    else{
      iTween.MoveTo(_leftPost, new Vector3(_leftPost.transform.position.x, _leftPost.transform.position.y, (CurrentWallLevel().TargetsRange/2f)), 2);
    }
	}
	//------------------------------------------------//
	//- Player position methods	                   -//
	//------------------------------------------------//
	public override void OnDrawGizmos(Minigame minigame){
		base.OnDrawGizmos(minigame);
		// Uses the raw distanceFromWall, not the clamped PlayerDistance, so the sphere shows the
		// stored value.
		Vector3 position = new Vector3(WALL_POSITION - distanceFromWall, 0, 0);
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(position, 0.5f);


		Gizmos.color = Color.blue;
		// The blue box spans the full lateral range along z, for example 6 units when
		// positionRange is 3.
		Gizmos.DrawWireCube(position, new Vector3(1, 1, positionRange*2));

	}
}
