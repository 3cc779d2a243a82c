/*
 * Holds per-target configuration for the inspector: a speed, a score range, and a size change
 * described by start and end size categories, duration and loop type. The nested Score and Size
 * classes are serializable and created with the settings, so their getters never return null for
 * an object built in code.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TargetSettings
{
	/// <summary>
	/// Size categories used as the start and end of a size change.
	/// </summary>
	public enum SIZE
	{
		SMALL,
		MEDIUM,
		LARGE
	}

    /// <summary>
    /// Horizontal and vertical speed of the target.
    /// </summary>
    [SerializeField] protected Vector2 _speed;

    [SerializeField] protected TargetSettings.Score _score = new TargetSettings.Score();
    [SerializeField] protected TargetSettings.Size _size = new TargetSettings.Size();


    public Vector2 Speed { get { return _speed; } set { _speed = value; } }

    public TargetSettings.Score ScoreSettings { get { return _score; } }
    public TargetSettings.Size SizeSettings { get { return _size; } }

    [System.Serializable]
    public class Score
    {
        /// <summary>
        /// Score range for the target; nothing here checks that Min is not above Max.
        /// </summary>
        [SerializeField] private int _min;
        [SerializeField] private int _max;

        public int Min { get { return _min; } set { _min = value; } }
        public int Max { get { return _max; } set { _max = value; } }
    }
    
    [System.Serializable]
    public class Size
    {
        [SerializeField] private float _duration;
        [SerializeField] private LOOP_TYPE _loop;
        /// <summary>
        /// Both ends default to MEDIUM, which means no size change until one is edited.
        /// </summary>
        [SerializeField] private SIZE _start = SIZE.MEDIUM;
        [SerializeField] private SIZE _end = SIZE.MEDIUM;

        public SIZE Start { get { return _start; } set { _start = value; } }

        public SIZE End { get { return _end; } set { _end = value; } }

        public float Duration { get { return _duration; } set { _duration = value; } }
        public LOOP_TYPE LoopType { get { return _loop; } set { _loop = value; } }
    }
}
