/*
 * Makes a map building whose tap opens the VIP pass view with particles, without the base lock,
 * intro or camera checks. Its star particles play once the intro has occurred or completes.
 */
using UnityEngine;

public class VIPClubLocation : MapLocation 
{
	[SerializeField] private VIPPassView vipClubView;
	[SerializeField] private ParticleSystem starParticleSystem;
		
	protected override void HandleButtonPressed(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{	
			vipClubView.DisplayView(true);
            vipClubView.ToggleParticles(true);
		}
	}
	
	protected override void HandleIntroSceneCompleted()
	{
		base.HandleIntroSceneCompleted();
		starParticleSystem.Play();
	}
		
	public override void Start()
	{
		base.Start();
		
		if(GameData.Instance.HasIntroSeqOccured)
		{
			starParticleSystem.Play();
		}
	}

}
