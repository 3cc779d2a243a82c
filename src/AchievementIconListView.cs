using UnityEngine;

public class AchievementIconListView : MonoBehaviour
{
  #region Members

  [SerializeField]
  UIScrollList achievements;

  [SerializeField]
  GameObject achievementIconPrefab;

  Achievement currentAchievement;

  public delegate void HandleIconViewInput(Achievement achievement);
  public static event HandleIconViewInput IconViewInputted;
  
  #endregion

  #region Methods

  // Raises the enable event.
  void OnEnable()
  {
    // Subscribed only while enabled, so a disabled list adds no icons for unlocks that happen
    // meanwhile.
    PlayerManager.NewAchievementUnlocked += HandleNewAchievementUnlocked;
  }

  // Raises the disable event.
  void OnDisable()
  {
    PlayerManager.NewAchievementUnlocked -= HandleNewAchievementUnlocked;
  }

  // Start this instance.
  void Start()
  {
    ClearAchievementsList();
  }

  // Handles the new achievement unlocked.
  void HandleNewAchievementUnlocked (Achievement achievement)
  {
    //Don't display betting achievements as icons.
    if (achievement.Type == Achievement.TYPE.Bet)
    {
      return;
    }

    // Every unlocked achievement that is not a bet type appends one icon; no check for an icon
    // already present is made here.
    IUIListObject item = achievements.CreateItem(achievementIconPrefab);
    item.transform.GetComponent<AchievementIconView>().SetAchievement(achievement);
	  item.SetInputDelegate(HandleAchievementIconInput);
  }

  // Handles the achievement icon input.
  void HandleAchievementIconInput(ref POINTER_INFO ptr)
  {
    if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
    {
      if (IconViewInputted != null)
      {
        // The achievement is read back from the tapped icon's view, so the prefab must carry an
        // AchievementIconView.
        IconViewInputted(ptr.targetObj.gameObject.GetComponent<AchievementIconView>().Achievement);
      }
    }
  }

  // Clears the achievements list.
  public void ClearAchievementsList()
  {
    achievements.ClearList(true);
  }

  #endregion
}
