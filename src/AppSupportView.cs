/*
 * Support screen with two buttons. One opens a fixed help page URL and the other opens a mail
 * link, and both button labels are filled from localised text. Every assigned field is checked
 * before use, so any of them can be left empty in the scene.
 */
using UnityEngine;

public class AppSupportView : View
{

	#region Members
	const string faqLink = "http://support.example/categories/20066706-PLAYR-MOBILE";

	[SerializeField]
	UIButton faqLinkButton;

	[SerializeField]
	UIButton emailLinkButton;

	[SerializeField]
	SpriteText emailButtonText;

	[SerializeField]
	SpriteText faqButtonText;

	#endregion

	#region Methods
	// Use this for initialization
	void Start()
	{
		// An unassigned button tests false, so no delegate is added and that button does nothing.
		if (faqLinkButton)
		{
			faqLinkButton.AddInputDelegate(HandleFAQLinkButtonPressed);
		}

		if (emailLinkButton)
		{
			emailLinkButton.AddInputDelegate(HandleEmailLinkPressed);
		}

		if (emailButtonText)
		{
			// The label is set once at Start from the "EmailButton" key, so a later language
			// change does not update it.
			emailButtonText.Text = LocalisationManager.Instance.GetLocalisedText("EmailButton");
		}
		
		if (faqButtonText)
		{
			faqButtonText.Text = LocalisationManager.Instance.GetLocalisedText("FAQButton");
		}
	}

	// Handles the FAQ link button pressed.
	void HandleFAQLinkButtonPressed(ref POINTER_INFO ptr)
	{
		// Only a tap opens the page, so press, release and drag events pass through without
		// effect.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Application.OpenURL(faqLink);
		}
	}

  void HandleEmailLinkPressed(ref POINTER_INFO ptr)
  {
    if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
    {
      // The mailto link has a fixed subject and an empty body, and the device's mail client
      // handles it.
      Application.OpenURL("mailto:help@support.example?subject=Support&body=");
    }
  }
  #endregion
}
