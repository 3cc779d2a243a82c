/*
 * Inspector-editable settings for one drill: its id, unlock level, description, medal score
 * thresholds, coin cost to skip and offered power-ups. Played state lives in PlayerPrefs under
 * "played_" plus the drill's name, so it persists across sessions and is shared by any settings
 * with the same name.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DrillSettings 
{
	public enum LEVEL
	{
		LEVEL_1,
		LEVEL_2,
		LEVEL_3,
		LEVEL_4
	}

	[SerializeField]
	private DrillID _id = new DrillID();

	[SerializeField]
	private int _unlockedAtLevel;

	[SerializeField]
	private string _description = string.Empty;

	[SerializeField]
	private int _bronzeScore;
	
	[SerializeField]
	private int _silverScore;
	
	[SerializeField]
	private int _goldScore;

	[SerializeField]
	private int coinsToSkipAppt;

	[SerializeField]
	private List<POWER_UP> _powerupsAvailable = new List<POWER_UP>();

	public string Name
	{
		get { return _id.FileName; }
	}

	public DrillID Id
	{
		get {return _id; }
	}

	public string Description
	{
		get { return _description; }
	}

	public bool HasBeenPlayed
	{
		get{ return PlayerPrefs.HasKey("played_" + Name);}
	}

	public int UnlockedAtLevel
	{
		get { return _unlockedAtLevel; }
	}

	public int GetScoreForMedal(MEDAL medal)
	{
		switch(medal)
		{
			case MEDAL.BRONZE:
			return _bronzeScore;

			case MEDAL.SILVER:
			return _silverScore;

			case MEDAL.GOLD:
			return _goldScore;

		}
		return 0;
	}

	public List<POWER_UP> GetAvailablePowerUps()
	{
		return _powerupsAvailable;
	}

	public void MarkPlayed()
	{
		// Only the key's presence matters, so the stored 0 is never read and an existing key is
		// left untouched.
		if(PlayerPrefs.HasKey("played_" + Name))
			return;

		PlayerPrefs.SetInt("played_" + Name, 0);
		PlayerPrefs.Save();
	}

	public int CoinsToSkipAppt
	{
		get { return coinsToSkipAppt;}
	}
}
