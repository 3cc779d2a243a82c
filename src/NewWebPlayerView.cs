/*
 * Welcome notification that fills in its text in Start and wires two optional buttons. One plays a
 * bundled trailer movie full screen with controls. The other starts Facebook login through the
 * shared handler.
 */
using UnityEngine;

public class NewWebPlayerView : CharacterNotificationView {
	
	
	
	[SerializeField]
	private UIButton playrWebLink;
	[SerializeField]
	private UIButton connectToFBButton;
	
	void Start()
	{
		Init("Welcome", string.Empty,
		     "I AM PLAYR is also a web game that lets you play the life of a professional footballer on and off the pitch.");
		if(playrWebLink)
		{
			playrWebLink.AddInputDelegate(HandlePlayerWebLinkPressed);
		}
		if(connectToFBButton)
		{
			connectToFBButton.AddInputDelegate(HandleConnectToFBButtonPressed);
		}
	}
	
	void HandlePlayerWebLinkPressed(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// The black background and aspect-fit scaling keep the whole frame visible.
			Handheld.PlayFullScreenMovie("IAPTrailer.mp4", Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
		}
	}
	
	void HandleConnectToFBButtonPressed(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			MonoSingleton<FacebookHandler>.Instance.LoginFacebook();
		}
	}
}
