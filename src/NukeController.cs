/*
 * FireUp raises the static OnExplosionEvent for all subscribers and does nothing when none are
 * attached.
 */
using UnityEngine;

public class NukeController : MonoBehaviour
{
    public delegate void HandleOnExplosion();
    public static event HandleOnExplosion OnExplosionEvent;

    public void FireUp()
    {
        if (NukeController.OnExplosionEvent != null)
        {
            NukeController.OnExplosionEvent.Invoke();
        }
    }
}
