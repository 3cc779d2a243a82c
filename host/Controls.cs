// The host's reach into the game's controls: `press` taps the control on an object, `screen` lists the
// text of every active text control.
using System.Collections.Generic;
using UnityEngine;

public static class Controls
{
	public static void Press(string objectName)
	{
		Debug.Log("[Host] no control on " + objectName);
	}

	public static IEnumerable<string> Texts()
	{
		yield break;
	}
}
