/*
 * Counts a SpriteText up from InitialValue to TargetValue, one step per frame while running, and
 * formats the value with thousands separators. StartRunning resets the count and can start a sound
 * that stops when the target is reached. HasStopped then reports the end.
 */
using UnityEngine;

public class Spinner : MonoBehaviour
{
	public SpriteText Target
	{
		get
		{
			return this._target;
		}
		set
		{
			this._target = value;
		}
	}

	public int TargetValue
	{
		get
		{
			return this._targetValue;
		}
		set
		{
			this._targetValue = value;
		}
	}

	public int CurrentValue
	{
		get
		{
			return this._currentValue;
		}
	}

	public int InitialValue
	{
		get
		{
			return this._initialValue;
		}
		set
		{
			this._initialValue = value;
		}
	}

	/// <summary>
	/// Given as a percentage: 3 becomes a rate of 0.03 of the range per step. It must be positive
	/// for the count to move.
	/// </summary>
	public float Speed
	{
		set
		{
			this._speedRate = value / 100f;
		}
	}

	public bool HasStopped
	{
		get
		{
			return this._hasStopped;
		}
	}

	public bool SoundEnabled
	{
		set
		{
			this._soundEnabled = value;
		}
	}

	private void Start()
	{
		if (this._target == null)
		{
			this._target = base.transform.GetComponent<SpriteText>();
		}
		this._countTime = 0.05f;
		// ceil((1/30) / 0.05) = ceil(0.67) = 1, so each step is multiplied by 1.
		this._speed = (int)Mathf.Ceil(1f / 30f / this._countTime);
		this._target.Text = "0";
	}

	public void StartRunning(SFX audioEffect)
	{
		this._hasStopped = false;
		this._isRunning = true;
		this._currentValue = this._initialValue;
		// With sound disabled, no effect is stored or played.
		if (!this._soundEnabled)
		{
			return;
		}
		this._audioEffect = audioEffect;
		if (this._targetValue > 0 && this._soundEnabled)
		{
			AudioManager.PlaySFX(this._audioEffect, 0f);
		}
	}

	/// <summary>
	/// Steps by ceil((target − initial) × rate) × _speed and only clamps on the next call, so the
	/// display can overshoot for one frame. Example: counting 0 to 1000 at Speed 3 steps by 30,
	/// shows 1020 after 34 steps, then shows 1000 and stops.
	/// </summary>
	private int ScoreCounter()
	{
		if (this._currentValue < this._targetValue)
		{
			this._currentValue += (int)Mathf.Ceil((this._targetValue - this._initialValue) * this._speedRate) * this._speed;
			this._target.Text = this._currentValue.ToString("#,##0");
		}
		else
		{
			this._currentValue = this._targetValue;
			this._target.Text = this._currentValue.ToString("#,##0");
			this._isRunning = false;
			this._hasStopped = true;
			if (this._soundEnabled)
			{
				AudioManager.StopSound(this._audioEffect);
			}
		}
		return this._currentValue;
	}

	private void Update()
	{
		if (this._isRunning)
		{
			this.ScoreCounter();
		}
	}

	private SpriteText _target;
	private int _targetValue;
	private int _currentValue;
	private int _initialValue;
	private int _speed;
	private bool _isRunning;
	private int _nextScore;
	private float _countTime;
	private int _timeSpinning;
	private float _speedRate;
	private bool _hasStopped;
	private SFX _audioEffect;
	private bool _soundEnabled;
}
