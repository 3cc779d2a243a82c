/*
 * Counts the label up from 0 to the earned match fitness over one second, formatting with "0" so
 * only whole numbers appear.
 */
using UnityEngine;

public class MatchFitnessEarnedView : MonoBehaviour
{
	[SerializeField] private SpriteText matchFitnessEarnedValue;
	
	public void SetMatchFitnessEarnedValue(int matchFitness)
	{
		if(matchFitnessEarnedValue)
		{
			iTween.ValueTo(matchFitnessEarnedValue.gameObject, iTween.Hash("from", 0.0f, "to", (float)matchFitness, "time", 1.0f, 
			            "onupdate", (System.Action<object>)((x) =>{ matchFitnessEarnedValue.Text = ((float)x).ToString("0");})));
		}
	}
}
