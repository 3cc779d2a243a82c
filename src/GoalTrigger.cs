using UnityEngine;

/// <summary>
/// GoalTrigger: Specific behaviour of a missile being intercepted by a goalpost
/// </summary>
public class GoalTrigger : HitEvent
{
    #region Delegates
    public delegate void HandleGoalEntered(GoalTrigger goalTrigger);
    public static event HandleGoalEntered GoalEntered;
    #endregion

    #region Members
    private Vector3 _hitPosition;
    #endregion

    #region Properties
    public Vector3 HitPosition { get { return _hitPosition; } }
    #endregion

    #region Functions
    void OnEnable()
    {
        // Pairs with OnDisable so the static event does not call or hold a disabled trigger.
        SoccerBall.StateHasChanged += HandleBallFirstCollision;
    }

    void OnDisable()
    {
        SoccerBall.StateHasChanged -= HandleBallFirstCollision;
    }

    private void HandleBallFirstCollision(SoccerBall.STATE newState)
    {
        // Any switch to BOUNCING clears the stored hit and position.
        if (newState == SoccerBall.STATE.BOUNCING)
            Reset();
    }

    /// <summary>
    /// Registers a valid hit, stores its position and notifies listeners
    /// </summary>
    /// <param name="other">Collider that entered the goal</param>
    protected override void OnActionEnter(Collider other)
    {
        ValidHit();
        // Stored before GoalEntered fires so listeners can read HitPosition.
        _hitPosition = other.transform.position;

        if (GoalEntered != null)
            GoalEntered(this);
    }

    public override void Reset()
    {
        base.Reset();
        _hitPosition = Vector3.zero;
    }
    #endregion
}
