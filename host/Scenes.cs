// The host's scene table: what each scene of the game holds, in the order of the game's SCENES.
using System;
using UnityEngine;

public static class Scenes
{
	public static readonly string[] Names = Enum.GetNames(typeof(SCENES));

	public static void Build(int index)
	{
		SceneBuilder b = new SceneBuilder();
		b.FillReferences();
	}
}
