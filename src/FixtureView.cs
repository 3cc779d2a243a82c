/*
 * Shows the home and away club names on two text labels whenever the web integration singleton
 * raises its fixture event, listening only while this component is enabled.
 */
using UnityEngine;

public class FixtureView : MonoBehaviour
{
	[SerializeField] private SpriteText homeClubText;
	[SerializeField] private SpriteText awayClubText;
	
	private void OnEnable()
	{
		// Subscription is skipped if the singleton is not initialized yet, so a view enabled
		// before it exists gets no fixture names until it is enabled again.
		if(MonoSingleton<WebIntegrationManager>.IsInitialized)
		{
			MonoSingleton<WebIntegrationManager>.Instance.FixtureDataReceived += HandleFixtureDataReceieved;
		}
	}
	
	private void HandleFixtureDataReceieved(string homeClubName, string awayClubName)
	{
		if(homeClubText)
		{
			homeClubText.Text = homeClubName;
		}
		if(awayClubText)
		{
			awayClubText.Text = awayClubName;
		}
	}
	
	private void OnDisable()
	{
		if(MonoSingleton<WebIntegrationManager>.IsInitialized)
		{
			MonoSingleton<WebIntegrationManager>.Instance.FixtureDataReceived -= HandleFixtureDataReceieved;
		}
	}
}
