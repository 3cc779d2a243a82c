/*
 * Pulses a SpriteText's alpha from 0.5 up to 1 with a named iTween value tween started each time
 * the component is enabled, keeping the cached RGB; disabling stops the tween but leaves the last
 * color applied.
 */
using UnityEngine;
using System.Collections;

public class GlowText : MonoBehaviour
{
	[SerializeField]
	private SpriteText _spriteText;

	[SerializeField]
	private float _time = 0.2f;

	[SerializeField]
	private iTween.LoopType _loopType;

	private Color _cachedColor;

	
	void OnEnable()
	{
		Glow();
	}

	void Start()
	{
		_cachedColor = _spriteText.Color;
	}

	void OnDisable()
	{
		iTween.StopByName(gameObject, name + "_glow_text");
	}

	void Glow()
	{
		Hashtable hash = iTween.Hash( "name", name + "_glow_text", "from", 0.5f, "to", 1.0f, "time", _time, "looptype", _loopType,
			"onUpdate", (System.Action<object>)((x) =>
			{
			
				_spriteText.SetColor(new Color(_cachedColor.r, _cachedColor.g, _cachedColor.b, (float)x));
				
			}));
		
		iTween.ValueTo(gameObject, hash);
	}
}
