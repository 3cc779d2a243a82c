/*
 * Moves this object each frame to the target's position plus a stored offset, optionally keeping a
 * fixed height and turning to face the target. It destroys its own game object once the target is
 * gone.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour {

    public Transform m_target;
    public bool m_look_at;
    public bool m_lock_y;
    public bool m_follow = true;

    private Vector3 m_offset;

    public Vector3 Offset
    {
        set
        {
            m_offset = value;
        }
    }
    
	// Use this for initialization
	void Start () {
        // Start takes the starting world position as the offset, so it replaces any Offset value
        // assigned before Start runs.
        m_offset = this.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
        if (m_target == null)
        {
            enabled = false;
            Destroy(this.gameObject);
            return;
        }

        if (m_follow)
        {
            Vector3 target_transform = m_target.position + m_offset;
            if (m_lock_y)
            {
                // With lock_y, height comes from the offset alone: a target at y 5 and an offset y
                // of 2 give y 2, not 7.
                target_transform.y = m_offset.y;
            }
            this.transform.position = target_transform;
        }

        if (m_look_at)
        {
            this.transform.LookAt(m_target);
        }
	}

    // Let Object Change Target and Lock
    public void SetTarget(Transform target, bool lock_y)
    {
        m_target = target;
        m_lock_y = lock_y;
    }
}
