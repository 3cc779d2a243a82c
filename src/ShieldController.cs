using UnityEngine;
using System.Collections.Generic;

public class ShieldController : MonoBehaviour
{
	#region Fields
	
	[SerializeField]
	private UIPanel _controllerPanel;
	
	private int _shieldsActive;
	[SerializeField]
	private List<ActiveSprite> _shieldSprites = new List<ActiveSprite>();
	#endregion
	
	#region Methods
	
	/// <summary>
	/// Subscriptions are paired with OnDisable, so a disabled controller receives no events.
	/// </summary>
	private void OnEnable()
	{
		MinigameChallenge.ShieldHasChanged += ShieldChanged;
		MinigameGUI.MakeGUIEnabled += ShowPanel;
		PlayAgainHandler.PlayAgainFired += Empty;
	}
	
	private void OnDisable()
	{
		MinigameChallenge.ShieldHasChanged -= ShieldChanged;
		MinigameGUI.MakeGUIEnabled -= ShowPanel;
		PlayAgainHandler.PlayAgainFired -= Empty;
	}
	
	/// <summary>
	/// currentShield is a shield count, and 0 clears every sprite. The count is clamped to the
	/// number of sprites. Going from 1 to 3 activates indices 1 and 2; going from 3 to 1
	/// deactivates them.
	/// </summary>
	private void ShieldChanged(int currentShield)
	{
		if( currentShield == 0 )
		{
			Empty();
			return;
		}
		
		//clamp the max shields to the shields that is available and assign it to our current shield
		currentShield = Mathf.Clamp(currentShield, 0, _shieldSprites.Count);
		if( currentShield > _shieldsActive ) //we have more shields now so we need to activate more
		{
			for( int i = _shieldsActive; i <= currentShield - 1; i++ ) //set our active shield index to active
				ActivateShield(i, true);
		}
		else
		{
			for( int i = currentShield; i < _shieldsActive; i++ ) //Make the lost ones inactive
				ActivateShield(i, false);
		}
		
		_shieldsActive = currentShield; //update the shields that are active
	}

	private void ActivateShield(int index, bool bActive)
	{
		if( bActive )
			_shieldSprites[index].Activate("full");
		else
			_shieldSprites[index].Deactivate("empty");
	}
	
	private void ShowPanel(bool bShow)
	{
		if( bShow )
			_controllerPanel.BringIn();
		else
			_controllerPanel.Dismiss();
	}
	
	/// <summary>
	/// Only deactivates sprites that are active, then resets the count so the next change starts
	/// from zero.
	/// </summary>
	private void Empty()
	{
		foreach( ActiveSprite shield in _shieldSprites )
		{
			if(shield.IsActive)
				shield.Deactivate("empty");
		}
		_shieldsActive = 0;
	}
	
	#endregion
}
