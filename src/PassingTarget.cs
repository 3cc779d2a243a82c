/*
 * Scorable target for the passing level. When the ball enters its circle it turns green,
 * deactivates, spawns the nuke prefab, shows a hit mark and raises TargetHitEvent; on the next
 * level update it destroys itself if it was hit. Its base score comes from the grid cell it was
 * placed on and is scaled by the hit accuracy.
 */
using System;
using UnityEngine;

public class PassingTarget : CircularTriggerOnHit
{
    public delegate void HandleTargetHit(PassingTarget target);

    public delegate void HandleTargetRemoval(PassingTarget target);

    [SerializeField]
    private GameObject _nukePrefab;

    [SerializeField]
    private GameObject _hitMark;

    private PackedSprite _sprite;

    private bool _powerUpAssigned;

    private int _score = 1000;

    public static event PassingTarget.HandleTargetHit TargetHitEvent;
    public static event PassingTarget.HandleTargetRemoval TargetRemovalEvent;

    public bool PowerUpAssigned
    {
        get
        {
            return this._powerUpAssigned;
        }
        set
        {
            this._powerUpAssigned = value;
        }
    }

    public int Score
    {
        get
        {
            // Accuracy comes from the base class; for example, a base of 1583 at accuracy 0.5
            // rounds to 792.
            return Mathf.RoundToInt(_score * Accuracy);
        }
    }

    private void Start()
    {
        this._sprite = base.transform.GetComponent<PackedSprite>();
        // Each target hooks itself onto the level's static update, so PassingLevel needs no list
        // of listeners to reach it.
        PassingLevel.LevelUpdateEvent += new PassingLevel.HandleLevelUpdate(this.LevelUpdateDelegate);
    }

    private void OnDisable()
    {
        PassingLevel.LevelUpdateEvent -= new PassingLevel.HandleLevelUpdate(this.LevelUpdateDelegate);
    }

    protected override void EnteredCircle(Collider other)
    {
        base.EnteredCircle(other);
        this._sprite.SetColor(new Color(0f, 1f, 0.2039216f, 1f));
        this.IsActive = false;
        UnityEngine.Object.Instantiate(this._nukePrefab, base.transform.position + Vector3.up * 0.2f, Quaternion.identity);
        _hitMark.transform.position = HitPosition;
        // Render queue 3100 draws the mark after Unity's default transparent queue of 3000.
        _hitMark.renderer.material.renderQueue = 3100;
        _hitMark.renderer.enabled = true;
        if (PassingTarget.TargetHitEvent != null)
        {
            PassingTarget.TargetHitEvent(this);
        }
    }

    private void LevelUpdateDelegate()
    {
        // Resets the flag set by PassingLevel.CreatePowerUp so the target can carry a power-up
        // again in the next round.
        this._powerUpAssigned = false;
        if (!this.IsActive)
        {
            this.DestroyTarget();
        }
    }

    public void SetPosition(Vector2 newPosition)
    {
        // Grid x maps to world z and grid depth to world x.
        transform.position = new Vector3(newPosition.y, transform.position.y, newPosition.x);
        _score = CalculateScore(newPosition);
    }

    private int CalculateScore(Vector2 currentPosition)
    {
        // Each axis maps linearly onto 500..3000, clamped: |x| over 0..15 and depth over 10..40.
        // Example: cell (−4, 28) gives 4/15 → 1166 and 18/30 → 2000, so the score is 583 + 1000 =
        // 1583.
        int xPoints = (int)Mathf.Lerp(500f, 3000, Mathf.InverseLerp(0f, 15f, Mathf.Abs(currentPosition.x)));
        int yPoints = (int)Mathf.Lerp(500f, 3000, Mathf.InverseLerp(10f, 40f, currentPosition.y));

        return (xPoints / 2) + (yPoints / 2);
    }

    public void RemoveFromView()
    {
        // Listeners hear about the removal before the object is destroyed.
        if (PassingTarget.TargetRemovalEvent != null)
        {
            PassingTarget.TargetRemovalEvent(this);
        }
        this.DestroyTarget();
    }

    private void DestroyTarget()
    {
        if (base.gameObject != null)
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }
}
