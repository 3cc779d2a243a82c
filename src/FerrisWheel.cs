/*
 * Toggles a ferris wheel animation on each tap of a 3D button: it stops the animation if it is
 * playing and plays it otherwise. The input delegate is attached only when a button is assigned.
 */
using UnityEngine;

public class FerrisWheel : MonoBehaviour {
	
	[SerializeField] UIButton3D ferrisWheelButton;
	[SerializeField] Animation ferrisWheelAnim;
	// Use this for initialization
	void Start () {
			
		if( ferrisWheelButton )
			ferrisWheelButton.AddInputDelegate( HandleFerrisWheelButtonPressed );
	}
	
	private void HandleFerrisWheelButtonPressed( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			if( ferrisWheelAnim.isPlaying )
			{
				ferrisWheelAnim.Stop();
			}
			else
			{
				ferrisWheelAnim.Play();
			}
		}
	}
}
