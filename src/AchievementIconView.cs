/*
 * Holds one achievement and shows it on a packed sprite whose frame index is the numeric value of
 * the achievement's trophy type.
 */
using UnityEngine;

public class AchievementIconView : MonoBehaviour
{
  #region Members

  [SerializeField]
  PackedSprite achievementIcon;

  Achievement achievement;

	#endregion

	#region Properties

	public Achievement Achievement
	{
		get
		{
			return achievement;
		}
	}

	#endregion

	#region Methods

	// Sets the achievement.
	public void SetAchievement(Achievement a)
	{
		achievement = a;

		achievementIcon.SetFrame(0, (int)achievement.TrophyType);
	}

  #endregion
}
