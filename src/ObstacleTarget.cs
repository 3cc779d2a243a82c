/*
 * An obstacle that reports hits through the static ObstacleHit event, which ObstacleManager
 * listens to. Its TYPE decides which contact counts: BOUNCE_OFF obstacles respond only to
 * collisions and GO_THROUGH ones only to triggers. While enabled, it also handles
 * ObstacleManager.ObstacleUpdate so it can optionally turn toward the ball, and it keeps the grid
 * unit it was placed on.
 */
using UnityEngine;

public class ObstacleTarget : MinigameTarget
{
    [SerializeField]
    ID _id;

    [SerializeField]
    TYPE _type;

    [SerializeField]
    bool _lookCamera;

    [SerializeField]
    GameObject _popupMessage;
    GameObject _currentMessage;

    GridUnit _gridUnit = new GridUnit ();

    #region ENUMS

    /// <summary>
    /// Values are numbered from 0 in declaration order; ObstacleManager.BringRandomWall draws from
    /// 1 up, so NONE must stay first.
    /// </summary>
    public enum ID
    {
        NONE,
        WALL_2,
        WALL_3,
        WALL_5
    }

    public enum TYPE
    {
        GO_THROUGH,
        BOUNCE_OFF
    }

    #endregion

    #region DELEGATES

    public delegate void HandleObstacleHit (ObstacleTarget obstacle);

    public static event HandleObstacleHit ObstacleHit;

    #endregion

    #region Properties

    public ID Identifier
    {
        get { return _id; }
    }

    public TYPE Type
    {
        get { return _type; }
    }

    public GridUnit Grid
    {
        get { return _gridUnit; }
    }

    #endregion

    void OnEnable ()
    {
        ObstacleManager.ObstacleUpdate += UpdateTarget;
    }
    void OnDisable ()
    {
        ObstacleManager.ObstacleUpdate -= UpdateTarget;
    }
    public override void OnActionCollision (Collider collider)
    {
        Action (TYPE.BOUNCE_OFF);
    }
    public override void OnActionTrigger (Collider collider)
    {
        Action (TYPE.GO_THROUGH);
    }
    void Action (TYPE type)
    {
        // A contact whose kind differs from the configured type raises nothing; for example, a
        // collision with a GO_THROUGH obstacle is ignored.
        if (_type != type)
            return;
        
        if (ObstacleHit != null)
            ObstacleHit (this);
    }
    void FaceCamera ()
    {
        // Points the forward axis at the ball; the 180° turn about Y then leaves forward pointing
        // away from the ball.
        transform.LookAt (GameData.Ball.transform.position);
        transform.rotation *= Quaternion.AngleAxis (180.0f, Vector3.up);
    }
    #region OVERRIDES

    public virtual void UpdateTarget ()
    {
        if (_lookCamera)
            FaceCamera ();
    }
    public virtual void SetGridPosition (GridUnit gridUnit)
    {
        _gridUnit = gridUnit;

        // Only x and z come from the grid unit, with z negated, and the current height is kept. A
        // unit at (2,0,5) with the object at y=1 gives (2,1,-5).
        transform.position = new Vector3 (_gridUnit.WorldPosition.x, transform.position.y, -_gridUnit.WorldPosition.z);
    }
    void ShowMessage (string message, Color textColor)
    {
        // A single message object is created once at the object's local position and rotation,
        // then reused for every later message.
        if (_currentMessage == null) {
            _currentMessage = GameObject.Instantiate (_popupMessage, transform.localPosition, transform.localRotation) as GameObject;
        }

        _currentMessage.transform.parent = transform;

        PopupText3D popup = _currentMessage.GetComponent<PopupText3D> ();

        if (popup != null) {
            popup.Show (message, textColor);
        }
    }

    #endregion
}
