/*
 * Spawns and removes a minigame's obstacle targets and its single wall, placing obstacles on a
 * grid of positions. ObstacleTarget.ObstacleHit feeds each hit into _obstaclesHit, whose scores
 * add up to the bonus points. Each hit also advances a persisted hit counter that unlocks trophies
 * at 1, 100 and 1000 hits. SetupPositions or SetAvailablePositions supplies the grid that
 * BringInObstacle places obstacles on. UpdateObstacles broadcasts ObstacleUpdate so every enabled
 * target can refresh itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObstacleManager : MonoBehaviour
{
    [SerializeField]
    List<ObstacleTarget> _obstaclePrefabs = new List<ObstacleTarget> ();

    /// <summary>
    /// Obstacles currently spawned by BringInObstacle; ObstaclesActive counts this list.
    /// </summary>
    List<ObstacleTarget> _currentObstacles = new List<ObstacleTarget> ();

    /// <summary>
    /// One entry is added per hit event, so an obstacle hit twice counts twice in
    /// GetCurrentBonusPoints.
    /// </summary>
    List<ObstacleTarget> _obstaclesHit = new List<ObstacleTarget> ();

    GridManager _positionsGrid = new GridManager ();

    int _hitCounter = 0;

    GameObject _currentWall = null;

    /// <summary>
    /// Only the first instance to wake assigns itself here; later ones leave Instance unchanged.
    /// </summary>
    public static ObstacleManager Instance = null;

    public delegate void HandleObstacleUpdate ();
    public static event HandleObstacleUpdate ObstacleUpdate;

    #region Properties

    public int ObstaclesActive
    {
        get { return _currentObstacles.Count; }
    }

    public bool AnyObstacleActive
    {
        get { return ObstaclesActive > 0; }
    }

    #endregion

    void Awake ()
    {
        if (Instance == null) {
            Instance = this;
        }

        // The counter is stored in PlayerPrefs under "obstacle_hit", so trophy thresholds
        // accumulate across play sessions.
        _hitCounter = PlayerPrefs.GetInt ("obstacle_hit", 0);
    }
    void OnEnable ()
    {
        ObstacleTarget.ObstacleHit += ObstacleHasBeenHit;
    }
    void OnDisable ()
    {
        ObstacleTarget.ObstacleHit -= ObstacleHasBeenHit;
    }
    public void SetupPositions (GridManager currentGrid)
    {
        _positionsGrid = currentGrid;
    }
    void ObstacleHasBeenHit (ObstacleTarget obstacle)
    {
        _obstaclesHit.Add (obstacle);

        CheckHitCounter ();
    }
    void CheckHitCounter ()
    {
        _hitCounter++;

        PlayerPrefs.SetInt ("obstacle_hit", _hitCounter);

        // Equality checks award each trophy only on the exact hit that reaches its threshold, e.g.
        // the 100th, and not again on later hits.
        if (_hitCounter == 1)
            PlayerManager.TrophyUnlocked (Achievement.TROPHY.Lucky_Strike);
        else if (_hitCounter == 100)
            PlayerManager.TrophyUnlocked (Achievement.TROPHY.On_The_Spot);
        else if (_hitCounter == 1000)
            PlayerManager.TrophyUnlocked (Achievement.TROPHY.Freekick_Specialist);
    }
    public int GetCurrentBonusPoints ()
    {
        int bonusPoints = 0;

        foreach (ObstacleTarget obs in _obstaclesHit) {
            bonusPoints += obs.CurrentScore;
        }

        return bonusPoints;
    }
    public void BringInObstacle (ObstacleTarget.ID obstacleID)
    {
        // When the grid is full, this logs a message and returns without spawning anything.
        if (_positionsGrid.AreAllPositionsTaken ()) {
            Debug.Log ("Can't bring any more obstacles in, there no position available to take");
            return;
        }

        // The first prefab in _obstaclePrefabs whose Identifier matches is cloned.
        GameObject obstacle = GameObject.Instantiate (_obstaclePrefabs.Find (obs => obs.Identifier == obstacleID).gameObject) as GameObject;

        ObstacleTarget target = obstacle.GetComponent<ObstacleTarget> ();

        // Each new obstacle is placed at the grid's centre unit, as returned by
        // GetCenterPositionInGrid.
        target.SetGridPosition (GetGridCenterUnit ());

        _currentObstacles.Add (target);
    }
    public void BringInWall (ObstacleTarget.ID obstacleID, Vector3 target, Vector3 shootPosition, Vector3 offset)
    {
        //Remove current wall in
        if (obstacleID == ObstacleTarget.ID.NONE) {
            // ID NONE destroys any current wall and skips positioning.
            if (_currentWall != null)
                GameObject.Destroy (_currentWall);
            return;
        }

        if (_currentWall == null) {
            
            _currentWall = GameObject.Instantiate (_obstaclePrefabs.Find (obs => obs.Identifier == obstacleID).gameObject) as GameObject;
        } else {

            // A wall with the same ID is kept and only repositioned. One with a different ID is
            // destroyed immediately so that its replacement is the only wall in the scene.
            if (_currentWall.GetComponent<ObstacleTarget> ().Identifier != obstacleID) {
                GameObject.DestroyImmediate (_currentWall);
                _currentWall = GameObject.Instantiate (_obstaclePrefabs.Find (obs => obs.Identifier == obstacleID).gameObject) as GameObject;
            }
        }  

        UpdateWallPosition (target, shootPosition, offset);
    }
    public void BringRandomWall (Vector3 target, Vector3 shootPosition, Vector3 offset)
    {
        // Integer Random.Range excludes its upper bound, so with the four ID values this yields 1
        // to 3. It never yields 0 (NONE), so the cast always names a wall.
        int wallID = UnityEngine.Random.Range (1, (int)Enum.GetValues (typeof(ObstacleTarget.ID)).Length);

        BringInWall ((ObstacleTarget.ID)wallID, target, shootPosition, offset);
    }
    public void UpdateWallPosition (Vector3 target, Vector3 shootPosition, Vector3 offset)
    {
        if (_currentWall == null)
            return;
        
        // The wall sits halfway between the shooter and the target, plus the offset. For example,
        // a shot from (0,0,0) to (0,0,20) with offset (0,1,0) gives (0,1,10), and LookAt then
        // turns the wall toward the target.
        _currentWall.transform.position = ((target - shootPosition) / 2) + shootPosition + offset;
        _currentWall.transform.LookAt (target);
    }
    public void RemoveObstacle (ObstacleTarget.ID obstacleID)
    {
        ObstacleTarget toRemove = _currentObstacles.Find (obs => obs.Identifier == obstacleID);

        RemoveObstacle (toRemove);
    }
    public void RemoveWall ()
    {
        if (_currentWall != null)
            GameObject.Destroy (_currentWall);
    }
    public void RemoveAll ()
    {
        // Obstacles in the hit list are released and destroyed first, then the spawned ones; both
        // lists end empty and the wall is destroyed at once.
        RemoveObstacleList (_obstaclesHit);

        RemoveObstacleList (_currentObstacles);

        if (_currentWall != null)
            GameObject.DestroyImmediate (_currentWall.gameObject);
    }
    void FreeUpObstaclePosition (ObstacleTarget obstacle)
    {
        if (obstacle != null) {
            _positionsGrid.ReleaseGridUnit (obstacle.Grid);
        }
    }
    /// <summary>
    /// Reached from RemoveObstacle(ID) with the first spawned obstacle carrying that ID. If none
    /// matches, null comes through, both null checks skip their work, and removing null leaves the
    /// list unchanged.
    /// </summary>
    void RemoveObstacle (ObstacleTarget obstacle)
    {
        FreeUpObstaclePosition (obstacle);

        _currentObstacles.Remove (obstacle);

        if (obstacle != null)
            GameObject.Destroy (obstacle.gameObject);
    }
    void RemoveObstacleList (List<ObstacleTarget> obstacles)
    {
        foreach (ObstacleTarget obs in obstacles) {
            if (obs != null) {
                FreeUpObstaclePosition (obs);
                GameObject.Destroy (obs.gameObject);
            }
        }

        obstacles.Clear ();
    }
    void SortByDifficulty ()
    {
        // Orders by the TYPE enum value, so GO_THROUGH obstacles come before BOUNCE_OFF ones.
        _currentObstacles.Sort ((x, y) => x.Type.CompareTo (y.Type));
    }
    /// <summary>
    /// Only the hit list is cleared: bonus points restart at zero while spawned obstacles and the
    /// wall stay in place.
    /// </summary>
    public void Reset ()
    {
        _obstaclesHit.Clear ();
    }
    public void UpdateObstacles (bool bSuccess)
    {
        // Raises ObstacleUpdate, which enabled ObstacleTargets handle by running UpdateTarget.
        if (ObstacleUpdate != null)
            ObstacleUpdate ();
    }

    public void SetAvailablePositions (GridManager currentGrid)
    {
        _positionsGrid = currentGrid;
    }

    GridUnit GetGridCenterUnit ()
    {
        return _positionsGrid.GetCenterPositionInGrid ();
    }
}
