/*
 * Runs queued spinners one after another in a coroutine, each counting its SpriteText up. It can
 * also feed a running total to a totalizer text. Spinners are queued with AddSpinner before Run,
 * and TotalCounterFinished turns true when the last one stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpinnerSequence : MonoBehaviour
{
	public bool TotalCounterFinished
	{
		get
		{
			return this.totalSpinnerFinished;
		}
	}

	public void AddTotalizer(SpriteText totalizerSprite)
	{
		this.totalizer = totalizerSprite;
		this.useTotalizer = true;
		this.currentTotal = 0;
	}

	public void AddSpinner(SpriteText _sprite, int _curVal, int _targetVal, float _speed = 3f)
	{
		SpinnerSettings spinnerSettings = new SpinnerSettings();
		spinnerSettings.Setup(_sprite, _curVal, _targetVal, _speed);
		this.spinners.Add(spinnerSettings);
	}

	public void Run()
	{
		base.StartCoroutine(this.RunSequence());
	}

	/// <summary>
	/// Entries with a target of 0 are skipped. While a spinner counts, the totalizer shows the
	/// earlier totals plus its value, capped at its target to hide its one-frame overshoot.
	/// </summary>
	private IEnumerator RunSequence()
	{
		foreach (SpinnerSettings sp in this.spinners)
		{
			if (sp.targetVal != 0)
			{
				Spinner spinner = this.CountUpText(sp.sprite, sp.currentVal, sp.targetVal, sp.speedVal);
				while (!spinner.HasStopped)
				{
					if (this.useTotalizer)
					{
						if (spinner.CurrentValue > spinner.TargetValue)
						{
							this.totalizer.Text = string.Empty + (this.currentTotal + spinner.TargetValue);
						}
						else
						{
							this.totalizer.Text = string.Empty + (this.currentTotal + spinner.CurrentValue);
						}
					}
					yield return null;
				}
				this.currentTotal += spinner.TargetValue;
			}
		}
		this.totalSpinnerFinished = true;
	}

	/// <summary>
	/// Reuses a Spinner already on the text or adds one, then starts it with no sound effect.
	/// </summary>
	private Spinner CountUpText(SpriteText spriteText, int currentValue, int targetValue, float speed = 3f)
	{
		Spinner spinner = spriteText.transform.GetComponent<Spinner>();
		if (spinner == null)
		{
			spinner = (spriteText.gameObject.AddComponent("Spinner") as Spinner);
		}
		spinner.InitialValue = currentValue;
		spinner.TargetValue = targetValue;
		spinner.Speed = speed;
		spinner.StartRunning(null);
		return spinner;
	}

	private bool totalSpinnerFinished;

	private SpriteText totalizer;

	private int currentTotal;

	private int maximumValue;

	private bool useTotalizer;

	private List<SpinnerSettings> spinners = new List<SpinnerSettings>();
}
