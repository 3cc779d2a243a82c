/*
 * Animates a SpriteText counting from InitialValue up to TargetValue. StartRunning resets the
 * count to the initial value, and each Update then advances it until it reaches the target.
 * StopRunning jumps the value to the target and ends the run without changing the displayed text.
 */
using UnityEngine;


public class MainMenuSpinner : MonoBehaviour
{       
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
	
	public SpriteText Target
	{
		get{ return _target; }
		set{ _target = value; }
	}
	
	public int TargetValue
	{
		get{ return _targetValue; }
		set{ _targetValue = value; }
	}
	
	public int CurrentValue
	{
		get{ return _currentValue; }
	}
	
	public int InitialValue
	{
		get{ return _initialValue; }
		set{ _initialValue = value; }
	}
	
	public float Speed
	{
		// Given as a percentage of the range covered per step, so 5 becomes 0.05.
		set{ _speedRate = value/100.0f; }
	}
	
	public bool HasStopped{ get{ return _hasStopped; } }
		
	void Start () 
	{	
        if(_target == null)
            _target = transform.GetComponent("SpriteText") as SpriteText;
	
        _countTime = .05f;

        // (1/30) / 0.05 is about 0.667, which rounds up to 1, so _speed is 1.
        _speed = Mathf.CeilToInt((1.0f/30.0f)/_countTime);

        _target.Text = "0";
	}
	
	public void StopRunning()
	{
		_hasStopped = true;
		_isRunning = false; 
		_currentValue = _targetValue;
		
	}
	
	public void StartRunning()
	{
		_hasStopped = false;
		_isRunning = true;
		_currentValue = _initialValue;
	}
	
	private int ScoreCounter()
	{
		if(_currentValue < _targetValue)
		{
			// Each step is max(1, ceil((target - initial) * rate)) * _speed. From 0 to 1000 at
			// rate 0.05, that is 50 per frame, reaching 1000 in 20 frames. A step may overshoot;
			// the next frame's else branch then snaps back to the target.
			_currentValue = _currentValue + Mathf.Max(1, Mathf.CeilToInt((_targetValue - _initialValue) * _speedRate)) * _speed;
			
			// The "#,##0" format groups thousands, so 1234 shows as "1,234".
			_target.Text = _currentValue.ToString("#,##0");	
		}
		else
		{
            _currentValue = _targetValue;
		    _target.Text = _currentValue.ToString("#,##0");
			
			_isRunning = false;
			_hasStopped = true;
		}
		
		return _currentValue;
		
	}
	
	void Update () 
	{
		if(_isRunning)
			ScoreCounter();
	}
}
