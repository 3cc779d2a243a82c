/*
 * At start, moves this object's renderer material into render queue renderOrder, if a renderer
 * exists.
 */
using UnityEngine;


public class RenderOnTop : MonoBehaviour {
	 public int renderOrder = 3500;
	 void Start()
	 {
	     if(transform.renderer != null)
		 {
	         transform.renderer.material.renderQueue = renderOrder;
		 }
	 }
}
