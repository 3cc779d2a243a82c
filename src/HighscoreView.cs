using UnityEngine;

public class HighscoreView : MonoBehaviour
{
  #region Members
  [SerializeField]
  SpriteText _scoreText;

  int _lastScore;
  #endregion

  #region Methods
  // Updates the high score text.
  public void UpdateHighScore(GameInfo currentGame)
  {
    int newScore = currentGame.HighScore;

    // if it's 0, don't do the slot mac count up
    if(newScore == 0)
    {
      // Zero skips the count-up; "#,##0" prints thousands separators and still shows a lone 0.
      _scoreText.Text = newScore.ToString("#,##0");
    }
    else
    {
      // Counts up from the last shown score, which is 0 for a view that has not shown one yet.
      MinigameGUI.CountUpText(_scoreText, _lastScore, newScore, null, 3f);
    }

    _lastScore = newScore;
  }

  #endregion
}
