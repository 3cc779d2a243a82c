/*
 * Describes one tutorial step: its type, timings, messages and an optional gesture animation.
 * ShowGesture plays the gesture by turning on the path manager's trail and following a path named
 * after the gesture. Static helpers record in PlayerPrefs that the tutorial has been completed and
 * read that record back.
 */
using System;
using UnityEngine;

[Serializable]
public class Tutorial
{	
	public const string TUTORIAL_PASSED_KEY = "tutorial_passed";
	
	/// <summary>
	/// Trail duration in seconds used when trailTime is left at 0.
	/// </summary>
	private const float GESTURE_TIME = 1.0f;

	public TUTORIAL_TYPE 	type;
	public float			successHoldDelay;
	public int				clockTime;
    public VISUAL_GESTURES  visualGesture;
    public float            trailTime;

    public string introMessage      = String.Empty;
    public string successMessage    = String.Empty;
    public string failureMessage    = String.Empty;

    public string GestureName
    {
        get
        {
            return GetGestureName(visualGesture);
        }
    }

    public static string GetGestureName(VISUAL_GESTURES gesture)
    {
        // The path name is the gesture's enum name in lower case.
        return gesture.ToString().ToLower();
    }

    public void ShowGesture()
    {
        if (visualGesture == VISUAL_GESTURES.NONE)
        {
            return;
        }

        // The default is written back into the field, so it applies to later calls as well.
        if (trailTime == 0)
        {
            trailTime = GESTURE_TIME;
        }

        GameData.PathManager.ShowTrail(true);

        GameData.PathManager.FollowPath(GestureName, trailTime);
    }
    
	public static void SetTutorialPassed()
	{
		if(HasPassedTutorial() == false)
		{
			// The value stored does not matter: HasPassedTutorial only checks that the key exists.
			PlayerPrefs.SetInt(TUTORIAL_PASSED_KEY, 0);
			Debug.Log("Tutorial passed!!");
		}
		else
		{
			Debug.Log("Tutorial had been already passed");
		}
	}
	
	public static bool HasPassedTutorial()
	{
		return PlayerPrefs.HasKey(TUTORIAL_PASSED_KEY);
	}
}
