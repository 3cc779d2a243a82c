/*
 * Shows one medal trophy on the end screen and animates it when the current game's medal reaches
 * it. Start subscribes Earn to the end screen manager's award event and checks the state once.
 * UpdateState either shows the empty frame or schedules Award after _delay. Award sets the medal
 * frame; only if Earn allowed audio does it play the sound and pulse the sprite's alpha for
 * _glowTime before restoring its colour.
 */
using UnityEngine;
using System.Collections;

public class TrophyView : MonoBehaviour 
{
    private const string TWEEN_KEY = "_glow";

    
    [SerializeField]
    private MEDAL _trophyType;
    [SerializeField]
    private PackedSprite _trophySprite;
    [SerializeField]
    private SFX _audioCeleb;
    [SerializeField]
    private float _delay;
    [SerializeField]
    private float _glowTime = 1.2f;
    private Color _cachedColor;

    private bool _audioAllowed;
    private bool _awarded;

    public PackedSprite TrophySprite { get { return _trophySprite; } }

    private void OnDestroy()
    {
        if (EndScreenManager.Instance != null)
        {
            EndScreenManager.Instance.TrophyAwarded -= Earn;
        }
    }

    private void Start()
    {
        if (EndScreenManager.Instance != null)
        {
            EndScreenManager.Instance.TrophyAwarded += Earn;
            UpdateState();
        }

        _cachedColor = _trophySprite.Color;
    }

    public void Earn()
    {
        _audioAllowed = true;
        UpdateState();
    }

    private void Glow()
    {
        // The tween name includes the object's name, so Stop can end this trophy's tween alone.
        // Alpha ping-pongs between 0.5 and 1, taking 0.2 seconds each way, while the RGB values
        // stay at the cached colour.
        iTween.ValueTo(gameObject, iTween.Hash("name", gameObject.name + TWEEN_KEY,
         "from", 0.5f, "to", 1f, "time", 0.2f, "looptype", iTween.LoopType.pingPong,
         "onUpdate", (System.Action<object>)((x) =>
         {
             _trophySprite.SetColor(new Color(_cachedColor.r, _cachedColor.g, _cachedColor.b, (float)x));
         })));

        //ad this to Stop the tween after glowTime
        StartCoroutine(StopBlinkingTimed());
    }

 
    private void Stop()
    {
        iTween.StopByName(gameObject, gameObject.name + TWEEN_KEY);
        _trophySprite.Color = _cachedColor;
    }

    private IEnumerator StopBlinkingTimed()
    {
        yield return StartCoroutine(GameData.WaitSeconds(_glowTime));
        Stop();
    }

    private bool UpdateState()
    {
        return UpdateState(GameData.PlayerStats.CurrentGameInfo());
    }

    public bool UpdateState(GameInfo gameInfo)
    {
        // Once awarded, the trophy ignores further updates, so Award is never scheduled twice
        // after it has run.
        if (gameInfo == null || _awarded)
        {
            return false;
        }
        // Medals are compared by enum value. Below this trophy's medal the sprite shows frame 0;
        // at or above it, Award is scheduled.
        if (gameInfo.CurrentMedal < _trophyType)
        {
            _trophySprite.SetFrame(0, 0);
            return false;
        }
        Invoke("Award", _delay);
        return true;
    }

    private void Award()
    {
        _awarded = true;
        _trophySprite.SetFrame(0, (int)_trophyType);
        // Audio and glow need both a clip and a prior Earn call, and the flag is cleared so they
        // play once.
        if(_audioCeleb.audioClip != null && _audioAllowed)
        {
            _audioAllowed = false;
            AudioManager.PlaySFX(_audioCeleb, 0f);
            Glow();
        }
    }
}
