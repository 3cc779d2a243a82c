/*
 * Registers itself as GameData.PathManager and moves objects along named iTweenPath paths with
 * iTween. Before each move it sets the object's TrailRenderer time. One overload moves the
 * serialized targetObject and the other moves any given object.
 */
using UnityEngine;

public class PathsController : MonoBehaviour
{
    public GameObject targetObject;

    void Awake ()
    {
        GameData.CheckInstance ();

        GameData.PathManager = this;
    }

    public void FollowPath (string pathName, float time)
    {
        SetTrailTime (targetObject.GetComponent<TrailRenderer> (), time);

        // The time argument sets only the trail's lifetime. The move itself always lasts 0.5 s
        // with sine ease-in-out, and movetopath false means the object does not first travel to
        // the path's start.
        iTween.MoveTo (targetObject, iTween.Hash (
            "path", iTweenPath.GetPath (pathName),
            "time", 0.5,
            "movetopath", false,
            "easetype", iTween.EaseType.easeInOutSine));
    }
    public void FollowPath (GameObject target, string pathName, float time)
    {
        SetTrailTime (target.GetComponent<TrailRenderer> (), time);
        
        iTween.MoveTo (target, iTween.Hash (
            "path", iTweenPath.GetPath (pathName),
            "time", 0.5,
            "movetopath", false,
            "easetype", iTween.EaseType.easeInOutSine));
    }
    public void ShowTrail (bool show)
    {
        // Objects without a TrailRenderer are left unchanged.
        if (targetObject.GetComponent<TrailRenderer> () != null) {
            targetObject.GetComponent<TrailRenderer> ().enabled = show;
        }
    }
    void SetTrailTime (TrailRenderer trail, float time)
    {
        if (trail != null) {
            trail.time = time;
        }
    }
}
