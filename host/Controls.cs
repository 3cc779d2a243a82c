// The host's reach into the game's EZ GUI controls: `press` taps the control on a named object as a
// finger would (its input delegates get a PRESS, then a TAP); `screen` lists the text of every text
// control that is seen, a control's label with its control, each shown bar's value and each object whose
// animation plays. A blocked UIManager, a disabled control or a hidden one takes no press.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Controls
{
	static bool Seen(Component c)
	{
		return UIPanel.Visible(c) && (c.renderer == null || c.renderer.enabled) && c.transform.lossyScale.x != 0f;
	}

	public static void Press(string objectName)
	{
		AutoSpriteControlBase[] named = PlayerLoop.Objects.Where(g => g.name == objectName && g.activeInHierarchy)
			.Select(g => g.GetComponent<AutoSpriteControlBase>()).Where(c => c != null).ToArray();
		AutoSpriteControlBase control = named.FirstOrDefault(Seen);
		string refused = named.Length == 0 ? "no control" : control == null ? "hidden"
			: !control.controlIsEnabled ? "disabled" : UIManager.instance != null && UIManager.instance.blockInput ? "input blocked" : null;
		if (refused != null)
		{
			Debug.Log("[Host] press " + objectName + ": " + refused);
			return;
		}
		foreach (POINTER_INFO.INPUT_EVENT evt in new[] { POINTER_INFO.INPUT_EVENT.PRESS, POINTER_INFO.INPUT_EVENT.TAP })
		{
			POINTER_INFO ptr = new POINTER_INFO { evt = evt, devicePos = control.transform.position };
			if (UIManager.instance != null) UIManager.instance.Dispatch(evt, ptr.devicePos);
			control.OnInput(ref ptr);
		}
	}

	// A text's colour codes (Color's own text, as EZ GUI reads it) are not shown.
	static string Plain(string text)
	{
		return System.Text.RegularExpressions.Regex.Replace(text, @"RGBA\([^)]*\)", "");
	}

	static string Fill(float value) { return value.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture); }

	public static IEnumerable<string> Texts()
	{
		foreach (GameObject go in PlayerLoop.Objects.Where(g => g.activeInHierarchy))
		{
			SpriteText text = go.GetComponent<SpriteText>();
			AutoSpriteControlBase owner = go.transform.parent != null ? go.transform.parent.GetComponent<AutoSpriteControlBase>() : null;
			bool label = owner != null && owner.spriteText == text;
			if (text != null && text.Text.Length > 0 && Seen(text) && (!label || Seen(owner))) yield return (label ? owner.name : go.name) + ": " + Plain(text.Text);
			AutoSpriteControlBase control = go.GetComponent<AutoSpriteControlBase>();
			if (control != null && control.spriteText == null && control.Text.Length > 0 && Seen(control)) yield return go.name + ": [" + control.Text + "]";
			UIProgressBar bar = go.GetComponent<UIProgressBar>();
			if (bar != null && Seen(bar)) yield return go.name + ": " + Fill(bar.Value);
			PackedSprite barSprite = go.GetComponent<PackedSprite>();
			if (barSprite != null && barSprite.truncatedRight.HasValue && Seen(barSprite)) yield return go.name + ": " + Fill(barSprite.truncatedRight.Value);
			Animation animation = go.GetComponent<Animation>();
			if (animation != null && animation.isPlaying) yield return go.name + ": playing" + (animation.clip != null ? " " + animation.clip.name : "");
		}
	}
}
