/*
 * Serializable settings for score streaks and drill tuning.
 */
using UnityEngine;

[System.Serializable]
public class ScoreStreakModifier
{
	public int m_streak_number = 1;
	public int m_streak_points = 100;
	public Color m_bonus_text_color = new Color(0.99607843137f, 0.39607843137f, 0, 1);
}

[System.Serializable]
public class DrillModifierValues
{
	/// <summary>
	/// A negative value means unset, and Minigame then uses 0.4 as the curl score modifier.
	/// </summary>
	public float m_curl_score_modifier = -1;
}
