/*
 * Creates the stadium prefab for the selected game location on Awake and registers itself as
 * GameData.StadiumObject. In debug mode the stadiumID set in the inspector is used instead of the
 * location's mapping. The instance and its StadiumSettings are then exposed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StadiumManager : MonoBehaviour
{
	public GameObject Stadium
	{
		get
		{
			return this._stadium;
		}
	}

	public StadiumSettings Settings
	{
		get
		{
			return this._settings;
		}
	}

	private void Awake()
	{
        GameData.CheckInstance();
		GameData.StadiumObject = this;
		this.LoadStadium();
	}

	private void LoadStadium()
	{
		this.stadiumID = ((!GameData.DebugMode) ? this.GetStadiumIDForLocation(GameData.SelectedGameLocation) : this.stadiumID);
		// Only one stadium is created. stadiumID is cast to an index into stadiumPrefabs, so the
		// list order must follow STADIUM_ID.
		if (this.stadiumPrefabs.Count > 0 && this._stadium == null)
		{
			this._stadium = (GameObject)UnityEngine.Object.Instantiate(this.stadiumPrefabs[(int)this.stadiumID]);
			this._settings = this._stadium.GetComponent<StadiumSettings>();
		}
	}

	/// <summary>
	/// Only TrainingCenter gets a different stadium; the drills and any other location use
	/// TRAINING_GROUND.
	/// </summary>
	private STADIUM_ID GetStadiumIDForLocation(GameData.GAME_LOCATION gameLocation)
	{
		switch (gameLocation)
		{
		case GameData.GAME_LOCATION.TrainingCenter:
			return STADIUM_ID.LIVERPOOL_ARENA;
		case GameData.GAME_LOCATION.PassingDrills:
			return STADIUM_ID.TRAINING_GROUND;
		case GameData.GAME_LOCATION.ShootingDrills:
			return STADIUM_ID.TRAINING_GROUND;
		default:
			return STADIUM_ID.TRAINING_GROUND;
		}
	}

	public STADIUM_ID stadiumID;

	public List<GameObject> stadiumPrefabs = new List<GameObject>();

	private GameObject _stadium;

	private StadiumSettings _settings;
}
