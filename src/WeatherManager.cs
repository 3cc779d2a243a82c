/*
 * Singleton that drives the scene's weather: sun light, rain panels and splash, and cloud colours.
 * Most changes are skipped unless DeviceInfo.IsHighEnd or running in the OSX editor. The sun is
 * hidden whenever QuitGame raises WillQuitGame.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeatherManager : MonoSingleton<WeatherManager> {
	[SerializeField] private Light _sun = null;
	[SerializeField] private GameObject _rainObject = null;
	[SerializeField] private GameObject _rainSplash = null;
	
	[SerializeField] private List<GameObject> _clouds = new List<GameObject>();
	
	[SerializeField] private List<GameObject> _rainPanels = new List<GameObject>();
	
	[SerializeField] private Color _cloudRainColor = Color.white;
	[SerializeField] private Color _cloudNormalColor = Color.white;

	public enum RainType
	{
		LIGHT, HEAVY
	}
	
	private bool _isRaining = false;
	public bool IsRaining 
	{
		get { return _isRaining; }
	}
	
	private Vector3 _sunInitialPosition = Vector3.zero;
	
	#region Event Handlers
	
	void Awake()
	{
		MonoSingleton<WeatherManager>.Instance = this;
	}
	
	void Start () {
		_sunInitialPosition = _sun.transform.position;
	}
	
	void OnEnable()
	{
		// Paired with OnDisable because WillQuitGame is static and would otherwise keep this
		// handler after the manager is disabled.
		QuitGame.WillQuitGame += QuitGameEvent;
	}
	
	void OnDisable()
	{
		QuitGame.WillQuitGame -= QuitGameEvent;
	}
	
	void QuitGameEvent()
	{
		ShowSun (false);
	}
	#endregion
	
	public void ShowClouds(bool bShow)
	{
		foreach(GameObject cloud in _clouds)
		{
			if(cloud != null)
				cloud.active = bShow;
		}
	}
	
	public void SetRandomConditions()
	{
		
		if(!DeviceInfo.IsHighEnd && Application.platform != RuntimePlatform.OSXEditor )
			return;
		bool isRaining = GameData.ProbabilityTest (0.3F);
		
		// Rain, its strength and its angle are random; the int Random.Range excludes its upper
		// bound, so HEAVY + 1 lets both types occur.
		Rain(isRaining, Random.Range(-30F, 30F), (RainType)Random.Range((int)RainType.LIGHT, (int)RainType.HEAVY + 1));
		if(isRaining)
		{
			SetCloudColor(_cloudRainColor);
			SunIntensity(Random.Range(0.2F, 0.5F));
		}
		else
		{
			SetCloudColor(_cloudNormalColor);
			SunIntensity(Random.Range(0.3F, 1F));
		}
	}
	
	public void Rain(bool bRain, float angle, RainType type)
	{
		
		if(!DeviceInfo.IsHighEnd && Application.platform != RuntimePlatform.OSXEditor )
			return;
		
		_isRaining = bRain;
		foreach(GameObject rainPanel in _rainPanels)
			rainPanel.active = _rainPanels.IndexOf(rainPanel) <= (int)type && bRain;
		
		// The splash shows only for heavy rain.
		_rainSplash.SetActiveRecursively(type == RainType.HEAVY && bRain);
		
		SetRainAngle (angle);
	}
	
	public void SetCloudColor(Color newColor)
	{
		foreach(GameObject cloud in _clouds)
		{
			cloud.renderer.material.color = newColor;
		}
	}
	
	public void SetCloudColor(Color newColor, float time)
	{
		foreach(GameObject cloud in _clouds)
		{
			iTween.ColorTo(cloud, newColor, time);
		}
	}
	
	public void SetRainAngle(float angle)
	{
		angle = Mathf.Clamp (angle, -45, 45);
		
		_rainObject.transform.localRotation = Quaternion.Euler (new Vector3 (0, 180, angle));
	}
	
	public void ShowSun(bool bActive)
	{
		// Only turning the sun on is gated by device, so the quit handler can hide it on every
		// device.
		if(bActive)
			if(!DeviceInfo.IsHighEnd && Application.platform != RuntimePlatform.OSXEditor )
				return;
		_sun.gameObject.active = bActive;
		
		
		// Offsets from the position captured in Start by up to 15 along z, so Start must have run
		// first.
		SunOffset(new Vector3(0, 0, Random.Range(-15F, 15F)));
	}
	
	public void SunColor(Color newColor)
	{
		_sun.color = newColor;
	}
	
	public void SunOffset(Vector3 offset)
	{
		_sun.transform.position = _sunInitialPosition + offset;
	}
	
	public void SunIntensity(float intensity)
	{
		_sun.intensity = intensity;
	}
}
