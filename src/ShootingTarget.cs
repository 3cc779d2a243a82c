/*
 * Specialises the moving sprite target for the shooting minigame. Setup applies speed, minimum
 * score, size tween, movement bounds, start position and score-type colour from one settings
 * object. When the ball comes to rest, a hit target removes itself and any other target resets.
 * Removal raises WillRemoveTarget first so listeners can drop their references. DestroyTarget
 * removes the target without that notice.
 */
using System;
using UnityEngine;

public class ShootingTarget : SpriteTarget  
{
    public enum ID
    {
        MULTIPLIER,
        HEART,
        SHIELD,
        TIMER,
        ARCHERY
    };

    public delegate void HandleTargetRemoval(ShootingTarget target);
    public static event HandleTargetRemoval WillRemoveTarget;

	/// <summary>
	/// Serialized kind of target, exposed read-only through Identifier.
	/// </summary>
	[SerializeField] private ID _id = ID.ARCHERY;

	public ID Identifier {get{return _id;}}

    public override void OnEnable()
    {
        base.OnEnable();

        // Scoring a goal deactivates this target; the handler is added here and removed in
        // OnDisable so a disabled target does not react.
        GoalTrigger.GoalEntered += new GoalTrigger.HandleGoalEntered(HandleGoalEntered);
    }

    public override void OnDisable()
    {
        base.OnDisable();

        GoalTrigger.GoalEntered -= new GoalTrigger.HandleGoalEntered(HandleGoalEntered);
    }

    public void Setup(ShootTargetSettings settings)
    {
        // Initialize runs again so the cached transform, sprite, mesh and collider exist even if
        // Setup comes before Awake.
        Initialize();

        Init(settings.Speed, settings.ScoreSettings.Min);

        SizeSettings(settings.StartSize, settings.EndSize, settings.SizeSettings.Duration, settings.SizeSettings.LoopType); //Sets the sprite sizes
        
        // A positive XBoundaries is capped at ShootLevel.GOAL_X_BOUNDARIES; zero or negative uses
        // that full width.
        float boundsSize = settings.XBoundaries > 0 ? Mathf.Clamp(settings.XBoundaries, 0, ShootLevel.GOAL_X_BOUNDARIES) : ShootLevel.GOAL_X_BOUNDARIES;
        // The rect's x and y are treated as the centre of the range by Move, and its width covers
        // world z, so this gives a band centred on z = 0 at the goal's mid height, 2.4 units tall.
        this.SetBounds(new Rect(0, ShootLevel.GOAL_MID_HEIGHT, boundsSize, 2.4f)); //Sets the moving bounds
        // SetPosition runs Move once, which clamps a start position that lies outside these
        // bounds.
        SetPosition(settings.Position);//This is where the target will start from

        // Runs last so the colour it caches becomes the one Reset restores.
        UpdateColor();
    }

    protected override void HandleBallStateChanged(SoccerBall.STATE newState)
    {
        switch (newState)
        {
            case SoccerBall.STATE.STATIC:
                // Replaces the base behaviour: the base only resets, while a hit target here
                // leaves the scene.
                if(WasHit)
                {
                    RemoveFromView();
                }
                else
                {
                    Reset();
                }
                break;
        }
    }

    protected override void ShowCelebration(Vector3 celebrationPosition)
    {
        // The strong celebration needs above 89.5% accuracy and a POINTS target; every other case
        // gets the plain half-transparent tint.
        if(Accuracy > 0.895f && ScoreType == SCORE_TYPE.POINTS) //SUPER CELEBRATION
        {
        	iTween.ValueTo(this.gameObject, iTween.Hash(
        		"name", "super_celeb",
            	"from", 0.5f,
            	"to", 1.0f,
            	"time", 0.2f,
            	"looptype", iTween.LoopType.pingPong,
            	"onUpdate", (Action<System.Object>)((x)=>
            	{
            		// With the tween value x pingponging between 0.5 and 1, the colour swings from
            		// (0.5, 0.5, 0.2, alpha 0.2) to (0, 1, 0.2, alpha 0.7).
            		_sprite.SetColor(new Color(1.0f - (float)x, (float)x, 52.0f/255.0f, (float)x - 0.3f));
            	})
        	));

            // Above 99.5% plays the flame effect instead; AutoDestruct sets accuracy to 1, so it
            // lands here for POINTS targets.
            if (Accuracy > 0.995f)
            {
                GameData.MinigameObject.ShootingData.FlameCelebrationAt(transform.position);
            }
            else
            {
                GameData.MinigameObject.ShootingData.SuperCelebrationAt(transform.position);
            }
        }
        else
        {        	
        	_sprite.SetColor(new Color(0, 1, 52.0f/255.0f, 0.5f));
        }
    }

    private void HandleGoalEntered(GoalTrigger goalTrigger)
    {
        IsActive = false;
    }

    public override void RemoveFromView()
    {
        if (WillRemoveTarget != null)
        {
            // Raised before destruction so listeners still receive a live target.
            WillRemoveTarget(this);
        }

        base.RemoveFromView();
    }

    public void DestroyTarget()
    {
        // Calls the base method directly, so WillRemoveTarget is not raised.
        base.RemoveFromView();
    }
}
