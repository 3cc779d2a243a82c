/*
 * Drives a sprite target that drifts and bounces inside a rectangle, can grow or shrink over time,
 * and reacts when something enters its circular trigger. A hit, or an AutoDestruct, runs one
 * sequence: record the hit, freeze movement, stop scaling, broadcast TargetHit and show a
 * celebration tint. Ball-state events reset the target when the ball comes to rest. The size tween
 * and SetSize both scale from baseline dimensions captured from the sprite, and the colour cached
 * by UpdateColor is what Reset restores.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class SpriteTarget : CircularTriggerOnHit
{
    [SerializeField] protected SCORE_TYPE   _scoreType;
    [SerializeField] private int            _score;
    [SerializeField] private SFX            _hitAudioFX;
    /// <summary>
    /// Horizontal speed is applied along world z and vertical speed along world y.
    /// </summary>
    [SerializeField] private Vector2        _speed;     //This represents the horizontal speed and the vertical speed of the target. (0,0) means the target is not moving
    /// <summary>
    /// x and y are the centre of the allowed range, and width and height are its full extents.
    /// </summary>
    [SerializeField] private Rect           _movingBounds;    //This represents the bounds of the target movements.
    [SerializeField] private LOOP_TYPE      _loopScale;

    public delegate void HandleTargetHit(SpriteTarget target);

    private  Transform _cachedTransform;
    private  Mesh _cachedMesh;
    /// <summary>
    /// Baseline sprite size and trigger radius; SetSize multiplies these by a size factor.
    /// </summary>
    private float _initialWidth;
    private float _initialheight;
    private float _initialRadius;
    /// <summary>
    /// Direction signs that flip whenever Move clamps the target against an edge.
    /// </summary>
    private float _xDir = 1.0f;
    private float _yDir = 1.0f;
    /// <summary>
    /// Last size factor applied, used by ScaleTo as the tween's starting point.
    /// </summary>
    private float _currentSize = 1.0f;
    private bool  _canMove = true;
    /// <summary>
    /// Colour restored by Reset; UpdateColor replaces it after changing the tint.
    /// </summary>
    private Color _cachedColor;

    protected PackedSprite _sprite;
    private BoxCollider _boxCollider;

    public static event HandleTargetHit TargetHit;

    public SCORE_TYPE ScoreType { get { return _scoreType; } }

    public int Score
    {
        set
        {
            // Zero or negative values are ignored, so Init with a score of 0 keeps the previous
            // score.
            if(value > 0)
            {
                _score = value;
            }
        }
        
        get{return _score;}
    }

    public virtual void Awake()
    {
        Initialize();
    }
    
    public virtual void Start()
    {
        // Captures the baseline from the sprite's current width, height and radius before any
        // scaling is applied.
        SetSizeDefaults();
        UpdateTexture();
    }

    protected void Initialize()
    {
        _cachedTransform = transform;
        _sprite = transform.GetComponent<PackedSprite>();
        _cachedColor = _sprite.Color;
        _cachedMesh = transform.GetComponent<MeshFilter>().sharedMesh;
        _boxCollider = transform.GetComponent<BoxCollider>();
    }

    public virtual void Init(Vector2 speed, int score)
    {
        SetSpeed(speed);

        Score = score;
    }

    public virtual void RemoveFromView()
    {
        if(this.gameObject != null)
            Destroy(this.gameObject);
    }

    public void SetSpeed(Vector2 newSpeed)
    {
        _speed = newSpeed;
    }

    public void SetPosition(Vector3 newPosition)
    {
        transform.position = newPosition;

        Move();
    }

    public void SizeSettings(float initialSize, float endSize, float time, LOOP_TYPE loopType)
    {
        // A zero start size, or a zero end size that differs from the start, leaves the current
        // size unchanged; equal sizes set a fixed size and start no tween.
        if(initialSize == 0)
        {
            return;
        }
        else if(initialSize == endSize)
        {
            SetSizeDefaults();
            SetSize(initialSize);
            return;
        }
        else if (endSize == 0f)
        {
            return;
        }
            
        // Stops a running size tween before the baseline is captured again, so the two do not
        // fight over the size.
        StopScaling();

        SetSizeDefaults();
        SetSize(initialSize);

        ScaleTo(endSize, time, loopType);
    }

    private void SetSizeDefaults()
    {
        _initialWidth = _sprite.width;
        _initialheight = _sprite.height;
        _initialRadius = _radius;
    }
    
    public void ScaleTo(float toScale, float time, LOOP_TYPE loopType)
    {
        // Tweens from the last applied factor, so a new tween continues from the current size
        // without a jump.
        var initialSize = _currentSize;

        // The tween is named "scale" so StopScaling can end it; casting LOOP_TYPE to
        // iTween.LoopType depends on both enums having the same numbering.
        iTween.ValueTo(gameObject, iTween.Hash(
            "name", "scale",
            "from", initialSize,
            "to", toScale,
            "time", time,
            "ignoretimescale", false,
            "looptype", (iTween.LoopType)loopType,
            "onUpdate", (Action<System.Object>)((x)=>
            {
                SetSize((float)x);
            })
        ));
    }
    
    public virtual void OnEnable()
    {
        SoccerBall.StateHasChanged += HandleBallStateChanged;
    }
    
    public virtual void OnDisable()
    {
        SoccerBall.StateHasChanged -= HandleBallStateChanged;
    }

    void StopScaling()
    {
        iTween.StopByName(gameObject, "scale");
    }

    void Update()
    {
       	if(_canMove)//This target needs to move?
        {
            // A zero speed skips Move entirely, so a still target is not clamped or re-bounced
            // every frame.
            if (_speed.x != 0 || _speed.y != 0)
            {
                Move();
            }
        }
    }
    
    protected virtual void HandleBallStateChanged(SoccerBall.STATE newState)
    {
        switch(newState)
        {
            case SoccerBall.STATE.STATIC:
                Reset();     
                break;                  
        }
    }

    protected override void EnteredCircle(Collider other)
    {
        // Order matters: ValidHit records the hit before listeners get TargetHit and before
        // ShowCelebration reads the accuracy.
        base.EnteredCircle(other);
        ValidHit();
        _canMove = false;

        StopScaling();
        TargetHitBroadcast(this);

        ShowCelebration(other.transform.position);
    }

    public void AutoDestruct()
    {
        // Checking IsActive first makes repeated calls do nothing after the first.
        if (IsActive == false)
            return;

        IsActive = false;

        _hitPosition = transform.position;//Hitting himself the target
        // Using its own position and full accuracy makes the self-hit look like a perfect shot to
        // ValidHit and to the celebration.
        _accuracy = 1.0f; //Assume accuracy is the best, hit itself the target
        ValidHit();

        _canMove = false;

        StopScaling();
        TargetHitBroadcast(this);

        ShowCelebration(transform.position);
    }

    protected virtual void TargetHitBroadcast(SpriteTarget target)
    {
        if (TargetHit != null)
        {
            TargetHit(target);
        }
    }
    
    private void PlayCustomHitSound()
    {
        // Plays only when a clip has been assigned.
        if (_hitAudioFX.audioClip != null)
        {
            AudioManager.PlaySFX(_hitAudioFX, 0f);
        }
    }
    
    protected virtual void ShowCelebration(Vector3 celebrationPosition)
    {
        _sprite.SetColor(new Color(0, 1, 52.0f/255.0f, 0.5f));
    }

    public override void Reset()
    {
        // Restores the cached colour and lets the target move again.
        base.Reset();

        if(_sprite != null)
            _sprite.SetColor(_cachedColor);
        
        _canMove = true;
    }
    
    public void SetBounds(Rect bounds)
    {
    	_movingBounds = bounds;
    }

    private void Move()
    {
        // Half extents of the rendered mesh, so the whole sprite stays inside the bounds and not
        // just its centre.
        var targetWidth = _cachedMesh.bounds.size.x * _cachedTransform.localScale.x/2;
        var targetHeight = _cachedMesh.bounds.size.y * _cachedTransform.localScale.y/2;

        // Example: centre 0, width 4 and half width 0.5 allow z from -1.5 to 1.5; a target at z =
        // 1.6 snaps to 1.5 and reverses direction.
        if (_cachedTransform.position.z > _movingBounds.x + _movingBounds.width/2 - targetWidth || 
            _cachedTransform.position.z < _movingBounds.x - _movingBounds.width/2 + targetWidth)
        {
            Vector3 position = _cachedTransform.position;
            position.z = Mathf.Clamp(_cachedTransform.position.z, _movingBounds.x - _movingBounds.width/2 + targetWidth, _movingBounds.x + _movingBounds.width/2 - targetWidth); //Make sure is between the bounds
            _cachedTransform.position = position;
            
            _xDir *= -1; //Change the direction in the x axis
        }

        if (_cachedTransform.position.y > _movingBounds.y + _movingBounds.height/2 - targetHeight || 
            _cachedTransform.position.y < _movingBounds.y - _movingBounds.height/2 + targetHeight)
        {
            Vector3 position = _cachedTransform.position;
            position.y = Mathf.Clamp(_cachedTransform.position.y, _movingBounds.y - _movingBounds.height/2 + targetHeight, _movingBounds.y + _movingBounds.height/2 - targetHeight); //Make sure is between the bounds
            _cachedTransform.position = position;

            _yDir *= -1; //Change the direction in the y axis
        }

        // z moves by the negated x direction, so a positive _xDir moves toward negative z; the
        // step scales with frame time.
        transform.Translate(0, _yDir * _speed.y * Time.deltaTime, -_xDir * _speed.x * Time.deltaTime, Space.World);
    }
    
    private void SetSize(float newSize)
    {        
        // The trigger radius scales with the sprite so hit detection matches the visible size.
        _radius = _initialRadius * newSize;
        _sprite.SetSize(_initialWidth * newSize, _initialheight * newSize);
        
        // The box collider gets 0.1 extra on each axis and keeps its depth.
        _boxCollider.size = new Vector3(_initialWidth * newSize + 0.1f, _initialheight * newSize + 0.1f, _boxCollider.size.z);
        _currentSize = newSize;
    }
    
    protected void SetTexture(string animationName, int frameIndex)
    {
        _sprite.SetFrame(animationName, frameIndex);
    }
    
    private void UpdateTexture()
    {
        // A sprite with no animations keeps its current frame.
        if(_sprite.animations.Length == 0) return;
        
        switch(_scoreType)
        {
            case SCORE_TYPE.MULTIPLIER:
                // The animation is named after the score type in lower case; multiplier scores 2–9
                // map to frames 0–7, so a score of 1 shows frame 0 and 12 shows frame 7.
                SetTexture(_scoreType.ToString().ToLower(), (Mathf.Clamp(Score, 2, 9) - 2));
                break;
            default:
                SetTexture(_scoreType.ToString().ToLower(), 0);
                break;
        }
        _sprite.UpdateUVs();
    }
    
    public void UpdateColor()
    {
        switch (_scoreType)
        {
            case SCORE_TYPE.POINTS:
                _sprite.SetColor(new Color(1, 1, 1, 0.5f));
                break;
            case SCORE_TYPE.MULTIPLIER:
                _sprite.SetColor(Color.white);
                // Writes the field directly, skipping the positive-only setter; a multiplier
                // target is worth the current multiplier plus one.
                _score = GameData.MinigameObject.CurrentMinigame.CurrentMultiplier + 1;
                break;
            default:
                _sprite.SetColor(Color.white);
                break;
        }
        // Caching here means Reset brings back this tint instead of the celebration colour.
        _cachedColor = _sprite.Color;
    }

    protected void SetTexture(int animationIndex, int frameIndex)
    {
        _sprite.SetFrame(animationIndex, frameIndex);
    }
}
