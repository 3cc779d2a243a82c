/*
 * Resizes a packed sprite in Awake to span the screen width, the screen height or both, depending
 * on the chosen mode.
 */
using UnityEngine;

public class ScreenSprite : MonoBehaviour
{

  #region Members

  [SerializeField]
  PackedSprite screenSprite;

  [SerializeField]
  ScreenMode currentScreenMode;

  public enum ScreenMode
  {
    MaxX,
    MaxY,
    FullScreen
  }

  #endregion

  #region Methods

  // Awakes this instance.
  protected void Awake()
  {
    // When no sprite is assigned, the component does nothing.
    if (screenSprite)
    {
      // Sizes are given in screen pixels. MaxX keeps the sprite's own height, and MaxY keeps its
      // own width.
      switch (currentScreenMode)
      {
        case ScreenMode.MaxX:
          screenSprite.SetSize(Screen.width, screenSprite.height);
          break;

        case ScreenMode.MaxY:
          screenSprite.SetSize(screenSprite.width, Screen.height);
          break;

        case ScreenMode.FullScreen:
          screenSprite.SetSize(Screen.width, Screen.height);
          break;

        default:
          break;
      }
    }
  }


  #endregion
}
