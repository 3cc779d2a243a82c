/*
 * Holds the text, start value, target and speed for one queued spinner.
 */
using UnityEngine;

public class SpinnerSettings
{
	public void Setup(SpriteText _sprite, int _curVal, int _targetVal, float _speed = 3f)
	{
		this.sprite = _sprite;
		this.currentVal = _curVal;
		this.targetVal = _targetVal;
		this.speedVal = _speed;
	}

	public SpriteText sprite;

	public int currentVal;

	public int targetVal;

	public float speedVal;
}
