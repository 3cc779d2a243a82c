/*
 * Chooses levels by difficulty: a count of zero disables a difficulty, a positive count limits its
 * picks and a negative one allows unlimited picks. SetLevelList must come first so the levels get
 * their index numbers. NextLevelIndex then walks the difficulties in enum order and takes the
 * first one that has unplayed levels and a nonzero count. It draws a random eligible level from it
 * and decrements that count; when none qualifies it returns -1 and sets the ready-to-end flag.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[Serializable]
public class DifficultyManager
{
	public int easyLevels;
	public int normalLevels;
	public int hardLevels;
	public int proLevels;

	private bool _readyToEnd = false;
	private List<GameLevel> _levelList = new List<GameLevel>();

	public bool IsReadyToEnd
	{
		get{return _readyToEnd;}
		set{_readyToEnd = value;}
	}

	public bool IsEnabled()
	{
		return easyLevels != 0 || normalLevels != 0 || hardLevels != 0 || proLevels != 0;
	}

	public int GetNumberOfLevelsFor(DIFFICULTY diff)
	{
		switch(diff)
		{
			case DIFFICULTY.EASY:
				return easyLevels;				
			case DIFFICULTY.NORMAL:
				return normalLevels;				
			case DIFFICULTY.HARD:
				return hardLevels;				
			case DIFFICULTY.PRO:
				return proLevels;			
		}
		return 0;
	}

	public bool IsLevelInfite(DIFFICULTY diff)
	{
		return GetNumberOfLevelsFor(diff) < 0;
	}
	
	public bool IsLevelEnabledFor(DIFFICULTY diff)
	{
		return GetNumberOfLevelsFor(diff) == 0 ? false : true;
	}

	public void ConsumeLevelFor(DIFFICULTY diff)
	{
		switch(diff)
		{
			case DIFFICULTY.EASY:
				easyLevels--;
				break;
			case DIFFICULTY.NORMAL:
				normalLevels--;
				break;
			case DIFFICULTY.HARD:
				hardLevels--;
				break;
			case DIFFICULTY.PRO:
				proLevels--;
				break;
		}
	}

	public void SetLevelList(List<GameLevel> levelList)
	{
		_levelList = levelList;

		foreach(GameLevel level in _levelList)
		{
			level.IndexID = _levelList.IndexOf(level);
			level.HasBeenPlayed = false;
		}
	}

	public int NextLevelIndex()
	{
		if(_levelList.Count == 0)	
			Debug.LogWarning("No Level List has been passed to DifficultyManager");

		int index = -1;


		// Index 0 is skipped and each integer is cast back to DIFFICULTY, so this relies on the
		// enum values running 0, 1, 2 and on in declaration order.
		for(int i = 0 ; i < System.Enum.GetNames(typeof(DIFFICULTY)).Length ; i++)
		{
			if(i == 0)
				continue;

			if(IsDifficultyAvailable((DIFFICULTY)i))
			{
 				if(IsLevelEnabledFor((DIFFICULTY)i) || IsLevelInfite((DIFFICULTY)i))
				{
					index = GetRandomGameForDifficulty((DIFFICULTY)i).IndexID;
					// Example: easyLevels 2 allows two picks, then reaches 0 and the loop moves
					// on; -1 becomes -2 and stays negative, so it still counts as unlimited.
					ConsumeLevelFor((DIFFICULTY)i);
					break;
				}
			}
		}

		if(index == -1)
		{
			_readyToEnd = true;
		}

		return index;
	}

	public bool IsDifficultyAvailable(DIFFICULTY diff)
	{
		if(diff == DIFFICULTY.NONE)
			return false;

		foreach(GameLevel level in _levelList)
		{
			if(level.difficultyLevel == diff)
			{
				if(!level.HasBeenPlayed)
				{
					return true;
				}
			}
		}
		
		return false;
	}

	public IList GamesAvailableListForDifficulty(DIFFICULTY difficulty)
	{
		List<GameLevel> levels = new List<GameLevel>();

		foreach(GameLevel level in _levelList)
		{
			if(level.difficultyLevel == difficulty)
			{
				if(!level.HasBeenPlayed || IsLevelInfite(difficulty))
				{
					levels.Add(level);
				}
			}		
		}

		return levels;
	}

	private GameLevel GetRandomGameForDifficulty(DIFFICULTY difficulty)
	{
		List<GameLevel> list = (List<GameLevel>) GamesAvailableListForDifficulty(difficulty);
		// The integer Random.Range excludes its upper bound, so every element of the list can be
		// chosen.
		return list[UnityEngine.Random.Range(0,list.Count)];
	}
}
