/*
 * Shake moves this object's position along z by up to 0.1 for one second through iTween.
 */
using UnityEngine;

public class XmasTree : MonoBehaviour {

	public void Shake()
	{
		iTween.ShakePosition( gameObject, new Vector3( 0, 0 , 0.1f ) , 1f );
	}
}
