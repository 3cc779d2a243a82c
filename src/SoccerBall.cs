/*
 * Drives the kicked ball through three states, STATIC, IN_AIR and BOUNCING, and raises events as
 * it moves between them. ShootBall sets a launch velocity from a screen swipe and marks the ball
 * kicked. FixedUpdate moves a kicked ball that has risen to 0.3 into IN_AIR, and the first
 * collision while airborne switches it to BOUNCING. From BOUNCING, a slow, grounded ball requests
 * the minigame's next chance. AddCurl and ApplyBooster steer the ball in flight through its
 * ConstantForce and impulses, SetEffects swaps material, trail and particles, and Reset returns
 * everything to STATIC.
 */
using System;
using UnityEngine;

public class SoccerBall : MonoBehaviour
{
	public event Action OnBooster;

	/// <summary>
	/// Shared by every SoccerBall instance and raised from SwitchState only when the state actually
	/// changes.
	/// </summary>
	public static event SoccerBall.HandleBallStateChanged StateHasChanged;

	/// <summary>
	/// Raised on the first collision while IN_AIR, just before the ball switches to BOUNCING.
	/// </summary>
	public static event SoccerBall.HandleCollision BallFirstCollision;

	public Transform CachedTransform
	{
		get
		{
			return this._cachedTransform;
		}
	}

	public SoccerBall.STATE State
	{
		get
		{
			return this._state;
		}
	}

	public bool IsFalling
	{
		get
		{
			return this._isFalling;
		}
	}

	public event Action OnSlowDown;

	private void Awake()
	{
        GameData.CheckInstance();
		GameData.Ball = this;
		// The starting material is kept so SetEffects can put it back when effects return to NONE.
		this._cachedMaterial = base.renderer.material;
		// Index 0 is the trail for BALL_EFFECTS.NONE, which matches the effect set on the next
		// line.
		this._currentTrail = this._trailEffects[0];
		this._currentEffects = SoccerBall.BALL_EFFECTS.NONE;
		this._cachedTransform = base.transform;
	}

	private void Start()
	{
		this._shadowFollowObj.m_target = this._cachedTransform;
	}

	/// <summary>
	/// Switching to STATIC also clears _isKicked inside SwitchState; velocities and curl forces are
	/// zeroed so no motion carries into the next shot.
	/// </summary>
	public void Reset()
	{
		this.SwitchState(SoccerBall.STATE.STATIC);
		base.rigidbody.velocity = Vector3.zero;
		base.rigidbody.angularVelocity = Vector3.zero;
		this.StopCurl();
		this._isFalling = false;
		this._isKicked = false;
	}

	protected virtual void BallStateHasChanged(SoccerBall.STATE newState)
	{
		if (SoccerBall.StateHasChanged != null)
		{
			SoccerBall.StateHasChanged(newState);
		}
	}

	/// <summary>
	/// Returns early when the state is unchanged, so listeners hear each change once; the event
	/// fires before the per-state side effects below.
	/// </summary>
	private void SwitchState(SoccerBall.STATE newState)
	{
		if (this._state == newState)
		{
			return;
		}
		this._state = newState;
		this.BallStateHasChanged(this._state);
		switch (this._state)
		{
		case SoccerBall.STATE.STATIC:
			this._isKicked = false;
			break;
		case SoccerBall.STATE.BOUNCING:
			this.StopCurl();
			break;
		}
	}

	/// <summary>
	/// Aims along the ray through the screen centre, turned left or right by the swipe. The swipe's
	/// angle from straight up is mapped from 0–45° onto 0–MaxShootAngle, so larger angles clamp to
	/// the maximum. It then takes the sign of the swipe's side and is scaled by ANGLE_COMPENSATION.
	/// Example: a swipe 45° to the right with MaxShootAngle 20 maps to 20, stays positive and
	/// becomes 15°, so the ray turns 15° right about the world up axis.
	/// </summary>
	public void ShootBall(Vector2 touchStart, Vector2 touchEnd)
	{
		Ray ray = Camera.mainCamera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f));
		float magnitude = (touchEnd - touchStart).magnitude;
		float angle = Vector2.Angle(Vector2.up, touchEnd - touchStart);
		angle = Mathf.LerpAngle(0f, GameData.MinigameObject.CurrentMinigame.MaxShootAngle(), Mathf.InverseLerp(0f, 45f, angle));
		// The cross product's z equals minus the swipe's x, so a leftward swipe gives z > 0 and a
		// negative angle, turning the shot left.
		angle = ((Vector3.Cross(Vector2.up, touchEnd - touchStart).z > 0f) ? (-angle) : angle);
		angle *= ANGLE_COMPENSATION;
		float height = GameData.MinigameObject.CurrentMinigame.BallShootingHeight(magnitude);
		float speed = GameData.MinigameObject.CurrentMinigame.BallShootingSpeed(magnitude, height);
		if (this._currentTrail != null)
		{
			this._currentTrail.enabled = true;
		}
		Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.up);
		Vector3 direction = ray.direction;
		direction = rotation * direction;
		// The vertical component is replaced outright by the minigame's height rather than
		// normalized with the rest, so speed scales both the aimed direction and the lift.
		direction.y = height;
		base.rigidbody.velocity = direction * speed;
		this.PlayShotSound();
		// FixedUpdate uses this flag to move the ball to IN_AIR once it rises to 0.3.
		this._isKicked = true;
	}

	/// <summary>
	/// Curl only applies while the ball flies. It is removed once BOUNCING, or when the ball is
	/// below 0.3, almost stopped (speed under 0.1) or already pushed harder than magnitude.
	/// Example: dir (1, 0) with magnitude 5 gives force (0, 0, -5) and torque (0, 5, 0); the
	/// vertical swipe part goes in unscaled.
	/// </summary>
	public void AddCurl(Vector2 dir, float magnitude)
	{
		if (this._state == SoccerBall.STATE.BOUNCING)
		{
			this.StopCurl();
			return;
		}
		if (this._cachedTransform.position.y < 0.3f || base.rigidbody.velocity.sqrMagnitude < 0.01f || base.constantForce.force.sqrMagnitude > magnitude * magnitude)
		{
			base.constantForce.force = Vector3.zero;
			return;
		}
		dir = dir.normalized;
		dir.x = -dir.x;
		base.constantForce.force = new Vector3(0f, dir.y, dir.x * magnitude);
		base.constantForce.torque = new Vector3(0f, -(dir.x * magnitude), dir.y);
	}

	/// <summary>
	/// Pushes along the current direction of travel with its y part dropped: forward for a positive
	/// deltaBooster, backward for a negative one. Mathf.Sign gives 1 for 0, so a zero delta pushes
	/// forward yet raises OnSlowDown.
	/// </summary>
	public void ApplyBooster(float deltaBooster)
	{
		Vector3 boost = base.rigidbody.velocity.normalized * GameData.MinigameObject.CurrentMinigame.FlickBoosterFactor * Mathf.Sign(deltaBooster);
		boost.y = 0f;
		base.rigidbody.AddForce(boost, ForceMode.Impulse);
		if (deltaBooster > 0f)
		{
			this.BoosterEvents();
		}
		else
		{
			this.SlowDownEvents();
		}
	}

	private void BoosterEvents()
	{
		if (this.OnBooster != null)
		{
			this.OnBooster();
		}
	}

	private void SlowDownEvents()
	{
		if (this.OnSlowDown != null)
		{
			this.OnSlowDown();
		}
	}

	/// <summary>
	/// Repeats of the active effect are ignored. The trail index is the enum value, so
	/// _trailEffects needs two entries to use FIREBALL. FIREBALL aligns the fire object with the
	/// ball, swaps in the lava material and starts particle system 0.
	/// </summary>
	public void SetEffects(SoccerBall.BALL_EFFECTS effects)
	{
		if (this._currentEffects == effects)
		{
			return;
		}
		this._currentEffects = effects;
		switch (effects)
		{
		case SoccerBall.BALL_EFFECTS.NONE:
			base.renderer.material = this._cachedMaterial;
			this._currentTrail = this._trailEffects[(int)effects];
			this._currentParticleEffect = null;
			this._currentVisualEffect.active = false;
			break;
		case SoccerBall.BALL_EFFECTS.FIREBALL:
		{
			this._currentVisualEffect = this._fireBallEffect;
			Transform transform = this._currentVisualEffect.transform;
			transform.localRotation = this._cachedTransform.rotation;
			transform.position = this._cachedTransform.position;
			this._currentVisualEffect.active = true;
			base.renderer.material = this._lavaMaterial;
			this._currentTrail = this._trailEffects[(int)effects];
			this._currentTrail.enabled = true;
			this._currentParticleEffect = this._particleEffects[0];
			this._currentParticleEffect.Play();
			break;
		}
		}
	}

	private void PlayShotSound()
	{
		switch (this._currentEffects)
		{
        case SoccerBall.BALL_EFFECTS.NONE:            
            AudioManager.PlaySFX(this._shotSound, 0f);
            break;
        case SoccerBall.BALL_EFFECTS.FIREBALL:
            AudioManager.PlaySFX(this._shotFireSound, 0f);
            break;
		}
	}

	private void StopCurl()
	{
		base.constantForce.force = Vector3.zero;
		base.constantForce.torque = Vector3.zero;
	}

	private void CalculateHitPosition(float shootingAngle)
	{
		float magnitude = base.rigidbody.velocity.magnitude;
		float f = Mathf.Sin(base.rigidbody.velocity.y / base.rigidbody.velocity.magnitude);
		float horizontalSpeed = magnitude * Mathf.Cos(f);
		float verticalSpeed = magnitude * Mathf.Sin(f);
		float flightTime = 2f * verticalSpeed / 9.81f;
		float distance = horizontalSpeed * flightTime * 0.63f;
		MonoBehaviour.print(" --- distance = " + distance);
		float range = magnitude * magnitude * Mathf.Sin(2f * f);
		range /= 9.81f;
		float hitX = Mathf.Cos(shootingAngle * Mathf.Deg2Rad) * distance;
		float hitZ = -Mathf.Sin(shootingAngle * Mathf.Deg2Rad) * distance;
		hitX += GameData.MinigameObject.CurrentMinigame.BallOffset.x;
		hitZ += GameData.MinigameObject.CurrentMinigame.BallOffset.z;
	}

	/// <summary>
	/// Every collision goes to the current minigame first. Emission is switched back on for
	/// collisions while STATIC, after being switched off at the first airborne hit. The trail is
	/// hidden on any contact until ShootBall enables it again.
	/// </summary>
	private void OnCollisionEnter(Collision collision)
	{
		if (GameData.MinigameObject.CurrentMinigame != null)
		{
			GameData.MinigameObject.CurrentMinigame.OnBallCollision(collision, this);
		}
		if (this._currentParticleEffect != null && this._state == SoccerBall.STATE.STATIC)
		{
			this._currentParticleEffect.enableEmission = true;
		}
		if (this._state == SoccerBall.STATE.IN_AIR)
		{
			this.BallHasHitCollider(collision);
		}
		if (this._currentTrail != null && this._currentTrail.enabled)
		{
			this._currentTrail.enabled = false;
		}
	}

	private void BallHasHitCollider(Collision collision)
	{
		if (SoccerBall.BallFirstCollision != null)
		{
			SoccerBall.BallFirstCollision(collision);
		}
		if (this._currentParticleEffect != null)
		{
			this._currentParticleEffect.enableEmission = false;
		}
		this.SwitchState(SoccerBall.STATE.BOUNCING);
	}

	/// <summary>
	/// IN_AIR marks the ball falling once its vertical speed stops being positive, that is after
	/// the apex. BOUNCING ends the shot when the ball is slow and grounded (y ≤ 0.3) after the
	/// player has kicked, skipping the request once Minigame.NextChanceCalled is set. STATIC leaves
	/// for IN_AIR only when a kicked ball reaches 0.3, so a kick that stays on the ground never
	/// counts as airborne.
	/// </summary>
	private void FixedUpdate()
	{
		switch (this._state)
		{
		case SoccerBall.STATE.IN_AIR:
			if (base.rigidbody.velocity.y <= 0f && !this._isFalling)
			{
				this._isFalling = true;
			}
			break;
		case SoccerBall.STATE.BOUNCING:
			if (base.rigidbody.velocity.magnitude < GameData.MinigameObject.CurrentMinigame.EndShotBallSpeed && GameData.PlayerControl.HasKicked() && !Minigame.NextChanceCalled && this._cachedTransform.position.y <= 0.3f)
			{
				GameData.MinigameObject.NextChance();
				base.rigidbody.velocity = Vector3.zero;
			}
			break;
		case SoccerBall.STATE.STATIC:
			if (this._isKicked && this._cachedTransform.position.y >= 0.3f)
			{
				this.SwitchState(SoccerBall.STATE.IN_AIR);
			}
			break;
		}
	}

	[SerializeField]
	private TrailRenderer[] _trailEffects;

	[SerializeField]
	private ParticleSystem[] _particleEffects;

	[SerializeField]
	private Material _lavaMaterial;

	[SerializeField]
	private FollowObject _shadowFollowObj;

	[SerializeField]
	private GameObject _fireBallEffect;

	private const float ANGLE_COMPENSATION = 0.75f;

	/// <summary>
	/// Protected so subclasses can read it; change it only through SwitchState so StateHasChanged
	/// fires.
	/// </summary>
	protected SoccerBall.STATE _state;

	private SoccerBall.BALL_EFFECTS _currentEffects;

	/// <summary>
	/// Set by ShootBall; cleared by Reset and by any switch into STATIC.
	/// </summary>
	private bool _isKicked;

	/// <summary>
	/// Set at the apex of a flight and cleared only by Reset.
	/// </summary>
	private bool _isFalling;

	private Material _cachedMaterial;

	private GameObject _currentVisualEffect;

	private TrailRenderer _currentTrail;

	private ParticleSystem _currentParticleEffect;

	private Transform _cachedTransform;

	[SerializeField]
	private SFX _shotSound = new SFX();

	[SerializeField]
	private SFX _shotFireSound = new SFX();

	public enum STATE
	{
		STATIC,
		IN_AIR,
		BOUNCING
	}

	public enum BALL_EFFECTS
	{
		NONE,
		FIREBALL
	}

	public delegate void HandleBallStateChanged(SoccerBall.STATE newState);

	public delegate void HandleCollision(Collision collision);
}
