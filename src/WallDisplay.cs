using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The wall of the wall drill and the targets on it. Each target comes up by its settings (where, how big,
/// after what delay, for how long, how often, how likely) and moves by its speed. A target hit in a shot
/// goes at the next shot; the ball that meets the wall itself ends the shot's hits.
/// </summary>
public class WallDisplay : MonoBehaviour
{
	#region Types
	private class WallTarget
	{
		public WallTargetSettings settings;
		public MinigameTarget target;
		public float showAt;
		public float hideAt;
		public int livesLeft;
		public Vector3 home;
	}
	#endregion

	#region Members
	public static WallDisplay Instance;

	[SerializeField]
	private List<MinigameTarget> _targetPrefabs = new List<MinigameTarget>();
	[SerializeField]
	private float _topHeight = 3.2f;
	[SerializeField]
	private float _middleHeight = 2f;
	[SerializeField]
	private float _bottomHeight = 1.0f;

	private MinigameWall _wallGame;
	private List<WallTarget> _targets = new List<WallTarget>();
	private bool _wallHasBeenHit;
	#endregion

	#region Properties
	public MinigameWall WallGame
	{
		get { return _wallGame; }
		set { _wallGame = value; }
	}

	public bool WallHasBeenHit
	{
		get { return _wallHasBeenHit; }
	}
	#endregion

	#region Unity methods
	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	void Update()
	{
		foreach (WallTarget t in _targets)
		{
			if (t.target == null || t.target.HasBeenHit)
				continue;

			bool shown = Time.time >= t.showAt && (t.hideAt <= 0f || Time.time < t.hideAt);
			if (!shown && t.hideAt > 0f && Time.time >= t.hideAt && t.livesLeft != 0 && t.settings.life.respawnTime > 0f)
			{
				// comes back after its respawn time, as long as it has lives left
				t.livesLeft--;
				t.showAt = Time.time + t.settings.life.respawnTime;
				t.hideAt = t.showAt + t.settings.life.lifeTime;
			}
			if (t.target.gameObject.activeSelf != shown)
				t.target.gameObject.SetActive(shown);

			if (shown)
				Move(t);
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		if (_wallHasBeenHit || !collision.gameObject.CompareTag("ball"))
			return;

		_wallHasBeenHit = true;
		if (_wallGame != null)
			_wallGame.WallHasBeenHit(collision.contacts[0].point);
	}
	#endregion

	#region Functions
	public void SetTargets(List<WallTargetSettings> settings)
	{
		foreach (WallTargetSettings s in WithBonusTargets(settings))
		{
			if (Random.value > s.life.probability)
				continue;

			MinigameTarget prefab = PrefabFor(s.id);
			if (prefab == null)
				continue;

			MinigameTarget target = (MinigameTarget)Instantiate(prefab);
			target.transform.parent = transform;
			target.CurrentScore = Random.Range(s.scoreSettings.minScore, s.scoreSettings.maxScore + 1);
			target.HasBeenHit = false;
			float scale = SizeScale(s.activity.size.initialSize);
			target.transform.localScale = new Vector3(scale, scale, scale);

			WallTarget t = new WallTarget { settings = s, target = target, livesLeft = s.life.livesNumber };
			t.home = WallPosition(s);
			target.transform.position = t.home;
			t.showAt = Time.time + s.life.initialDelay;
			t.hideAt = s.life.lifeTime > 0f ? t.showAt + s.life.lifeTime : 0f;
			target.gameObject.SetActive(s.life.initialDelay <= 0f);
			_targets.Add(t);
		}
	}

	// A bought bonus power-up puts its target on the wall by its chance, somewhere along the middle row.
	private static List<WallTargetSettings> WithBonusTargets(List<WallTargetSettings> settings)
	{
		List<WallTargetSettings> all = new List<WallTargetSettings>(settings);
		foreach (KeyValuePair<POWER_UP, TARGET_TYPE> bonus in BonusTargets)
		{
			float chance = GameData.MinigameObject.CurrentMinigame.GetBonusProbabiltyForType(bonus.Key);
			if (chance > 0f && GameData.ProbabilityTest(chance))
			{
				WallTargetSettings target = new WallTargetSettings { id = bonus.Value };
				target.activity.positioning.horizontal = Random.Range(0.1f, 0.9f);
				all.Add(target);
			}
		}
		return all;
	}

	private static readonly Dictionary<POWER_UP, TARGET_TYPE> BonusTargets = new Dictionary<POWER_UP, TARGET_TYPE> {
		{ POWER_UP.HEART_BONUS, TARGET_TYPE.HEART }, { POWER_UP.TIME_BONUS, TARGET_TYPE.TIME },
		{ POWER_UP.MULTIPLIER_BONUS, TARGET_TYPE.MULTIPLIER }, { POWER_UP.SHIELD_BONUS, TARGET_TYPE.SHIELD } };

	// A target's kind decides how it scores: points, or a life, time, the multiplier or a shield.
	private MinigameTarget PrefabFor(TARGET_TYPE id)
	{
		SCORE_TYPE type;
		switch (id)
		{
			case TARGET_TYPE.HEART: type = SCORE_TYPE.LIVES; break;
			case TARGET_TYPE.TIME: type = SCORE_TYPE.SECONDS; break;
			case TARGET_TYPE.MULTIPLIER: case TARGET_TYPE.PRESENT: type = SCORE_TYPE.MULTIPLIER; break;
			case TARGET_TYPE.SHIELD: type = SCORE_TYPE.SHIELD; break;
			default: type = SCORE_TYPE.POINTS; break;
		}
		return _targetPrefabs.Find(p => p != null && p.ScoreType == type);
	}

	private Vector3 WallPosition(WallTargetSettings s)
	{
		float width = _wallGame != null && _wallGame.CurrentWallLevel().TargetsRange > 0f ? _wallGame.CurrentWallLevel().TargetsRange : MinigameWall.WALL_WIDTH_BOUNDS;
		float height = s.activity.positioning.vertical == WALL_LOCATION.TOP ? _topHeight
			: s.activity.positioning.vertical == WALL_LOCATION.BOTTOM ? _bottomHeight : _middleHeight;
		return new Vector3(transform.position.x - 0.3f, height, (s.activity.positioning.horizontal - 0.5f) * width);
	}

	private static float SizeScale(SIZE size)
	{
		switch (size)
		{
			case SIZE.MINIATURE: return 0.4f;
			case SIZE.SMALL: return 0.7f;
			case SIZE.LARGE: return 1.4f;
			case SIZE.HUGE: return 1.8f;
			default: return 1f;
		}
	}

	// Sideways within the wall, up and down within its bound box, turning at the edges.
	private void Move(WallTarget t)
	{
		Vector2 speed = t.settings.activity.speed;
		if (speed.x == 0f && speed.y == 0f)
			return;

		float halfWidth = (_wallGame != null && _wallGame.CurrentWallLevel().TargetsRange > 0f ? _wallGame.CurrentWallLevel().TargetsRange : MinigameWall.WALL_WIDTH_BOUNDS) * 0.5f;
		float box = t.settings.activity.positioning.boundBox;
		float time = Time.time - t.showAt;
		float z = PingPong(t.home.z + halfWidth + speed.x * time, 2f * halfWidth) - halfWidth;
		float y = box > 0f ? t.home.y - box * 0.5f + PingPong(box * 0.5f + speed.y * time, box) : t.home.y;
		t.target.transform.position = new Vector3(t.home.x, y, z);
	}

	private static float PingPong(float value, float length)
	{
		if (length <= 0f)
			return 0f;
		float r = Mathf.Repeat(value, length * 2f);
		return r > length ? length * 2f - r : r;
	}

	// A new shot: the targets hit in the last one go, and the wall can be hit again.
	public void UpdateWall()
	{
		_wallHasBeenHit = false;
		foreach (WallTarget t in _targets.ToArray())
		{
			if (t.target == null || t.target.HasBeenHit)
			{
				if (t.target != null)
					Destroy(t.target.gameObject);
				_targets.Remove(t);
			}
		}
	}

	public bool ActiveTargets()
	{
		return _targets.Exists(t => t.target != null && !t.target.HasBeenHit && t.target.ScoreType == SCORE_TYPE.POINTS
			&& (t.hideAt <= 0f || Time.time < t.hideAt || (t.livesLeft != 0 && t.settings.life.respawnTime > 0f)));
	}

	public bool ActiveMultiplier()
	{
		return _targets.Exists(t => t.target != null && !t.target.HasBeenHit && t.target.ScoreType == SCORE_TYPE.MULTIPLIER && t.target.gameObject.activeSelf);
	}

	// The multiplier was lost: its target moves to another place on the wall.
	public void SwapMultiplier()
	{
		foreach (WallTarget t in _targets)
		{
			if (t.target != null && !t.target.HasBeenHit && t.target.ScoreType == SCORE_TYPE.MULTIPLIER)
			{
				t.home = new Vector3(t.home.x, t.home.y, -t.home.z);
				t.target.transform.position = t.home;
			}
		}
	}

	public void DestroyHiddenTargets()
	{
		foreach (WallTarget t in _targets.ToArray())
		{
			if (t.target == null || !t.target.gameObject.activeSelf)
			{
				if (t.target != null)
					Destroy(t.target.gameObject);
				_targets.Remove(t);
			}
		}
	}

	public void RemoveChildren()
	{
		foreach (WallTarget t in _targets)
		{
			if (t.target != null)
				Destroy(t.target.gameObject);
		}
		_targets.Clear();
	}
	#endregion
}
