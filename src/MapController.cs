/*
 * Holds the map singleton. On tablets, Start widens the map camera's field of view and resizes the
 * nav bar camera, then raises CamOrthgraphicSizeChanged. On a run where GameData has no map
 * upgrades yet, it also fills them from each location's upgrade paths. CamAnimationTime exposes
 * the camera clip length so other views can time themselves to it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapController : MonoSingleton<MapController>
{
	
	[SerializeField] private CameraScrollController cameraScrollController;
	[SerializeField] private Camera mapCamera;
	[SerializeField] private Camera navBarCamera;	
	[SerializeField] private List<MapLocation> mapLocations;
		
	public static event System.Action CamOrthgraphicSizeChanged;
	public static GameData.GAME_LOCATION gameLocation;
				
	public float CamAnimationTime
	{
		get
		{
			// This is the clip length in seconds. During the intro, MatchFitnessView waits this
			// long before showing itself.
			return cameraScrollController.CameraAnim.clip.length;
		}
	}

	void Awake()
	{
		MonoSingleton<MapController>.Instance = this;
	}
	
	void Start ()
	{
		//Adjust for sizing
		if(DeviceInfo.IsTablet)
		{
			mapCamera.fov = 50.0f;
			
			if(!GameData.Instance.HasIntroSeqOccured)
			{
				navBarCamera.orthographicSize = 108.0f;
			}
			else
			{
				navBarCamera.orthographicSize = 104.0f;
			}
			
			CamOrthgraphicSizeChanged();
		}
		
		// Filling happens only while MapUpgrades is empty. Each upgrade path adds its level and
		// its location, except paths under ShootingDrills.
		if(GameData.Instance.MapUpgrades.Count == 0)
		{
			foreach(MapLocation location in mapLocations)
			{
				foreach(UpgradePath path in location.UpgradePaths)
				{
					if(location.GameLocation != GameData.GAME_LOCATION.ShootingDrills)
					{
						GameData.Instance.MapUpgrades.Add(path.LevelToUpgradeAt, location.GameLocation);
					}
				}
			}
		}
	}
}
