/*
 * Computes reward amounts from a score, using six score thresholds and, for each game name, six
 * values each for match fitness and coins. The score picks a tier band, then the reward is
 * linearly interpolated between that band's two table entries and rounded up. The first band rises
 * from 0. The static constructor fills the tables and nothing here changes them afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardManager
{
	public enum THRESHOLD
	{
		TIER_1,
		TIER_2,
		TIER_3,
		TIER_4,
		TIER_5,
		TIER_6
	}

	/// <summary>
	/// Lower bounds of tiers 2–6 in ascending order. The last entry serves only as the upper end of
	/// tier 6's interpolation range.
	/// </summary>
	private static int[] _scoreTier;
	/// <summary>
	/// Each array holds six values indexed by tier, and a name missing from a table makes its
	/// reward method return 0.
	/// </summary>
	private static Dictionary<string, int[]> _matchFinessRewards;
	private static Dictionary<string, int[]> _coinRewards;

	static RewardManager()
	{
		_scoreTier = new int[]{20000,50000,100000,150000,500000,1000000};
		_matchFinessRewards = new Dictionary<string, int[]>();
		_matchFinessRewards.Add("countdown_wall",   new int[]{4,8,12,16,20,24});
		_matchFinessRewards.Add("knockout_wall",  new int[]{12,15,16,20,30,30});
		_matchFinessRewards.Add("lifeline_wall",    new int[]{10,12,15,18,25,30});
		_matchFinessRewards.Add("rush_wall",        new int[]{4,10,15,20,30,30});
		_matchFinessRewards.Add("countdown_pass",   new int[]{4,12,20,22,25,30});
		_matchFinessRewards.Add("knockout_pass",  new int[]{12,15,25,30,30,30});
		_matchFinessRewards.Add("lifeline_pass",    new int[]{10,15,20,25,30,30});
		_matchFinessRewards.Add("rush_pass",        new int[]{10,12,15,20,25,30});
		_matchFinessRewards.Add("countdown_shoot",  new int[]{4,10,20,25,25,25});
		_matchFinessRewards.Add("lifeline_shoot",   new int[]{10,16,20,25,30,30});
		_matchFinessRewards.Add("knockout_shoot", new int[]{12,15,20,25,30,30});
		_matchFinessRewards.Add("rush_shoot",       new int[]{6,10,15,25,30,30});
		
		_coinRewards = new Dictionary<string, int[]>();
		_coinRewards.Add("countdown_wall",   new int[]{2,4,6,8,26,52});
		_coinRewards.Add("knockout_wall",  new int[]{2,10,30,40,200,200});
		_coinRewards.Add("lifeline_wall",    new int[]{5,10,15,30,80,160});
		_coinRewards.Add("rush_wall",        new int[]{4,6,8,10,30,80});
		_coinRewards.Add("countdown_pass",   new int[]{2,4,6,8,26,52});
		_coinRewards.Add("knockout_pass",  new int[]{5,10,15,30,80,80});
		_coinRewards.Add("lifeline_pass",    new int[]{5,10,15,30,80,80});
		_coinRewards.Add("rush_pass",        new int[]{5,10,15,20,30,80});
		_coinRewards.Add("countdown_shoot",  new int[]{3,6,8,15,26,52});
		_coinRewards.Add("lifeline_shoot",   new int[]{4,8,12,20,30,52});
		_coinRewards.Add("knockout_shoot", new int[]{2,10,30,50,500,500});
		_coinRewards.Add("rush_shoot",       new int[]{5,10,12,18,26,52});
	}
	
	/// <summary>
	/// Scores below 20,000, including negative ones, are TIER_1; 20,000–49,999 is TIER_2, and so on
	/// up to 500,000 and above for TIER_6.
	/// </summary>
	private static THRESHOLD _getTierForScore(int score)
	{
		if (score < _scoreTier[0]) {
			return THRESHOLD.TIER_1;
		}
		else if (score >= _scoreTier[0] && score < _scoreTier[1])
		{
			return THRESHOLD.TIER_2;
		}
		else if (score >= _scoreTier[1] && score < _scoreTier[2])
		{
			return THRESHOLD.TIER_3;
		}
		else if (score >= _scoreTier[2] && score < _scoreTier[3])
		{
			return THRESHOLD.TIER_4;
		}
		else if (score >= _scoreTier[3] && score < _scoreTier[4])
		{
			return THRESHOLD.TIER_5;
		}
		else if(score >= _scoreTier[4])
		{
			return THRESHOLD.TIER_6;
		}
		return THRESHOLD.TIER_1;
	}
	
	/// <summary>
	/// Tier 1 scales from 0 to the first value over scores 0–20,000, so countdown_wall at 10,000
	/// gives ceil(0.5 × 4) = 2. Higher tiers blend the previous and current values: knockout_wall
	/// at 75,000 is halfway through TIER_3, giving ceil(15.5) = 16. InverseLerp clamps, so rewards
	/// stop rising at 1,000,000.
	/// </summary>
	public static int MatchFitnessReward(string name, int score)
	{
		if(_matchFinessRewards.ContainsKey(name))
		{
			int higher = 0;
			int lower = 0;
			int index = 0;
			int tier = (int)_getTierForScore(score);
			if(_getTierForScore(score) == THRESHOLD.TIER_1)
			{
				return Mathf.CeilToInt(Mathf.Lerp(0, _matchFinessRewards[name][tier], Mathf.InverseLerp(0, _scoreTier[tier], score)));
			}
			else
			{
				index = tier-1;
				lower = _matchFinessRewards[name][index];
				higher = _matchFinessRewards[name][tier];
				return Mathf.CeilToInt( Mathf.Lerp(lower, higher, Mathf.InverseLerp(_scoreTier[index], _scoreTier[tier], score)));
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Uses the same interpolation over the coin table, so rush_wall at 750,000 sits halfway
	/// between 30 and 80 and gives 55.
	/// </summary>
	public static int CoinReward(string name, int score)
	{
		if(_coinRewards.ContainsKey(name))
		{
			int higher = 0;
			int lower = 0;
			int index = 0;
			int tier = (int)_getTierForScore(score);
			if(_getTierForScore(score) == THRESHOLD.TIER_1)
			{
				return Mathf.CeilToInt(Mathf.Lerp(0, _coinRewards[name][tier], Mathf.InverseLerp(0, _scoreTier[tier], score)));
			}
			else
			{
				index = tier-1;
				lower = _coinRewards[name][index];
				higher = _coinRewards[name][tier];
				return Mathf.CeilToInt( Mathf.Lerp(lower, higher, Mathf.InverseLerp(_scoreTier[index], _scoreTier[tier], score)));
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Returns the top-tier match fitness value for the current game's name. It does not check the
	/// key first, so an unknown name throws KeyNotFoundException.
	/// </summary>
	public static int HighestMatchAvailableForLevel()
	{
		return _matchFinessRewards[GlobalSettings.GetCurrentGame().Name][5];
	}
}
