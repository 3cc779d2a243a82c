/*
 * Finds the UISlider on the same object in Awake and hooks its value-change callback. In Start it
 * shows one of the On and Off labels and hides the other according to m_bOn.
 */
using UnityEngine;

public class SwitchController : MonoBehaviour
{
	public bool m_bOn;

	public SpriteText On;

	public SpriteText Off;

	private UISlider m_Switch;

	private void UpdateDrag(IUIObject obj)
	{
	}

	private void Awake()
	{
		this.m_Switch = base.transform.GetComponent<UISlider>();
		this.m_Switch.SetValueChangedDelegate(new EZValueChangedDelegate(this.UpdateDrag));
	}

	private void ONOFF()
	{
		if (this.m_bOn)
		{
			this.On.Hide(true);
			this.Off.Hide(false);
		}
		else
		{
			this.On.Hide(false);
			this.Off.Hide(true);
		}
	}

	private void Start()
	{
		this.ONOFF();
	}
}
