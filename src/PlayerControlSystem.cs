/*
 * Turns touch input into kicks. It registers with CR_TouchManager and, while controls are enabled,
 * forwards touches to the ControlMechanism selected by currentSystem. Shot progress is kept as bit
 * flags in m_status, and the public shot methods move it from ENABLED through STARTED to KICKED.
 * KickBall fires the ball through GameData.Ball, counts the shot, notifies the mechanism and the
 * current minigame, and then raises KickedBallEvent.
 */
using UnityEngine;

using System.Collections.Generic;

public class PlayerControlSystem : MonoBehaviour, ICRTouchListener
{
    //Minimun threshold for shooting the ball
    public const float MIN_FLICK_THRESHOLD = 20.0f;

    //Shoot status
    private const int SHOOT_STATUS_ENABLED = 1;
    /// <summary>
    /// The flags are powers of two so they combine in m_status; ENABLED with STARTED is 3.
    /// </summary>
    private const int SHOOT_STATUS_STARTED = 2;
    private const int SHOOT_STATUS_CURL = 4;
    private const int SHOOT_STATUS_KICKED = 8;

    public delegate void HandleKickedBall ();

    public static event HandleKickedBall KickedBallEvent;

    public List<ControlMechanism> controlSystems = new List<ControlMechanism> ();

    public CONTROL_SYSTEM currentSystem;

    #region player_status

    private int m_status;

    private bool m_following_ball;

    private float m_curl_applied;

    private bool m_controlEnabled = true;

    public int Status {
        get { return m_status; }
    }

    public float CurlApplied {
        get { return m_curl_applied; }
        set { m_curl_applied = value; }
    }

    public bool CameraFollow {
        set { m_following_ball = value; }
    }

    #endregion player_status

    public ControlMechanism CurrenSystem {
        get {
            if (controlSystems.Count > 0) {
                // currentSystem's enum value indexes controlSystems, so the inspector list order
                // must match the enum order. An empty list logs an error and returns null.
                return controlSystems [(int)currentSystem];
            } else {
                Debug.LogError ("No control mechanisms were found, please assign at least one in PlayerControlSystem from the inspector");
                return null;
            }
        }
    }

    void Awake ()
    {
        GameData.CheckInstance ();

        GameData.PlayerControl = this;
    }
    void OnEnable ()
    {
        CR_TouchManager.AddListener (this);
    }
    void OnDisable ()
    {
        CR_TouchManager.RemoveListener (this);
    }
    public void Reset ()
    {
        // Clearing every bit, ENABLED included, leaves shooting disabled until EnableShoot(true)
        // is called.
        m_status = 0;

        m_curl_applied = 0.0f;

        GameData.GameCamera.ResetPosition ();
        CurrenSystem.Reset ();

        //Re-enable controls after gameplay
        m_controlEnabled = true;
    }
    void FixedUpdate ()
    {
        if (m_following_ball) {
            // The minigame's camera follow runs only while the camera's x is below its
            // CameraFollowDistance.
            if (GameData.CameraTransform.position.x < GameData.MinigameObject.CurrentMinigame.CameraFollowDistance) {
                GameData.MinigameObject.CurrentMinigame.CameraFollow ();
            }
        }
    }

    #region shoot/kicking states

    public bool IsShootingEnabled ()
    {
        return ((m_status & SHOOT_STATUS_ENABLED) != 0);
    }

    public bool IsKicking ()
    {
        return ((m_status & SHOOT_STATUS_STARTED) != 0);
    }

    public bool HasKicked ()
    {
        return ((m_status & SHOOT_STATUS_KICKED) != 0);
    }

    #endregion shoot/kicking states

    #region shoot/kicking routines

    public bool CanShoot (Vector2 touchStart, Vector2 touchEnd)
    {
        // Requires STARTED, set by StartShooting, as well as a valid upward flick.
        return (IsKicking () && ValidFlick (touchStart, touchEnd));
    }

    public bool ValidFlick (Vector2 touchStart, Vector2 touchEnd)
    {
        // Only an upward move of more than 20 units counts: a y of 100 to 125 passes, while 100 to
        // 115 fails.
        return (touchEnd.y - touchStart.y > MIN_FLICK_THRESHOLD);
    }

    public void StartShooting ()
    {
        m_status |= SHOOT_STATUS_STARTED;
    }

    public void KickBall (Vector2 touchStart, Vector2 touchEnd)
    {
        // STARTED and CURL are cleared and KICKED is set; EnableShoot(false) then clears ENABLED.
        // A status of 7 (ENABLED|STARTED|CURL) becomes 9, then 8.
        m_status &= (~(SHOOT_STATUS_STARTED | SHOOT_STATUS_CURL));

        m_status |= SHOOT_STATUS_KICKED;

        EnableShoot (false);

        GameData.Ball.ShootBall (touchStart, touchEnd);

        GameData.PlayerStats.TotalShots++;

        CurrenSystem.Kick ();

        GameData.MinigameObject.CurrentMinigame.BallKicked ();

        if (KickedBallEvent != null)
            KickedBallEvent ();
    }

    #endregion shoot/kicking routines

    public void FollowBall (bool bEnabled)
    {
        if (bEnabled)
            DollyEffect.Instance.Init ();
        else
            DollyEffect.Instance.Stop ();

        m_following_ball = bEnabled;
    }

    public void Kicked ()
    {
        // Applies the same bit changes as KickBall without firing the ball or raising any events.
        m_status &= (~(SHOOT_STATUS_STARTED | SHOOT_STATUS_CURL));
        m_status |= SHOOT_STATUS_KICKED;
    }

    public void EnableShoot (bool bEnable)
    {
        // When the requested state already holds, this returns early, so ShotEnabled and
        // ShotDisabled fire only on a real change.
        if (bEnable == IsShootingEnabled ()) {
            return;
        }

        if (bEnable) {
            if ((m_status & SHOOT_STATUS_ENABLED) == 0) {
                // Assigns rather than ORs the flag, wiping KICKED, STARTED and CURL so a new shot
                // starts from status 1.
                m_status = SHOOT_STATUS_ENABLED;
                CurrenSystem.ShotEnabled ();
            }
        } else {
            if ((m_status & SHOOT_STATUS_ENABLED) != 0) {
                m_status &= (~(SHOOT_STATUS_ENABLED | SHOOT_STATUS_STARTED));
                CurrenSystem.ShotDisabled ();
            }
        }
    }

    public void EnableControls (bool bEnabled)
    {
        m_controlEnabled = bEnabled;
    }
    #region TOUCHMANAGER

    public void OnTouchBegan (List<Touch> touches)
    {
        // Touches are dropped while controls are disabled; Reset turns controls back on.
        if (m_controlEnabled)
            CurrenSystem.TouchBegan (touches);
    }

    public void OnTouchMoved (List<Touch> touches)
    {
        if (m_controlEnabled)
            CurrenSystem.TouchMoved (touches);
    }

    public void OnTouchEnded (List<Touch> touches)
    {
        if (m_controlEnabled)
            CurrenSystem.TouchEnded (touches);
    }

    public void OnTouchCanceled (List<Touch> touches)
    {
        if (m_controlEnabled)
            CurrenSystem.TouchCanceled (touches);
    }

    #endregion TOUCHMANAGER
}
