/*
 * Touch control for shooting: a single touch that starts in a strip around the horizontal screen
 * centre begins a shot, and moving or lifting it kicks the ball once PlayerControl accepts the
 * swipe. After the kick, further finger movement adds sideways curl, or, once a touch has ended, a
 * vertical booster. Shot validity is decided by GameData.PlayerControl; this class keeps the start
 * point, a flick timer, the strongest curl so far and the booster flag, all cleared by Reset.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShootControlSystem : ControlMechanism
{
    private const float FLICK_TIME_WINDOW = 0.1f;

    private const float TOUCH_HORIZONTAL_RANGE = 100f;

    private const float TOUCH_VERTICAL_LIMIT = 400f;

    private Vector2 m_initial_touch = Vector2.zero;

    private float m_flick_timer;

    private float m_curl_applied;

    private bool m_boosterEnabled;

    private Vector2 TouchAreaMinimum()
    {
        // The valid area is 200 pixels wide around the centre and 400 tall from the bottom,
        // exclusive at every edge; Screen.width / 2 is integer division, so a width of 1080 gives
        // x between 440 and 640.
        return new Vector2(Screen.width / 2 - TOUCH_HORIZONTAL_RANGE, 0f);
    }

    private Vector2 TouchAreaMaximum()
    {
        return new Vector2(Screen.width / 2 + TOUCH_HORIZONTAL_RANGE, TOUCH_VERTICAL_LIMIT);
    }

    private bool IsValidTouch(Vector2 touchPosition)
    {
        if (touchPosition.x > this.TouchAreaMinimum().x && touchPosition.x < this.TouchAreaMaximum().x &&
            touchPosition.y > this.TouchAreaMinimum().y && touchPosition.y < this.TouchAreaMaximum().y)
        {
            return true;
        }
        return false;
    }

    public override void Reset()
    {
        this.m_initial_touch = Vector2.zero;
        this.m_flick_timer = 0f;
        this.m_curl_applied = 0f;
        this.m_boosterEnabled = false;
        GameData.PlayerControl.FollowBall(false);
    }

    public override void ShotEnabled()
    {
    }

    public override void ShotDisabled()
    {
    }

    public override void TouchBegan(List<Touch> touches)
    {
        // Touches that begin with more than one finger are ignored.
        if (touches.Count == 1)
        {
            if (GameData.PlayerControl.IsShootingEnabled())
            {
                if (this.IsValidTouch(touches[0].position))
                {
                    GameData.PlayerControl.StartShooting();
                    this.m_initial_touch = touches[0].position;
                }
            }
            else if (GameData.PlayerControl.HasKicked())
            {
            }
        }
    }

    public override void TouchMoved(List<Touch> touches)
    {
        // While moving, a kick happens only after the flick window has passed, and each check
        // advances the flick timer.
        if (GameData.PlayerControl.CanShoot(this.m_initial_touch, touches[0].position))
        {
            if (!this.IsFlicking())
            {
                GameData.PlayerControl.KickBall(this.m_initial_touch, touches[0].position);
            }
        }
        else if (GameData.PlayerControl.HasKicked())
        {
            this.ApplyCurl(touches[0].deltaPosition);
        }
    }

    public override void TouchEnded(List<Touch> touches)
    {
        // Lifting after a kick arms the booster instead of kicking again; otherwise a release that
        // passes CanShoot kicks from the start point to the release point.
        if (GameData.PlayerControl.HasKicked())
        {
            this.m_boosterEnabled = true;
            return;
        }
        if (GameData.PlayerControl.CanShoot(this.m_initial_touch, touches[0].position))
        {
            GameData.PlayerControl.KickBall(this.m_initial_touch, touches[0].position);
        }
    }

    public override void TouchCanceled(List<Touch> touches)
    {
        
    }

    private bool IsFlicking()
    {
        // Time adds up only on frames where a shootable move was checked, so the window is about
        // six such frames at 60 fps rather than wall-clock time.
        this.m_flick_timer += Time.deltaTime;
        return this.m_flick_timer <= FLICK_TIME_WINDOW;
    }

    private void ApplyCurl(Vector2 deltaDirection)
    {
        float maxFlickForCurl = GameData.MinigameObject.CurrentMinigame.MaxFlickForCurl;
        // Curl strength is the horizontal delta as a fraction of MaxFlickForCurl, clamped to 0..1
        // and only ever raised: with a maximum of 50, a 20-pixel move sets 0.4 and a later
        // 10-pixel move leaves it at 0.4.
        if (this.m_curl_applied < Mathf.Abs(deltaDirection.x) / maxFlickForCurl)
        {
            this.m_curl_applied = Mathf.Clamp01(Mathf.Abs(deltaDirection.x) / maxFlickForCurl);
            GameData.PlayerControl.CurlApplied = this.m_curl_applied;
        }
        float curl = GameData.MinigameObject.CurrentMinigame.CurlAppliedWithDelta(deltaDirection);
        Vector2 dir = deltaDirection.normalized;
        // Moves whose unit direction has |x| above 0.5 and not below |y| add curl; moves with |x|
        // of 0.5 or less push the armed booster by the vertical part; a move with |x| above 0.5
        // but below |y| does neither.
        if (Mathf.Abs(dir.x) > 0.5f)
        {
            if (Mathf.Abs(dir.x) >= Mathf.Abs(dir.y))
            {
                GameData.Ball.AddCurl(dir, curl);
            }
        }
        else if (this.m_boosterEnabled)
        {
            GameData.Ball.ApplyBooster(dir.y);
        }
    }

    public override void Kick()
    {
        GameData.PlayerControl.FollowBall(true);
    }
}
