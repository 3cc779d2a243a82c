/*
 * A scroll list that scrolls its first item's text horizontally as a looping ticker. Start hides
 * the text, and StartTicker shows it and tweens it linearly at the given speed. While it moves,
 * the clipping rectangle is recalculated each update so only the viewable area shows.
 */
using UnityEngine;

public class TickerTapeText : UIScrollList
{
  #region Members
  private SpriteText textObj;

  #endregion

  #region Properties

  public SpriteText TextObj
  {
    get
    {
      return textObj;
    }
  }

  #endregion

  #region Methods

  // Start this instance.
  protected override void Start()
  {
    base.Start();

    // The list needs at least one item at Start, because the first item's SpriteText becomes the
    // ticker text.
    textObj = items[0].gameObject.GetComponent<SpriteText>();

    textObj.renderer.enabled = false;
  }

  // Starts the tweening
  public void StartTicker(float speed)
  {
    RefreshPosition();

    textObj.renderer.enabled = true;

    // The target x is 1.2 times the viewable width minus the text width. For example, 400 and 300
    // give 120.
    iTween.MoveTo(textObj.gameObject, iTween.Hash
                  ("x", (viewableArea.x - textObj.TotalWidth) * 1.2f,
                   "speed", speed,
                   "onUpdate", (System.Action<object>)((x) =>
                                {
                                  CalcClippingRect();
                                }),
                   "looptype", iTween.LoopType.loop,
                   "easetype", iTween.EaseType.linear,
                   "onComplete", (System.Action<object>)((x) =>
                                {
                                  RefreshPosition();
                                })
                  ));
  }

  // Refreshes the position.
  private void RefreshPosition()
  {
    Vector3 centreYPos = transform.localPosition;
    Vector3 textPos = textObj.transform.localPosition;
    // The text is placed at this list's x minus 1.2 times its width, so it begins beyond the left
    // edge before each pass.
    textObj.transform.localPosition = new Vector3(centreYPos.x - (textObj.TotalWidth * 1.2f), textPos.y, textPos.z);
  }

  #endregion
}
