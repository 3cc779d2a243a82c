/*
 * A modal info panel with a title, a message and one button. It can dismiss another panel while
 * shown and bring that panel back when closed.
 */
using UnityEngine;

public class InfoView : MonoBehaviour
{
	#region Members
	[SerializeField]
	UIPanel _infoPanel;
	
	[SerializeField]
	SpriteText _title;
	
	[SerializeField]
	SpriteText _message;

	[SerializeField]
	UIButton _button;

	UIPanel _bringPanel;
	#endregion

	#region Methods
	/// <summary>
	/// The buttonText value defaults to "CLOSE". The bringPanel value is stored, so later Show or
	/// Dismiss calls reuse it until SetAndShow is called again.
	/// </summary>
	public void SetAndShow(string title, string message, UIPanel bringPanel, string buttonText = "CLOSE")
	{
		_title.Text = title;
		_message.Text = message;
		_button.Text = buttonText;
		_bringPanel = bringPanel;

		Show();
	}

	public void Show()
	{
		// A null bringPanel means only the info panel moves, and nothing behind it is dismissed or
		// restored.
		if(_bringPanel != null)
		{
			_bringPanel.Dismiss();
		}

		_infoPanel.BringIn();
	}

	public void Dismiss()
	{
		// The info panel is dismissed first and the stored panel is then brought back, which
		// reverses the order used in Show.
		_infoPanel.Dismiss();

		if(_bringPanel != null)
		{
			_bringPanel.BringIn();
		}
	}

	#endregion
}
