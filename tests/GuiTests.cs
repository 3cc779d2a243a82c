using UnityEngine;
using Xunit;

public class GuiTests
{
	// A pressed button grows with its sprites and texts, and shrinks back when the tap ends; a disabled
	// button takes no press.
	[Fact]
	public void GenericButtonGrowsOnPressAndShrinksBackOnTap()
	{
		PlayerLoop.Reset();
		GameObject go = new GameObject("PlayButton");
		GenericButton button = go.AddComponent<GenericButton>();
		GameObject label = new GameObject("Label");
		label.transform.parent = go.transform;
		SpriteText text = label.AddComponent<SpriteText>();
		PlayerLoop.Frame(0.02f);
		POINTER_INFO press = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.PRESS };
		button.OnInput(ref press);
		Assert.Equal(1.1f, button.width, 3);
		Assert.Equal(1.1f, text.characterSize, 3);
		POINTER_INFO tap = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.TAP };
		button.OnInput(ref tap);
		Assert.Equal(1.1f * 0.91f, button.width, 3);
		button.controlIsEnabled = false;
		Controls.Press("PlayButton");
		Assert.Equal(1.1f * 0.91f, button.width, 3);
	}
}
