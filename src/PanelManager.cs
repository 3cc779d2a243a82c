/*
 * Singleton that keeps the registered views mutually exclusive. ToggleViews shows the requested
 * view and hides every other view that is displaying. The generic notification helpers fill in the
 * text first and then go through ToggleViews.
 */
using UnityEngine;

public class PanelManager : MonoSingleton<PanelManager> {
	
	[SerializeField]
	private View[] views;
	
	[SerializeField]
	private NotificationView genericNotification;
	
	
	/// <summary>
	/// True if any registered view is displaying; the loop checks every view instead of stopping at
	/// the first match.
	/// </summary>
	public bool IsPanelDisplaying
	{
		get
		{
			bool value = false;
			foreach(View view in views)
			{
				if(view.IsDisplaying)
					value = true;
			}
			return value;
		}
	}

    private void Awake()
    {
        Instance = this;
    }

	
	public void ToggleViews(View v)
	{
		// Does nothing until the singleton is initialized, so early calls are dropped.
		if(IsInitialized)
		{
			foreach(View view in views)
			{
				if(view == v)
				{
					view.DisplayView(true);
				}
				else if(view.IsDisplaying)
				{
					view.DisplayView(false);
				}
			}	
		}
	}
	
	public void DisplayNotConenctedView()
	{
		DisplayGenericView("NO CONNECTION", string.Empty, 
			"Doesn't look like you're connected to the internet. Please check your connection and try again.");
	}
	
	public void DisplayGenericView(string topBarTitle, string headerTitle, string bodyText)
	{
		genericNotification.Init(topBarTitle, headerTitle, bodyText);
		ToggleViews(genericNotification);
	}
	
}
