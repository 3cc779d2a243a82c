/*
 * Wraps a GUITexture colour so that setting a fully transparent colour disables the texture and
 * any visible alpha enables it again.
 */
using UnityEngine;

public class ScreenQuad : MonoBehaviour {

  #region Fields and Constants

  [SerializeField]
  GUITexture screenQuad;

  #endregion

  #region Properties

  public Color QuadColor
  {
    get
    {
      return screenQuad.color;
    }

    set
    {
      screenQuad.color = value;
    
      // The test is for exactly zero. For example, an alpha of 0.01 keeps it enabled.
      if(screenQuad.color.a == 0)
      {
        screenQuad.enabled = false;
      }
      else if(!screenQuad.enabled)
      {
        screenQuad.enabled = true;
      }
    }
  }

  #endregion

}
