/*
 * At start, gives each renderer on this object and its children its own material render queue,
 * counting up from 1.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
[AddComponentMenu("Effects/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour {
    protected void Start() {
        Renderer[] rs = GetComponentsInChildren<Renderer>();
        int q = 1;
        foreach (Renderer r in rs) {
            r.material.renderQueue = q;
            q++;
        }
    }
}
