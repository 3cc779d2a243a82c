/*
 * Runs the passing level: Init lays out an areaWidth × areaDepth grid of spawn cells in front of
 * the ball, then spawns roundTargets targets, each placed on a random free cell by a coroutine.
 * Each UpdateLevel spends a round, replaces power-ups near random still-active targets, and raises
 * the static LevelUpdateEvent that targets use to reset their power-up flag and remove themselves
 * once hit. TargetCleanup drops a target from the active list, and AllBucketsHit turns true when
 * that list is empty. Finish and Reset destroy the remaining targets, the multiplier and the
 * power-ups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class PassingLevel : GameLevel
{
    public delegate void HandleLevelUpdate();

    public event Action OnLevelUpdate;
    /// <summary>
    /// Static, so every live PassingTarget can subscribe without holding a reference to the level;
    /// it is raised from UpdateLevel.
    /// </summary>
    public static event PassingLevel.HandleLevelUpdate LevelUpdateEvent;

    /// <summary>
    /// Distance in world units between neighbouring grid cells, used both across and in depth.
    /// </summary>
    public const float BUCKET_SPACING = 8f;

    public BucketSetup bucketsSetup = new BucketSetup();
    private int _currentActive;
    private List<Bucket> _bucketList = new List<Bucket>();
    private List<PassingTarget> _activeTargets = new List<PassingTarget>();
    private List<GridSpawnPos> _gridPositions = new List<GridSpawnPos>();
    private List<FlyingTarget> _activePowerUps = new List<FlyingTarget>();
    private FlyingTarget _currentMultiplier;
    private int[] rangePositionsX;
    private int[] rangePositionsY;

    /// <summary>
    /// With the defaults this gives 20 + 4 × 8 = 52, one spacing beyond the deepest row at 20 + 3 ×
    /// 8 = 44.
    /// </summary>
    public float MaxDistanceRange
    {
        get
        {
            return this.bucketsSetup.distance + this.bucketsSetup.areaDepth * BUCKET_SPACING;
        }
    }

    public float MinDistanceRange
    {
        get
        {
            return this.bucketsSetup.distance;
        }
    }

    public override void Init()
    {
        // The grid has to exist before CreateTarget starts coroutines that pick cells from it.
        this.InitialSetup();
        this.InitGridPosition();
        // If roundTargets exceeds the number of free cells (20 with the defaults), the extra
        // placement coroutines keep retrying every frame without finding a cell.
        for (int i = 0; i < this._settings.roundTargets; i++)
        {
            this.CreateTarget();
        }
    }

    private void InitGridPosition()
    {
        for (int i = 0; i < this.bucketsSetup.areaWidth; i++)
        {
            for (int j = 0; j < this.bucketsSetup.areaDepth; j++)
            {
                GridSpawnPos gridSpawnPos = new GridSpawnPos();
                // x is offset by half the width and y counts depth from distance. With width 5: i
                // = 0 gives (0 − 2.5) × 8 = −20 and i = 4 gives 12, so columns sit at −20, −12,
                // −4, 4, 12; j = 3 gives 3 × 8 + 20 = 44.
                gridSpawnPos.position = new Vector2((i - this.bucketsSetup.areaWidth / 2f) * BUCKET_SPACING, j * BUCKET_SPACING + this.bucketsSetup.distance);
                this._gridPositions.Add(gridSpawnPos);
            }
        }
    }

    public override void UpdateLevel()
    {
        this._availableRounds--;
        // PowerUpAssigned flags set here keep two power-ups off one target within this call; the
        // LevelUpdateEvent raised next resets the flag on every subscribed target.
        this.BringPowerUps();
        if (PassingLevel.LevelUpdateEvent != null)
        {
            PassingLevel.LevelUpdateEvent();
        }
    }

    public override void Finish()
    {
        this.RemoveTargets();
        this.PowerUpCleanUp();
        base.Finish();
    }

    public override void Reset()
    {
        base.Reset();
        // Finish runs after the base reset, so a reset also clears targets, the multiplier and the
        // power-ups.
        this.Finish();
    }

    public void RemoveTargets()
    {
        foreach (PassingTarget current in this._activeTargets)
        {
            if (current != null)
            {
                current.RemoveFromView();
            }
        }
        // Cleared after the loop instead of removing entries while iterating.
        this._activeTargets.Clear();
        this.DestroyMultiplier();
    }

    private void CreateBucket()
    {
    }

    private void CreateTarget()
    {
        // The target joins the active list at once, while its position is set later by the
        // coroutine.
        PassingTarget passingTarget = (PassingTarget)UnityEngine.Object.Instantiate(GameData.MinigameObject.BucketData.targetPrefab);
        passingTarget.name = "Target" + this._activeTargets.Count;
        // Placement begins now but may take several frames when random picks land on occupied
        // cells.
        GameData.Instance.StartCoroutine(this.AssignGridPosition(passingTarget));
        this._activeTargets.Add(passingTarget);
    }

    public void TargetCleanup(PassingTarget target)
    {
        this._activeTargets.Remove(target);
    }

    public bool AllBucketsHit()
    {
        // Empty once every target has left the list through TargetCleanup or RemoveTargets.
        return this._activeTargets.Count == 0;
    }

    public List<Bucket> CurrentBucketScoring()
    {
        // Collects buckets whose CurrentScoring is anything other than NONE; the list is empty
        // when none qualify.
        List<Bucket> list = new List<Bucket>();
        foreach (Bucket current in this._bucketList)
        {
            if (current.CurrentScoring != BUCKET_CURRENT_SCORING.NONE)
            {
                list.Add(current);
            }
        }
        return list;
    }

    /// <summary>
    /// Destroys any existing multiplier hoop, then spawns a new one with probability
    /// multiplierChance. The hoop is moved only when a free active target exists, to half the
    /// vector from the ball to the player position, shifted 2.5 in z.
    /// </summary>
    private void CheckMultiplierState()
    {
        if (this._currentMultiplier != null)
        {
            this.DestroyMultiplier();
        }
        this._currentMultiplier = null;
        if (!GameData.ProbabilityTest(this.bucketsSetup.multiplierChance))
        {
            return;
        }
        if (this._currentMultiplier == null)
        {
            this._currentMultiplier = (FlyingTarget)UnityEngine.Object.Instantiate(GameData.MinigameObject.BucketData.multiplierHoopPrefab);
            PassingTarget passingTarget = this.RandomActiveBucket();
            if (passingTarget != null)
            {
                Vector3 halfOffset = (GameData.MinigameObject.CurrentMinigame.PlayerPosition - GameData.Ball.transform.position) / 2f;
                this._currentMultiplier.transform.position = new Vector3(halfOffset.x, this._currentMultiplier.transform.position.y, halfOffset.z + 2.5f);
            }
        }
    }

    private void PowerUpCleanUp()
    {
        if (this._activePowerUps.Count > 0)
        {
            foreach (FlyingTarget current in this._activePowerUps)
            {
                if (current != null)
                {
                    UnityEngine.Object.Destroy(current.gameObject);
                }
            }
            this._activePowerUps.Clear();
        }
    }

    private void BringPowerUps()
    {
        // The previous round's power-ups are destroyed first, so after this call at most one of
        // each of the three handled types exists.
        this.PowerUpCleanUp();
        Array values = Enum.GetValues(typeof(SCORE_TYPE));
        foreach (SCORE_TYPE scoreType in values)
        {
            switch (scoreType)
            {
                case SCORE_TYPE.MULTIPLIER:
                    // The multiplier roll uses the base multiplierChance plus the MULTIPLIER_BONUS
                    // probability, while timer and heart use only their bonus probability.
                    if (GameData.ProbabilityTest(this.bucketsSetup.multiplierChance + GameData.MinigameObject.CurrentMinigame.GetBonusProbabiltyForType(POWER_UP.MULTIPLIER_BONUS)))
                    {
                        // frameIndex is CurrentMultiplier − 1, so a multiplier of 2 shows texture
                        // frame 1.
                        this.CreatePowerUp(GameData.MinigameObject.BucketData.multiplierHoopPrefab, GameData.MinigameObject.CurrentMinigame.CurrentMultiplier - 1);
                    }
                    break;
                case SCORE_TYPE.SECONDS:
                    if (GameData.ProbabilityTest(GameData.MinigameObject.CurrentMinigame.GetBonusProbabiltyForType(POWER_UP.TIME_BONUS)))
                    {
                        this.CreatePowerUp(GameData.MinigameObject.BucketData.timerPrefab, 0);
                    }
                    break;
                case SCORE_TYPE.LIVES:
                    if (GameData.ProbabilityTest(GameData.MinigameObject.CurrentMinigame.GetBonusProbabiltyForType(POWER_UP.HEART_BONUS)))
                    {
                        this.CreatePowerUp(GameData.MinigameObject.BucketData.heartPrefab, 0);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Instantiates a power-up, tracks it for cleanup, and places it halfway between a random free
    /// active target and the ball, 2.5 further along z at the prefab's own height. Example: target
    /// at x 44, z −4 and ball at x 0, z 0 gives x 22, z 0.5. With no qualifying target it stays
    /// where the prefab spawned.
    /// </summary>
    private FlyingTarget CreatePowerUp(FlyingTarget prefab, int frameIndex = 0)
    {
        FlyingTarget flyingTarget = (FlyingTarget)UnityEngine.Object.Instantiate(prefab);
        this._activePowerUps.Add(flyingTarget);
        flyingTarget.SetupTexture(frameIndex);
        PassingTarget passingTarget = this.RandomActiveBucket();
        if (passingTarget != null)
        {
            passingTarget.PowerUpAssigned = true;
            Vector3 midpoint = (passingTarget.transform.position + GameData.Ball.transform.position) / 2f;
            flyingTarget.transform.position = new Vector3(midpoint.x, flyingTarget.transform.position.y, midpoint.z + 2.5f);
        }
        return flyingTarget;
    }

    public void UpdateMultiplier()
    {
    }

    private PassingTarget RandomActiveBucket()
    {
        // Ordering by a fresh Guid per element shuffles the list; the first active target without
        // a power-up is returned, or null when none qualifies.
        IOrderedEnumerable<PassingTarget> shuffledTargets = from target in this._activeTargets
                                                            orderby Guid.NewGuid()
                                                            select target;
        foreach (PassingTarget current in shuffledTargets)
        {
            if (current.IsActive && !current.PowerUpAssigned)
            {
                return current;
            }
        }
        return null;
    }

    private void DestroyMultiplier()
    {
        if (this._currentMultiplier != null)
        {
            UnityEngine.Object.Destroy(this._currentMultiplier.gameObject);
        }
    }

    private void ActivateBucket(Bucket b)
    {
        b.ActivateBucket(true);
        this._currentActive++;
    }

    public void DeactivateBucket(Bucket b)
    {
        b.ActivateBucket(false);
        this._currentActive--;
    }

    /// <summary>
    /// Picks a random cell each frame until it finds a free one, then places the target and marks
    /// the cell taken; nothing in this class sets isTaken back to false.
    /// </summary>
    private IEnumerator AssignGridPosition(PassingTarget target)
    {
        bool taken = true;
        GridSpawnPos gridPos = null;
        while (taken)
        {
            gridPos = this._gridPositions[UnityEngine.Random.Range(0, this._gridPositions.Count)];
            taken = gridPos.isTaken;
            // If the target was destroyed before a free cell came up, the loop still ends on that
            // cell without taking it.
            if (!taken && target != null)
            {
                target.SetPosition(gridPos.position);
                gridPos.isTaken = true;
            }
            // Yielding after every pick spreads the retries across frames.
            yield return null;
        }
    }
}
