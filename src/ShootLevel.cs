/*
 * Runs a shooting level in one of two modes. Round-based levels show one knockout target at a
 * time, chosen from the configured list by the number of hits so far; other levels spawn every
 * configured target at once. Targets leave the active list through the static WillRemoveTarget
 * event, subscribed in Init and removed in Finish. Each UpdateLevel spends a round, brings the
 * next knockout target, rolls timer and heart power-ups, and moves the wall relative to the target
 * and the ball.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ShootLevel : GameLevel
{
    public const float GOAL_X_BOUNDARIES = 7.5f;

    /// <summary>
    /// Also used as the CENTER height in ShootTargetSettings.
    /// </summary>
    public const float GOAL_MID_HEIGHT = 1.2f;

    [SerializeField]
    private float _wallOffset;

    [SerializeField]
    private float _accuracy = 0.6f;

    [SerializeField]
    private List<ShootTargetSettings> _targets = new List<ShootTargetSettings>();

    private List<ShootingTarget> _activeTargets = new List<ShootingTarget>();

    private int _knockoutIndex = -1;

    public List<ShootTargetSettings> Targets
    {
        get
        {
            return this._targets;
        }
    }

    public float WallOffset
    {
        get
        {
            return this._wallOffset;
        }
        set
        {
            this._wallOffset = value;
        }
    }

    public float Accuracy
    {
        get
        {
            return this._accuracy;
        }
        set
        {
            this._accuracy = value;
        }
    }

    public override bool AllTargetsHit
    {
        get
        {
            if (this.IsRoundBased)
            {
                // Round-based levels finish once hits reach the number of configured targets, so 3
                // targets need 3 hits; other levels finish when the active list is empty.
                return this._currentHits > this._targets.Count - 1;
            }
            return this._activeTargets.Count == 0;
        }
    }

    public override bool CanPassNextRound
    {
        get
        {
            // Reaching successHits exactly is enough to pass.
            return this._currentHits >= this._settings.successHits;
        }
    }

    public override void Init()
    {
        // Init and Finish must be paired, or this handler stays on the static event after the
        // level ends.
        ShootingTarget.WillRemoveTarget += new ShootingTarget.HandleTargetRemoval(this.HandleTargetRemoval);
        this.InitialSetup();
        if (this.IsRoundBased)
        {
            this.CreateKnockoutTarget();
        }
        else
        {
            foreach (ShootTargetSettings current in this._targets)
            {
                this.CreateTarget(current);
            }
        }
    }

    public override void Finish()
    {
        this.RemoveAllTargets();
        ShootingTarget.WillRemoveTarget -= new ShootingTarget.HandleTargetRemoval(this.HandleTargetRemoval);
        base.Finish();
    }

    public override void Reset()
    {
        base.Reset();
        // Resetting the index keeps the previous run's index from blocking the next
        // CreateKnockoutTarget.
        this._knockoutIndex = -1;
    }

    private void CreateTarget(ShootTargetSettings settings)
    {
        GameObject targetObject = GameData.MinigameObject.ShootingData.InstantiateTarget(settings.Identifier);
        ShootingTarget shootingTarget = targetObject.GetComponent<ShootingTarget>();
        shootingTarget.Setup(settings);
        this._activeTargets.Add(shootingTarget);
    }

    private void CreateKnockoutTarget()
    {
        if (!this.IsRoundBased)
        {
            return;
        }
        // Skips when the target for the current hit count is already out, or when every configured
        // target has been used. Example with 3 targets: hits 1 and index 0 creates index 1, and a
        // second call while hits is still 1 does nothing.
        if (this._knockoutIndex == this._currentHits || this._currentHits > this._targets.Count - 1)
        {
            return;
        }
        this._knockoutIndex = this._currentHits;
        this.CreateTargetWithIndex(this._knockoutIndex);
    }

    private void CreateTargetWithIndex(int index)
    {
        // The clamp keeps the index inside the configured list.
        index = Mathf.Clamp(index, 0, this._targets.Count - 1);
        this.CreateTarget(this._targets[index]);
    }

    public void RemoveAllTargets()
    {
        foreach (ShootingTarget current in this._activeTargets)
        {
            if (current != null)
            {
                current.DestroyTarget();
            }
        }
        this._activeTargets.Clear();
    }

    protected override void BringInObstacle()
    {
        // The wall goes between the current target position and the ball with no extra offset.
        ObstacleManager.Instance.BringInWall(this._obstacle, GameData.MinigameObject.CurrentMinigame.TargetPosition, GameData.Ball.transform.position, Vector3.zero);
    }

    protected override void RemoveAllObstacles()
    {
    }

    public override void UpdateLevel()
    {
        this._availableRounds--;
        // In levels that are not round-based this call returns at once, so only power-ups and the
        // wall change.
        this.CreateKnockoutTarget();
        this.BringPowerUps();
        // Unlike BringInObstacle, updates shift the wall by _wallOffset along negative z.
        ObstacleManager.Instance.UpdateWallPosition(GameData.MinigameObject.CurrentMinigame.TargetPosition, GameData.Ball.transform.position, -Vector3.forward * this._wallOffset);
    }

    private void HandleTargetRemoval(ShootingTarget target)
    {
        this._activeTargets.Remove(target);
    }

    private void CreatePowerUp(ShootingTarget.ID id)
    {
        // Power-ups go through the normal target path with random settings, so they also join the
        // active list and count toward AllTargetsHit in levels that are not round-based.
        ShootTargetSettings shootTargetSettings = new ShootTargetSettings();
        shootTargetSettings.RandomSettingsForPowerup(id);
        this.CreateTarget(shootTargetSettings);
    }

    private void BringPowerUps()
    {
        // Only SECONDS and LIVES are handled, and each successful roll spawns one power-up of that
        // type.
        Array values = Enum.GetValues(typeof(SCORE_TYPE));

        foreach (SCORE_TYPE scoreType in values)
        {
            switch (scoreType)
            {
                case SCORE_TYPE.SECONDS:
                    if (GameData.ProbabilityTest(GameData.MinigameObject.CurrentMinigame.GetBonusProbabiltyForType(POWER_UP.TIME_BONUS)))
                    {
                        this.CreatePowerUp(ShootingTarget.ID.TIMER);
                    }
                    break;
                case SCORE_TYPE.LIVES:
                    if (GameData.ProbabilityTest(GameData.MinigameObject.CurrentMinigame.GetBonusProbabiltyForType(POWER_UP.HEART_BONUS)))
                    {
                        this.CreatePowerUp(ShootingTarget.ID.HEART);
                    }
                    break;
            }
        }
    }
}
