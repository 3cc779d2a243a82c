using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A UIButton that enlarges itself, its child sprites and its child texts by 10 percent on press
/// and shrinks them back on release. Child sprites are whitened while held. Start caches the
/// children and their original colours in matching order, and the release effect restores the
/// colours by index. DisplayButton shows or hides the button and all cached children together.
/// </summary>
public class GenericButton : UIButton
{
  #region Memebers

  const float pressedScaleFactor = 1.1f;
  /// <summary>
  /// The release factor is the inverse of the press factor, so a press and a release cancel out.
  /// For example, a width of 100 becomes 110 and then 100 again.
  /// </summary>
  const float releasedScaleFactor = 1f / pressedScaleFactor;

  PackedSprite[] sprites;
  SpriteText[] texts;

  /// <summary>
  /// Colours are stored in the same order as sprites, so origColors[i] belongs to sprites[i].
  /// </summary>
  List<Color> origColors = new List<Color>();

  #endregion

  #region Methods

  // Start this instance.
  public override void Start()
  {
    // The base Start runs first, and then the children are gathered. Children added later are not
    // scaled or recoloured.
    base.Start();
    
    sprites = GetComponentsInChildren<PackedSprite>();
    texts = GetComponentsInChildren<SpriteText>();

    foreach(PackedSprite sprite in sprites)
    {
      origColors.Add(sprite.Color);
    }

    this.AddInputDelegate(HandleButtonPressed);
  }

  // Handles the button pressed.
  protected virtual void HandleButtonPressed(ref POINTER_INFO ptr)
  {
    if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
    {
      ButtonPressedEffect();
    }

    // Release, tap and release-off all shrink the button back, so a finger dragged off before
    // lifting still restores the size.
    if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || 
        ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
        ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
    {
      ButtonReleasedEffect();
    }
  }

  // Buttons the pressed effect.
  private void ButtonPressedEffect()
  {
    // The button and every child sprite scale by 1.1 in both dimensions. Texts scale by character
    // size instead.
    this.SetSize(width * pressedScaleFactor, height * pressedScaleFactor);
    
    foreach(PackedSprite sprite in sprites)
    {
      sprite.SetSize(sprite.width * pressedScaleFactor, sprite.height * pressedScaleFactor);
      sprite.SetColor(new Color(255, 255, 255, 255));
    }

    foreach(SpriteText text in texts)
    {
      text.SetCharacterSize(text.characterSize * pressedScaleFactor);
    }
  }

  // Buttons the released effect.
  private void ButtonReleasedEffect()
  {
    this.SetSize(width * releasedScaleFactor, height * releasedScaleFactor);

    for (int i = 0, len = sprites.Length; i < len; i++)
    {
      sprites[i].SetSize(sprites[i].width * releasedScaleFactor, 
                         sprites[i].height * releasedScaleFactor);
      // The colour cached at Start is put back, undoing the whitening applied on press.
      sprites[i].SetColor(origColors[i]);
    }
    
    foreach(SpriteText text in texts)
    {
      text.SetCharacterSize(text.characterSize * releasedScaleFactor);
    }
  }

  // Displays the button.
  public void DisplayButton(bool isVisible)
  {
    transform.renderer.enabled = isVisible;
    // Rendering, input handling and the collider are switched together, so a hidden button also
    // cannot be hit.
    controlIsEnabled = isVisible;
    collider.enabled = isVisible;
    
    // sprites and texts are only filled in Start. Before that, only the button's own renderer,
    // control state and collider change.
    if (sprites != null)
    {
      foreach (PackedSprite sprite in sprites)
      {
        sprite.renderer.enabled = isVisible;
      }
    }

    if (texts != null)
    {
      foreach(SpriteText text in texts)
      {
        text.renderer.enabled = isVisible;
      }
    }
  }

  #endregion
}
