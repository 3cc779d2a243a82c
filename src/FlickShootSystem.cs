using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// FlickShootSystem: implementes a player shooting control.
/// Tapping and flicking (swiping) the screen allows the player to
/// control the descent of the ball to the goal
/// </summary>
public class FlickShootSystem : ControlMechanism
{
    #region Defaults
    private const float FLICK_TIME_WINDOW = 0.100f; // 100 ms
    private const float TOUCH_HORIZONTAL_RANGE = 100.0f;
    private const float TOUCH_VERTICAL_LIMIT = 400.0f;
    #endregion

    #region Members
    private Vector2 m_initial_touch;
    private float m_flick_timer;
    private float m_curl_applied;
    private bool m_boosterEnabled;
    private bool _touchUp;
    #endregion

    #region Functions

    /// <summary>
    /// Calculates the valid area for touches to take effect
    /// </summary>
    /// <returns>Position in pixels</returns>
    private Vector2 TouchAreaMinimum()
    {
        // Screen.width / 2 is integer division. With a width of 1080 the valid band is x 440 to
        // 640 and y 0 to 400 from the bottom.
        Vector2 minimum = new Vector2(Screen.width / 2 - TOUCH_HORIZONTAL_RANGE, 0.0f);
        return minimum;
    }

    /// <summary>
    /// Maximum valid area for touches to take effect
    /// </summary>
    /// <returns>Position in pixels</returns>
    private Vector2 TouchAreaMaximum()
    {
        Vector2 maximum = new Vector2(Screen.width / 2 + TOUCH_HORIZONTAL_RANGE, TOUCH_VERTICAL_LIMIT);
        return maximum;
    }

    private bool IsValidTouch(Vector2 touchPosition)
    {
        // Comparisons are strict, so touches exactly on an edge, including y = 0, are rejected.
        if (touchPosition.x > TouchAreaMinimum().x)
            if (touchPosition.x < TouchAreaMaximum().x)
                if (touchPosition.y > TouchAreaMinimum().y)
                    if (touchPosition.y < TouchAreaMaximum().y)
                        return true;
        return false;
    }

    public override void Reset()
    {
        m_initial_touch = Vector2.zero;
        m_flick_timer = 0.0f;
        m_curl_applied = 0.0f;
        m_boosterEnabled = false;
        // Clears the lifted-finger state so the next moves use the normal curl path.
        TouchUp(false);
        GameData.PlayerControl.FollowBall(false);
    }

    /// <summary>
    /// Pre-shoot behaviour
    /// </summary>
    public override void ShotEnabled()
    {

    }

    /// <summary>
    /// Post-shoot behaviour
    /// </summary>
    public override void ShotDisabled()
    {

    }

    /// <summary>
    /// Called from outside, processes touches and calls the appropiate
    /// the public functions
    /// </summary>
    public override void TouchBegan(List<Touch> touches)
    {
        //Only one finger, can be any finger
        if (touches.Count == 1)
        {
            //Are we allow to shoot?
            if (GameData.PlayerControl.IsShootingEnabled())
            {
                //Touch within a valid area and player is not kicking, carry on
                if (IsValidTouch(touches[0].position) && !GameData.PlayerControl.IsKicking())
                {
                    GameData.PlayerControl.StartShooting();
                    m_initial_touch = touches[0].position;
                    TouchUp(false);
                }
            }
        }
    }

    public override void TouchMoved(List<Touch> touches)
    {
        // Expects at least one touch in the list.
        if (GameData.PlayerControl.CanShoot(m_initial_touch, touches[0].position))
        {
            //Not flicking? then be smart before shooting any powerless wind shot otherwise proceed
            if (!IsFlicking())
                GameData.PlayerControl.KickBall(m_initial_touch, touches[0].position);
        }
        else if (GameData.PlayerControl.HasKicked())
        {
            //Apply modifications after kick, i.e: add bend, add speed
            if (!_touchUp)
                ApplyCurlNormal(touches[0].deltaPosition);
            else
                ApplyCurlAfterTouch(touches[0].deltaPosition);
        }
    }

    public override void TouchEnded(List<Touch> touches)
    {
        // The booster is armed only when the finger lifts after the kick.
        if (GameData.PlayerControl.HasKicked())
            m_boosterEnabled = true;
        else if (GameData.PlayerControl.CanShoot(m_initial_touch, touches[0].position))
            GameData.PlayerControl.KickBall(m_initial_touch, touches[0].position);

        // Later moves go through ApplyCurlAfterTouch.
        TouchUp(true);
    }

    public override void TouchCanceled(List<Touch> touches)
    {

    }

    private void TouchUp(bool isUp)
    {
        _touchUp = isUp;
    }

    private bool IsFlicking()
    {
        m_flick_timer += Time.deltaTime;
        // The timer counts deltaTime only on the calls made here, not wall-clock time since the
        // touch began.
        return (m_flick_timer <= FLICK_TIME_WINDOW) ? true : false;
    }

    private void ApplyCurlAfterTouch(Vector2 deltaDirection)
    {
        float maxFlickForCurl = GameData.MinigameObject.CurrentMinigame.MaxFlickForCurl;
        // The stored curl only grows: |dx| / MaxFlickForCurl, capped at 1. With a max of 40, a dx
        // of 20 gives 0.5. MaxFlickForCurl is assumed to be non-zero.
        if(m_curl_applied < (Mathf.Abs(deltaDirection.x) / maxFlickForCurl))
        {
            m_curl_applied = Mathf.Clamp01(Mathf.Abs(deltaDirection.x) / maxFlickForCurl);
            GameData.PlayerControl.CurlApplied = m_curl_applied;
        }

        float curlMagnitude = GameData.MinigameObject.CurrentMinigame.CurlAppliedWithDelta(deltaDirection);
        Vector2 normal = deltaDirection.normalized;

        //Too vertical? Probably just want to asssit with boost speed
        if (Mathf.Abs(normal.x) > 0.5f)
        {
            //Not really want to allow vertical curl
            if (Mathf.Abs(normal.x) < Mathf.Abs(normal.y))
                return;

            GameData.Ball.AddCurl(normal, curlMagnitude);
        }
        else
        {
            // The booster takes only the vertical part of the direction, and only after a lift
            // that followed the kick.
            if(m_boosterEnabled)
                GameData.Ball.ApplyBooster(normal.y);
        }
    }

    private void ApplyCurlNormal(Vector2 deltatouch)
    {
        float maxFlickForCurl = GameData.MinigameObject.CurrentMinigame.MaxFlickForCurl;
        if (m_curl_applied < (Mathf.Abs(deltatouch.x) / maxFlickForCurl))
        {
            m_curl_applied = Mathf.Clamp01(Mathf.Abs(deltatouch.x) / maxFlickForCurl);
            GameData.PlayerControl.CurlApplied = m_curl_applied;
        }

        Vector2 normal = deltatouch.normalized;
        // Rejects mostly vertical deltas. A zero delta passes with a magnitude of 0.
        if (Mathf.Abs(normal.x) < Mathf.Abs(normal.y))
            return;

        // Linear from 0 at |dx| = 0 to 2 at |dx| = 20 px, capped at 2. For example, 10 px gives
        // 1.0.
        float curlMagnitude = Mathf.Lerp(0.0f, 2.0f, Mathf.InverseLerp(0.0f, 20.0f, Mathf.Abs(deltatouch.x)));
        GameData.Ball.AddCurl(normal, curlMagnitude);
    }

    public override void Kick()
    {
        // Reset switches ball following off again.
        GameData.PlayerControl.FollowBall(true);
    }
    #endregion
}
