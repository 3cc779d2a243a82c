/*
 * A notification view that also shows a character portrait, using the character id's numeric value
 * as the sprite frame.
 */
using UnityEngine;

public class CharacterNotificationView : NotificationView 
{
  #region Members

  [SerializeField]
  PackedSprite characterSprite;

  /// <summary>
  /// The declaration order sets the frame index, with Coach as 0 and Manager as 1.
  /// </summary>
  public enum CharacterId
  {
    Coach,
    Manager,
  }

  #endregion

  #region Methods

  public void Init (string topBarTitle, string headerTitle, string bodyText, CharacterId characterId)
  {
    Init(topBarTitle, headerTitle, bodyText);
    characterSprite.SetFrame(0, (int)characterId);
  }

  #endregion
}
