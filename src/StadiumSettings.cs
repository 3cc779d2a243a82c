/*
 * Controls a stadium's lighting: it tweens the object's colour, shows or hides the light renderers
 * listed in m_lights, and dims the scene's ambient light once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StadiumSettings : MonoBehaviour
{
	/// <summary>
	/// lightPercentage is used for all three channels, so the tween targets a grey of that
	/// brightness over time seconds, leaving child objects out.
	/// </summary>
	public void SetScenarioLighting(float lightPercentage, float time)
	{
		iTween.ColorTo(base.gameObject, iTween.Hash(new object[]
		{
			"r",
			lightPercentage,
			"g",
			lightPercentage,
			"b",
			lightPercentage,
			"time",
			time,
			"includechildren",
			false
		}));
	}

	public void EnableLights(bool bEnable)
	{
		foreach (Transform transform in this.m_lights)
		{
			transform.renderer.enabled = bEnable;
		}
	}

	/// <summary>
	/// The flag makes repeated calls do nothing, so the dimming runs only once per object.
	/// </summary>
	public void DimAmbientLight()
	{
		if (this._isAmbientDark)
		{
			return;
		}
		this._isAmbientDark = true;
		base.StartCoroutine(this.ChangeAmbientLightOverTime());
	}

	/// <summary>
	/// Lowers each ambient channel by 1/1.2 per second for about one second, so each channel falls
	/// by roughly 0.83.
	/// </summary>
	private IEnumerator ChangeAmbientLightOverTime()
	{
		float timer = 0f;
		while (timer < 1f)
		{
			Color ambientColor = RenderSettings.ambientLight;
			ambientColor.r -= Time.deltaTime / 1.2f;
			ambientColor.g -= Time.deltaTime / 1.2f;
			ambientColor.b -= Time.deltaTime / 1.2f;
			RenderSettings.ambientLight = ambientColor;
			timer += Time.deltaTime;
			yield return null;
		}
		yield break;
	}

	public List<Transform> m_lights = new List<Transform>();

	private bool _isAmbientDark;
}
