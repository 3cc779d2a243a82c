/*
 * Base notification view whose Init writes three strings into its text fields and skips any field
 * that is not assigned in the Inspector.
 */
using UnityEngine;

public class NotificationView : View {
	
	
	[SerializeField]
	protected SpriteText topBarTitle;
	[SerializeField]
	protected SpriteText headerTitle;
	[SerializeField]
	protected SpriteText bodyText;
	
	public void Init(string topBarTitle, string headerTitle, string bodyText)
	{
		if(this.topBarTitle)
			this.topBarTitle.Text = topBarTitle;
		
		if(this.headerTitle)
			this.headerTitle.Text = headerTitle;
		
		if(this.bodyText)
			this.bodyText.Text = bodyText;
	}
	
}
