/*
 * Component holding a public slowMotion flag, true by default.
 */
using UnityEngine;

public class SlowMotion : MonoBehaviour 
{
	public bool slowMotion = true;

	public void EnableSlowMotionMode()
	{
	}
}
