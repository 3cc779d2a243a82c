/*
 * Immutable title and message pair; the constructor replaces the placeholder defaults.
 */
using UnityEngine;

public class PopupView {
	
	
	private string _title = "Name";
	private string _message =  "Name";
	
	public PopupView(string title, string message)
	{
		_title = title;
		_message = message;	
	}
	
	
	public string Title
	{
		get { return _title; }
	}
	
	public string Message
	{
		get { return _message; }
	}
}
