/*
 * Base for every screen. DisplayView shows or hides the screen, either by bringing in or
 * dismissing its panel or, without a panel, by toggling every child renderer and button directly.
 * It records the state for IsDisplaying. Panel transitions raise PanelTransitioned with whether
 * any registered view is still displaying.
 */
using UnityEngine;

public abstract class View : MonoBehaviour {
	
	
	public delegate void HandlePanelTransitioned(bool isPanelDisplaying);
	public static event HandlePanelTransitioned PanelTransitioned;
	
	[SerializeField]
	private bool hideAtStart;
	[SerializeField]
	private UIPanel panel;
	[SerializeField]
	private UIButton closeButton;
	
	private bool isDisplaying;
	
	
	protected Renderer[] renderers;
	private UIButton[] buttons;
	
	public UIPanel Panel
	{
		get {return panel; }
	}
	
	public bool IsDisplaying
	{
		get { return isDisplaying; }
	}
	
	void Awake()
	{
		// Child components are gathered only when there is no panel, since only the panel-less
		// path uses them. They are gathered once, so children added later are not toggled.
		if(!panel)
		{
			renderers = GetComponentsInChildren<Renderer>();
			buttons = GetComponentsInChildren<UIButton>();
		}
		
		if(closeButton)
		{
			closeButton.AddInputDelegate(HandleCloseButtonPressed);
		}
		
		if(hideAtStart)
		{
			DisplayView(false);
		}
			
	}
	
	public virtual void DisplayView(bool isVisible)
	{
		isDisplaying = isVisible;
		if(panel)
		{
			if(isVisible)
				panel.BringIn();
			else
				panel.Dismiss();
			
			if(PanelTransitioned != null)
				PanelTransitioned(MonoSingleton<PanelManager>.Instance.IsPanelDisplaying);
		}
		else
		{
			ToggleViewElements(isVisible);
		}
		
	}
	
	private void ToggleViewElements(bool isVisible)
	{
		
		if(!panel)
		{
			foreach(Renderer rend in renderers)
			{
				rend.enabled = isVisible;
			}
			
			foreach(UIButton button in buttons)
			{
				button.controlIsEnabled = isVisible;
				button.detargetOnDisable = isVisible;
				
				if(button.collider)
					button.collider.enabled = isVisible;
			}
		}
	}
	
	public virtual void HandleCloseButtonPressed(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			DisplayView(false);
	}
}
