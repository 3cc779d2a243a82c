/*
 * Pulses the sprite's alpha from _fromOpacity up to 1 with an iTween value tween started in
 * OnEnable, keeping the cached RGB; OnDisable stops that tween and restores the cached color.
 */
using UnityEngine;
using System.Collections;

public class GlowSprite : MonoBehaviour
{
	[SerializeField]
	private AutoSpriteControlBase _sprite;

	[SerializeField]
	private float _time = 0.2f;

	[SerializeField]
	private iTween.LoopType _loopType;
	
	[SerializeField]
	private float _fromOpacity = 0.5f;
	

	private Color _cachedColor;

	
	void OnEnable()
	{
		Glow();
	}

	void Start()
	{
		_cachedColor = _sprite.Color;
	}

	void OnDisable()
	{
		iTween.StopByName(gameObject, name + "_glow_text");
		_sprite.SetColor(_cachedColor);
	}

	void Glow()
	{
		if (_sprite == null)
			return;
		
		// The tween name is the object name plus a suffix, so OnDisable can stop exactly this
		// tween.
		Hashtable hash = iTween.Hash( "name", name + "_glow_text", "from", _fromOpacity, "to", 1.0f, "time", _time, "looptype", _loopType,
			"onUpdate", (System.Action<object>)((x) =>
			{
				_sprite.SetColor(new Color(_cachedColor.r, _cachedColor.g, _cachedColor.b, (float)x));
				
			}));
		
		iTween.ValueTo(gameObject, hash);
	}
}
