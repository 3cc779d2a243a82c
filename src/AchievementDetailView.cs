/*
 * Extends the notification view so that, after the base three-text Init runs, it also shows the
 * given achievement's icon.
 */
using UnityEngine;

public class AchievementDetailView : NotificationView 
{
  #region Members

  [SerializeField]
  AchievementIconView achievementIcon;

  #endregion

  #region Methods

  public void Init(string topBarTitle, string headerTitle, string bodyText, Achievement achievement)
  {
    Init(topBarTitle, headerTitle, bodyText);
    achievementIcon.SetAchievement(achievement);
  }

  #endregion
}
