/*
 * Shows shot feedback on the minigame's 3D text: a rounded accuracy percentage, a knockout line,
 * or a red miss message. Text colour comes from SetAccuracyColor, which grades accuracy from red
 * through yellowish to green, with yellow kept for a perfect shot.
 */
using System;
using UnityEngine;

public class Shooting3DText : Minigame3DText
{
    public Shooting3DText(){}
    
    public void ShowResult(float accuracy, int score)
    {
    	// Accuracy arrives as a 0–1 fraction, so 0.876 displays as 88.
    	int percent = Mathf.RoundToInt(accuracy * 100);
    	
    	this.SetAccuracyColor(accuracy);

        this.Show("Accuracy " + percent + "%");
        
        this.Glow();
        this.Punch();
    }
    
    public void ShowKnockoutResult(float shotAccuracy, float averageAccuracy)
    {
    	int shot 	= Mathf.RoundToInt(shotAccuracy * 100);
    	int average = Mathf.RoundToInt(averageAccuracy * 100);
    	
    	this.SetAccuracyColor(averageAccuracy);
    	
    	// Shows the last shot's percentage next to the running average, e.g. "+75% = 82%"; the
    	// colour follows the average, not the shot.
    	this.Show("+" + shot + "% = " + average + "%");
        
        this.Glow();
    }
    
    public void MissedShot(String message)
    {
		this.SetColor(Color.red);
		this.Show(message);
        this.Glow();
    }
    
    private void SetAccuracyColor(float accuracy)
    {
    	// Exact equality, so only an accuracy of exactly 1 is yellow; 0.999 falls to the green
    	// branch.
    	if(accuracy == 1.00f)
    	{
    		this.SetColor(Color.yellow);
    	}
    	else if(accuracy > 0.895f)
    	{
    		this.SetColor(Color.green);
    	}
    	else
    	{
    		// Below the green band, red falls as accuracy rises while green equals accuracy: 0.7
    		// gives (0.8, 0.7, 0) and 0.4 clamps red to 1, giving (1, 0.4, 0).
    		float red = Mathf.Clamp01(1.50f - accuracy);
    		this.SetColor(new Color(red, accuracy, 0.0f, 1.0f));
    	}
    }
}
