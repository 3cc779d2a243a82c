/*
 * Shows a fill level on this object's packed sprite by truncating it from the top by current/max
 * and shading it from yellow when full toward red when empty.
 */
using UnityEngine;

public class EnergyBlock : MonoBehaviour {

	private void Hide(){
		gameObject.renderer.enabled = false;
	}

	private void Show(){
		gameObject.renderer.enabled = true;
	}

	public void SetProgress(float current, float max)
	{
		// For current 3 and max 4 the ratio is 0.75, giving the colour (1, 0.75, 0), an orange.
		float drillDelta = current / max;
		PackedSprite sprite = GetComponent<PackedSprite>();
		sprite.TruncateTop(drillDelta);
		sprite.Color = new Color(1, 1 * drillDelta, 0, 1);
	}
}
