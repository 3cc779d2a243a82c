/*
 * Lets the player invite friends from a view with two buttons. Start registers tap handlers on
 * whichever buttons are assigned. One tap opens the Android SMS composer with a prefilled message.
 * The other opens a mailto link that passes a prefilled subject and body to the device's mail app.
 */
using UnityEngine;

public class InviteFriendsView : View {
	
	
	
	[SerializeField]
	private UIButton textFriendButton;
	[SerializeField]
	private UIButton emailFriendButton;
	
	
	void Start() {
		
		// Either button may be left unassigned in the Inspector; the check then skips registering
		// its handler.
		if(textFriendButton) {
			textFriendButton.AddInputDelegate(HandleTextFriendButtonPressed);
		}
		if(emailFriendButton) {
			emailFriendButton.AddInputDelegate(HandleEmailFriendButtonPressed);
		}
	}
	
	void HandleTextFriendButtonPressed(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			// If no SMS composer is available, the tap does nothing.
			if(EtceteraAndroid.isSMSComposerAvailable()) {
				EtceteraAndroid.showSMSComposer("I'm playing I AM PLAYR mobile - a FREE flick football game on mobiles and tablets! Try it here https://play.google.com/store/apps/details?id=com.caldaren.playr and see if you've got what it takes to beat my high score!");
			}
		}
	}
	
	void HandleEmailFriendButtonPressed(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			Application.OpenURL("mailto:?subject=I AM PLAYR on Android&body= Hi, I'm playing I AM PLAYR mobile - a FREE flick football game on mobiles and tablets! \n\n - Shoot against targets in the training center, or head out to the pitch and practice passing.\n\n - Use precision flick mechanics and power ups to max out your scores!\n\n - Facebook connected - Log in to compete against your friends!\n\n - Linked to the I AM PLAYR web game, earn match fitness on the go!\n\n - Download it here: https://play.google.com/store/apps/details?id=com.caldaren.playr and see if you've got what it takes to beat my high score!");
		}
	}
	
	
	
}
