/*
 * Declares a private Resolution array field and no methods.
 */
using UnityEngine;

public class AspectRatioEnforcer : MonoBehaviour {

	#region Members

	// Resolutions array

	Resolution[] resolutions;

  #endregion

}
