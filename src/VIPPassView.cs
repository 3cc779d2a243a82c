/*
 * VIP offer notification presented by the manager character. Start fills in the offer text and
 * wires the purchase button. A tap starts the purchase unless a saved flag says the pass is
 * already owned. Closing the view also stops the sparkle particles.
 */
using UnityEngine;

public class VIPPassView : CharacterNotificationView {
	
	[SerializeField]
	private GenericButton purchaseVIPPassButton;
	[SerializeField]
	private ParticleSystem sparkles;
	
	void Start()
	{
		Init("VIP CLUB", "What do you get?",
		     "- All levels unlocked\n- All power ups unlocked\n- 1000 coins",
			CharacterId.Manager);
		
		if(purchaseVIPPassButton)
		{
			purchaseVIPPassButton.AddInputDelegate(HandlePurchaseVIPPassButtonPressed);
		}
	}
	
	void HandlePurchaseVIPPassButtonPressed(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// An existing VIPPass key means the pass is already bought. The reply then depends on
			// reachability: the already-member notice when online, or the no-connection notice
			// when offline.
			if(!PlayerPrefs.HasKey("VIPPass"))
			{
				MonoSingleton<InAppPurchasing>.Instance.PurchaseProduct("vippass");
			}
			else
			{
				if(Application.internetReachability != NetworkReachability.NotReachable)
				{
					//display popup that says vip members already
					MonoSingleton<PanelManager>.Instance.DisplayGenericView("ALREADY VIP MEMBER", 
						"You're already a member of the VIP Club", string.Empty);
				}
				else
				{
					//display popup that says no connection
					MonoSingleton<PanelManager>.Instance.DisplayNotConenctedView();
				}
			}
		}
	}
	
	public void ToggleParticles(bool isActive)
	{
		// Emission and playback are switched together so the sparkles start and stop fully.
		sparkles.enableEmission = isActive;
		if(isActive)
			sparkles.Play();
		else
			sparkles.Stop();
	}

    public override void HandleCloseButtonPressed(ref POINTER_INFO ptr)
    {
        base.HandleCloseButtonPressed(ref ptr);
        ToggleParticles(false);
    }
}
