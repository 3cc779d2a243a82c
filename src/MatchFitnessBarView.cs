/*
 * Animates the progress bar from 0 to the given ratio through iTween, for example 30 of 120 passed
 * in as 0.25.
 */
using UnityEngine;

public class MatchFitnessBarView : View {

	[SerializeField] private UIProgressBar matchFitnessCompletionBar;
	
	public void AnimateBarToValue(float value)
	{
		if(matchFitnessCompletionBar)
		{
			iTween.ValueTo(transform.gameObject, iTween.Hash("from", 0.0f, "to", value,
		                                                     "onUpdate", (System.Action<object>)((x) => { matchFitnessCompletionBar.Value = (float)x; 
			}))); 
		}
	}
}
