/*
 * A target that reports itself to the current minigame's CustomTargetHit whenever an object tagged
 * "ball" touches it, whether through a trigger or a solid collision. It holds a score type, a
 * score that can be changed, and a hit flag that is only ever set from outside.
 */
using UnityEngine;

/// <summary>
/// Minigame shooting target.
/// </summary>
public class MinigameTarget : MonoBehaviour
{
    [SerializeField]
    protected SCORE_TYPE _scoreType;

    [SerializeField]
    protected int _currentScore;

    /// <summary>
    /// Nothing in this class sets this flag on contact; only the HasBeenHit setter changes it.
    /// </summary>
    protected bool _hasBeenHit;

    public MinigameTarget(){}
    
    /* PROPERTIES */
    public SCORE_TYPE ScoreType
    {
        get
        {
            return this._scoreType;
        }
    }

    public virtual bool HasBeenHit
    {
        get
        {
            return _hasBeenHit;
        }
        set
        {
            _hasBeenHit = value;
        }
    }

    public int CurrentScore
    {
        get
        {
            return this._currentScore;
        }
        set
        {
            _currentScore = value;
        }

    }

    /* METHODS */
    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("ball"))
        {
            OnActionTrigger(other);
        }
    }

    public void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("ball"))
        {
            OnActionCollision(other.collider);
        }
    }

    /// <summary>
    /// this will raise the minigame's event when the target takes a shot
    /// </summary>
    public virtual void OnActionCollision(Collider collider)
    {
        // Both contact paths end here, so subclasses can override either one on its own.
        GameData.MinigameObject.CurrentMinigame.CustomTargetHit(this);
    }

    public virtual void OnActionTrigger(Collider collider)
    {
        GameData.MinigameObject.CurrentMinigame.CustomTargetHit(this);
    }
}
