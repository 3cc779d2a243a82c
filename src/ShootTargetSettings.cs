/*
 * Settings for one shooting target, extending TargetSettings with a target ID, a 3 × 3 placement
 * slot and an x boundary. The constructor fills the lookup tables from slot to coordinate, and
 * Position turns the chosen slot into a world point on a fixed plane. Start and end sizes map to
 * scale factors, and RandomSettingsForPowerup rewrites an instance into a large power-up at a
 * random slot and speed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ShootTargetSettings : TargetSettings
{
    public enum VERTICAL
    {
        TOP,
        CENTER,
        BOTTOM
    }

    public enum HORIZONTAL
    {
        LEFT,
        CENTER,
        RIGHT
    }

    [SerializeField]
    private ShootingTarget.ID _id;

    [SerializeField]
    private ShootTargetSettings.VERTICAL _verticalPos;

    [SerializeField]
    private ShootTargetSettings.HORIZONTAL _horizontalPos;

    [SerializeField]
    private float _xBoundaries;

    /// <summary>
    /// These tables are filled in the constructor and are not serialized, so each instance builds
    /// its own.
    /// </summary>
    private Dictionary<ShootTargetSettings.HORIZONTAL, float> _xPosition;

    private Dictionary<ShootTargetSettings.VERTICAL, float> _yPosition;

    public ShootTargetSettings()
    {
        this._id = ShootingTarget.ID.ARCHERY;
        this._verticalPos = ShootTargetSettings.VERTICAL.CENTER;
        this._horizontalPos = ShootTargetSettings.HORIZONTAL.CENTER;
        this._xPosition = new Dictionary<ShootTargetSettings.HORIZONTAL, float>();
        // LEFT is negative here, but Position flips the sign, so LEFT ends up at world z = 3.5.
        this._xPosition.Add(ShootTargetSettings.HORIZONTAL.LEFT, -3.5f);
        this._xPosition.Add(ShootTargetSettings.HORIZONTAL.CENTER, 0f);
        this._xPosition.Add(ShootTargetSettings.HORIZONTAL.RIGHT, 3.5f);
        this._yPosition = new Dictionary<ShootTargetSettings.VERTICAL, float>();
        this._yPosition.Add(ShootTargetSettings.VERTICAL.TOP, 1.8f);
        // CENTER shares the goal's mid height defined in ShootLevel.
        this._yPosition.Add(ShootTargetSettings.VERTICAL.CENTER, ShootLevel.GOAL_MID_HEIGHT);
        this._yPosition.Add(ShootTargetSettings.VERTICAL.BOTTOM, 0.6f);
    }

    public ShootTargetSettings.VERTICAL VerticalPosition
    {
        get
        {
            return this._verticalPos;
        }
        set
        {
            this._verticalPos = value;
        }
    }

    public ShootTargetSettings.HORIZONTAL HorizontalPosition
    {
        get
        {
            return this._horizontalPos;
        }
        set
        {
            this._horizontalPos = value;
        }
    }

    public float XBoundaries
    {
        get
        {
            return this._xBoundaries;
        }
        set
        {
            this._xBoundaries = value;
        }
    }

    public ShootingTarget.ID Identifier
    {
        get
        {
            return this._id;
        }
        set
        {
            this._id = value;
        }
    }

    public Vector3 Position
    {
        get
        {
            // x is fixed at 52 and the horizontal slot becomes world z with its sign flipped, so
            // TOP and RIGHT give (52, 1.8, −3.5).
            return new Vector3(52f, _yPosition[_verticalPos], -_xPosition[_horizontalPos]);
        }
    }

    public float StartSize
    {
        get
        {
            // SMALL gives 0.5, MEDIUM 0.7, and LARGE or any other value 1.
            TargetSettings.SIZE start = this._size.Start;
            if (start == TargetSettings.SIZE.SMALL)
            {
                return 0.5f;
            }
            if (start == TargetSettings.SIZE.MEDIUM)
            {
                return 0.7f;
            }
            if (start != TargetSettings.SIZE.LARGE)
            {
                return 1f;
            }
            return 1f;
        }
    }

    public float EndSize
    {
        get
        {
            // Same mapping as StartSize, applied to the end size.
            TargetSettings.SIZE end = this._size.End;
            if (end == TargetSettings.SIZE.SMALL)
            {
                return 0.5f;
            }
            if (end == TargetSettings.SIZE.MEDIUM)
            {
                return 0.7f;
            }
            if (end != TargetSettings.SIZE.LARGE)
            {
                return 1f;
            }
            return 1f;
        }
    }

    public void RandomSettingsForPowerup(ShootingTarget.ID id)
    {
        this._id = id;
        // Power-ups keep a scale of 1 from start to end.
        this._size.Start = TargetSettings.SIZE.LARGE;
        this._size.End = TargetSettings.SIZE.LARGE;
        // Random speed: x in 0..1 and y in 0..0.3.
        this._speed = new Vector2(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 0.3f));
        // The integer Range excludes its upper bound, so 0..2 covers exactly the three enum
        // values.
        this._verticalPos = (ShootTargetSettings.VERTICAL)UnityEngine.Random.Range(0, 3);
        this._horizontalPos = (ShootTargetSettings.HORIZONTAL)UnityEngine.Random.Range(0, 3);
    }
}
