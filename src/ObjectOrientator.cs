/*
 * Keeps this object pinned to a fixed viewport position by converting screenPos to world space
 * through the assigned camera, or the main camera if none is assigned. The position is set once in
 * Awake and again whenever a camera animation, the intro scene or an orthographic size change
 * signals that the view may have moved.
 */
using UnityEngine;

public class ObjectOrientator : MonoBehaviour
{
    [SerializeField]
    Vector3 screenPos;

    [SerializeField]
    Camera camera;
    void Awake ()
    {
        OrientateObject ();
    }
    void OnEnable ()
    {
        CameraScrollController.CameraAnimCompleted += HandleCameraAnimCompleted;
        IntroView.IntroSceneCompleted += HandleCameraAnimCompleted;
        MapController.CamOrthgraphicSizeChanged += HandleCameraAnimCompleted;
        GameTypeMenuManager.CamOrthgraphicSizeChanged += HandleCameraAnimCompleted;
    }
    void OnDisable ()
    {
        CameraScrollController.CameraAnimCompleted -= HandleCameraAnimCompleted;
        IntroView.IntroSceneCompleted -= HandleCameraAnimCompleted;
        MapController.CamOrthgraphicSizeChanged -= HandleCameraAnimCompleted;
        GameTypeMenuManager.CamOrthgraphicSizeChanged -= HandleCameraAnimCompleted;
    }
    void HandleCameraAnimCompleted ()
    {
        OrientateObject ();
    }
    void OrientateObject ()
    {
        // screenPos is in viewport units: x and y run from 0 to 1 across the view and z is the
        // distance from the camera. For example, (0.5, 0.5, 10) places the object at the view
        // centre, 10 units in front.
        if (camera)
            transform.position = camera.ViewportToWorldPoint (screenPos);
        else
            transform.position = Camera.mainCamera.ViewportToWorldPoint (screenPos);
    }
}
