/*
 * Shows each location's tutorial pages one at a time, advancing when a minigame becomes ready or a
 * new chance starts. The list is chosen from the selected game location, and the next index is
 * saved per location in PlayerPrefs, so each page is shown once until that value is cleared.
 * WillShowEvent and WillHideEvent let other code react as the view opens and closes.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialView : InfoView
{
    public delegate void HandleWillShow();
    public static event HandleWillShow WillShowEvent;

    public delegate void HandleWillHide();
    public static event HandleWillHide WillHideEvent;
	
	[SerializeField] private List<TutorialData> _shootingDrills = new List<TutorialData>();
    [SerializeField] private List<TutorialData> _passingDrills = new List<TutorialData>();
    [SerializeField] private List<TutorialData> _trainingCenter = new List<TutorialData>();
	
	public List<TutorialData> ActiveData
	{
		get
		{
            // Any location not listed falls back to the shooting drills pages.
            switch(GameData.SelectedGameLocation)
            {
                case GameData.GAME_LOCATION.ShootingDrills:
                    return _shootingDrills;
                case GameData.GAME_LOCATION.PassingDrills:
                    return _passingDrills;
                case GameData.GAME_LOCATION.TrainingCenter:
                    return _trainingCenter;
            }
            return _shootingDrills;
		}
	}

    public string CurrentDataKey
    {
        get{return GameData.SelectedGameLocation.ToString();}
    }

    public int CurrentDataIndex
    {
        // The key is the location name followed by "tutorial", e.g. "ShootingDrillstutorial"; the
        // index starts at 0 when nothing is saved.
        get{return PlayerPrefs.GetInt(CurrentDataKey + "tutorial", 0);}
        set{PlayerPrefs.SetInt(CurrentDataKey + "tutorial", value);}
    }
	
	public bool AnyTutorialAvailable
	{
		get{return CurrentDataIndex < ActiveData.Count;}
	}

	private void OnEnable()
	{
		Minigame.MinigameReadyEvent += ShowView;
		Minigame.NewChanceWillStartEvent += ShowView;
	}
	
	private void OnDisable()
	{
		Minigame.MinigameReadyEvent -= ShowView;
		Minigame.NewChanceWillStartEvent -= ShowView;
	}

	private void ShowView()
	{
		if(ActiveData.Count == 0 || AnyTutorialAvailable == false)
		{
			return;
		}
		
		int index = CurrentDataIndex;
        var data = ActiveData[index];
        // The index is saved before the page is shown, so closing the view without pressing the
        // button still counts the page as seen.
        CurrentDataIndex = index + 1;

        if (WillShowEvent != null)
        {
            WillShowEvent();
        }

        // Shown with the single "GOT IT!" button; the null argument is passed through to
        // SetAndShow.
        SetAndShow(data.Title, data.Content, null, "GOT IT!");
	}
	
	public void HideView()
	{
	    if (WillHideEvent != null)
	    {
	        // Listeners are told before the view is dismissed.
	        WillHideEvent();
	    }
		Dismiss();
	}
}
