using UnityEngine;
using System.Collections;

/// <summary>
/// Shows a score against bronze, silver and gold thresholds with animated bars, trophies, arrows
/// and particles.
/// </summary>
public class DrillProgressView : MonoBehaviour
{
  #region Members

  [SerializeField]
  UIProgressBar[] progressBars;

  [SerializeField]
  SpriteText[] thresholdTexts;

  [SerializeField]
  PackedSprite[] trophies;

  [SerializeField]
  Transform scoreArrowTransform;

  [SerializeField]
  Transform highScoreArrowTransform;

  [SerializeField]
  SpriteText highScoreText;

  [SerializeField]
  SimpleSprite currentPlayerFBPic;

  [SerializeField]
  Renderer currentPlayerFBPicBorder;

  [SerializeField]
  ParticleSystem arrowParticles;

  [SerializeField]
  ParticleSystem celebrationParticles;

  Transform celebrationParticlesTransform;

  Vector3 arrowStartPos;

  #endregion

  #region Methods

  // Start this instance.
  void Start()
  {
    // Without a valid Facebook session the picture and border stay hidden until a session-opened
    // event shows them.
    if (FacebookHandler.IsSessionValid())
    {
      StartCoroutine(SetCurrentPlayerTexture());
    }
    else
    {
      currentPlayerFBPic.renderer.enabled = false;
      currentPlayerFBPicBorder.enabled = false;
    }

    celebrationParticlesTransform = celebrationParticles.transform;

    // Both arrows return to this one cached position in Reset and PositionArrows.
    arrowStartPos = highScoreArrowTransform.localPosition;
  }

  // Sets the progress bars.
  public void SetProgressBars(GameInfo gameInfo, DrillSettings drillSettings, float score)
  {
    // Reset stops running tweens and zeroes every bar, so repeated calls do not stack animations.
    Reset();

    int bronzeThreshold = drillSettings.GetScoreForMedal(MEDAL.BRONZE);
    int silverThreshold = drillSettings.GetScoreForMedal(MEDAL.SILVER);
    int goldThreshold = drillSettings.GetScoreForMedal(MEDAL.GOLD);

    // Order matters: index i is the threshold for bar i and for threshold text i.
    int[] medalThresholds = { bronzeThreshold, silverThreshold, goldThreshold };

    float highScore = gameInfo.HighScore;

    // A zero score plays no arrow particles.
    if (score != 0)
    {
      arrowParticles.Play();
    }

    // The arrow's bar is 1-based. E.g. bronze 100, silver 200, score 150 takes the next branch and
    // places the arrow on bar 2 at 150/200 = 75%.
    if (score < bronzeThreshold)
    {
      FillProgressBars(MEDAL.BRONZE, score, medalThresholds);

      if (scoreArrowTransform)
      {
        PositionArrows(scoreArrowTransform, 1, score, bronzeThreshold);
      }

      if (highScoreArrowTransform)
      {
        PositionArrows(highScoreArrowTransform, 1, highScore, bronzeThreshold);
      }
    }
    else if (score >= bronzeThreshold && score <= silverThreshold)
    {
      // This range includes a score exactly equal to bronze or silver.
      FillProgressBars(MEDAL.SILVER, score, medalThresholds);
 
      if (scoreArrowTransform)
      {
        PositionArrows(scoreArrowTransform, 2, score, silverThreshold);
      }

      if (highScoreArrowTransform)
      {
        PositionArrows(highScoreArrowTransform, 2, highScore, silverThreshold);
      }
    }
    else if (score > silverThreshold && score <= goldThreshold)
    {
      FillProgressBars(MEDAL.GOLD, score, medalThresholds);
      
      if (scoreArrowTransform)
      {
        PositionArrows(scoreArrowTransform, 3, score, goldThreshold);
      }

      if (highScoreArrowTransform)
      {
        PositionArrows(highScoreArrowTransform, 3, highScore, goldThreshold);
      }
    }
    else
    {
      // the last bar, whose index also staggers the animation delay
      int barNumber = progressBars.Length;

      // One second per bar; the last bar starts its fill after the earlier ones plus 0.6 s.
      float durationAndStaggerDelay = 1.0f;

      // Above gold the last bar shows score over twice gold. E.g. gold 300, score 450 gives
      // 450/600 = 0.75; with 4 bars it starts at 3 × 1 + 0.6 = 3.6 s.
      FillProgressBars(MEDAL.GOLD, score, medalThresholds);
      
      // this scales the score to the %age of the bar that the end user score sits at
      GameData.AnimateBarToValue( progressBars[barNumber - 1] , 
                                  (float)score / (goldThreshold * 2) , 
                                  (barNumber - 1 ) * durationAndStaggerDelay + 0.6f);

      if (scoreArrowTransform)
      {
        PositionArrows(scoreArrowTransform, barNumber, score, goldThreshold * 2);
      }

      if (highScoreArrowTransform)
      {
        PositionArrows(highScoreArrowTransform, barNumber, highScore, goldThreshold * 2);
      }
    }

    // There must be no more threshold texts than the three thresholds.
    for (int i = 0, len = thresholdTexts.Length; i < len; i++)
    {
      thresholdTexts[i].Text = GameData.FormatScore(medalThresholds[i]);
    }

    // If this is the first time playing display no highscore.
    if(highScoreText)
    {
      // GameDetailsView passes the high score itself as the score, so there this label is always
      // hidden.
      if (score != highScore)
      {
        highScoreText.Text = "Highscore\n" + GameData.FormatScore((int)highScore);
        highScoreText.renderer.enabled = true;
      } 
      else
      {
        highScoreText.renderer.enabled = false;
      }
    }
  }

  // Fills the progress bars.
  void FillProgressBars(MEDAL medal, float highScore, int[] medalThresholds)
  {
    // What medal has the player achieved.
    int achieved = (int)medal;
    // Shared by every onstart callback, so bursts move to trophies 0, 1, 2 in the order they
    // start.
    int burstIndex = 0;
    float durationAndStaggerDelay = 1.0f;
    
    for (int i = 0, len = progressBars.Length; i < len; i++)
    {
      // If the loop iteration is less than the users medal achieved
      if (i < achieved)
      {
        // Each bar fills to the score over its own threshold. E.g. 150 against bronze 100 gives
        // 1.5; bar i starts after i seconds.
        GameData.AnimateBarToValue(progressBars[i], highScore / medalThresholds[i], durationAndStaggerDelay * i);

        // The trophy only punches once its bar reaches its threshold; its punch starts 0.6 s into
        // that bar's slot, e.g. bar 2 at 2.6 s.
        if(highScore / medalThresholds[i] >= 1.0f)
        {
        
        // this tween punches the trophy and fires the "burst" party popper effect at its position
        iTween.PunchScale(	trophies[i].gameObject,
                              iTween.Hash(	"amount", new Vector3(1.5f,1.5f,1.5f),
                                            "time", durationAndStaggerDelay,
                                            "delay", durationAndStaggerDelay * i + durationAndStaggerDelay * 0.6f,
                                            "onstart", (System.Action<object>) (x => 
                                            {
                                              // Runs when the punch starts, not when it is queued,
                                              // so the particles sit at the trophy whose punch is
                                              // beginning.
                                              celebrationParticlesTransform.localPosition = trophies[burstIndex].transform.localPosition;
                                              
                                              burstIndex ++; 

                                              celebrationParticles.Play();
                                            })));
        }
      }
      else
      {
        // Otherwise set the progress bar to zero
        progressBars[i].Value = 0;
      }
    }
  }

  // Reset this instance
  public void Reset()
  {
    if (highScoreArrowTransform)
    {
      highScoreArrowTransform.localPosition = arrowStartPos;
    }

    if (scoreArrowTransform)
    {
      scoreArrowTransform.localPosition = arrowStartPos;
    }

    // Stops tweens on this object and its children before the bars are zeroed.
    iTween.Stop(transform.gameObject, true);
    
    // Lets make sure the progress bars are all zero.
    foreach (UIProgressBar progress in progressBars)
    {
      progress.Value = 0;
    }
  }

  // Stop and clear the particle emitters
  public void StopParticles()
  {
    celebrationParticles.Stop();
    arrowParticles.Stop();
    // Stop halts emission; Clear also removes particles already alive.
    celebrationParticles.Clear();
    arrowParticles.Clear();
  }

  // Positions the arrows.
  void PositionArrows(Transform arrowTrans, int medalRef, float score, int medalScore)
  {
    // Percentage of the medal score the player got to.
    float distPercent = (float)score / medalScore;
		
	  // Actual X position for the arrow to tween to
	  float xPos = progressBars[medalRef - 1].transform.localPosition.x 
	               - progressBars[medalRef - 1].UnclippedBottomRight.x 
	               + (progressBars[medalRef - 1].width * distPercent);
    // Returns the current position vector of the arrow cached for tweening
    Vector3 arrowPos = arrowTrans.localPosition;		
    
    // E.g. score 150 against 200 gives 0.75; with bar x 50, UnclippedBottomRight.x 100 and width
    // 200, xPos = 50 - 100 + 150 = 100. A zero medal score gives an infinite or NaN ratio.
    Vector3 newPosVect;
    
    if(distPercent > 0.5)
    {
      newPosVect = new Vector3(xPos, arrowPos.y, arrowPos.z);
    }
    else if(distPercent < 0.5)
    {
      newPosVect = new Vector3(xPos, arrowPos.y, arrowPos.z);
    }
    else
    {
      newPosVect = new Vector3(xPos, arrowPos.y, arrowPos.z);
    }
    
    // Reset position to orig position - required in multiple plays to ensure animation works correctly
    arrowTrans.localPosition = arrowStartPos;
	
    // Tween the arrow to its new position
    iTween.MoveTo(arrowTrans.gameObject, iTween.Hash(
			"position"  , newPosVect,
			"time"		  , 1.525f,
			"islocal"	  , true,
      "easetype"  , iTween.EaseType.linear
		));
  }  

  // Sets the current player texture.
  IEnumerator SetCurrentPlayerTexture()
  {
    // The picture is read from GameData.m_MyPicture only after the fetch coroutine has finished.
    yield return StartCoroutine(LeaderBoardManager.Instance.FetchCurrentPlayerFBPic());

    (currentPlayerFBPic as SpriteRoot).SetTexture((Texture2D) GameData.m_MyPicture);
  }

  // Handles the session open event.
  private void HandleSessionOpenedEvent()
  {
    // A newly opened session shows the picture again and refetches it.
    currentPlayerFBPic.renderer.enabled = true;
    currentPlayerFBPicBorder.enabled = true;
    StartCoroutine(SetCurrentPlayerTexture());		
  }

  // Handles the facebook logged out.
  private void HandleFacebookLoggedOut()
  {
    currentPlayerFBPicBorder.enabled = false;
    currentPlayerFBPic.renderer.enabled = false;
  }

  /// <summary>
  /// Raises the enable event.
  /// </summary>
  void OnEnable()
  {
    // Subscriptions live only while enabled, so a disabled view ignores Facebook login changes.
    FacebookManager.sessionOpenedEvent += HandleSessionOpenedEvent;
    FacebookHandler.FacebookLoggedOut += HandleFacebookLoggedOut;
  }

  /// <summary>
  /// Raises the disable event.
  /// </summary>
  void OnDisable()
  {
    FacebookManager.sessionOpenedEvent -= HandleSessionOpenedEvent;
    FacebookHandler.FacebookLoggedOut -= HandleFacebookLoggedOut;
  }

  #endregion
}
