/*
 * Shows a line of text that moves from its local origin to _moveTo, optionally spinning from an
 * angle, then fades out and hides. Show starts the sequence. iTween then calls Fade by name when
 * the move ends and Dismiss by name when the fade ends, so renaming either breaks the chain. Setup
 * can change the text, target and move time before Show.
 */
using UnityEngine;

public class PopupText3D : MonoBehaviour
{
    [SerializeField]
    private SpriteText _text;
    [SerializeField]
    private bool _triggerAtStart;
    [SerializeField]
    private float _rotateFromAngle;
    [SerializeField]
    private float _dismissDelay;
    [SerializeField]
    private float _moveAnimTime = 0.5f;
    [SerializeField]
    private float _rotateAnimTime = 0.7f;
    [SerializeField]
    private Vector3 _moveTo = Vector3.zero;

    private Color _cachedColor;

    // Use this for initialization
    void Start()
    {
        // The editor colour is cached as the colour that Fade fades from and Dismiss restores.
        _cachedColor = _text.Color;

        if (_triggerAtStart)
        {
            Show(_text.Text, _cachedColor);
        }
    }


    /// <summary>
    /// Only stores values; nothing is shown until Show is called.
    /// </summary>
    public void Setup(string message, float moveToX, float moveToY, float moveToZ, float time = 0.5f)
    {
        _text.Text = message;
        _moveAnimTime = time;
        _moveTo = new Vector3(moveToX, moveToY, moveToZ);
    }

    public void Show(string message, Color textColor)
    {
        // An empty message keeps the current text, which is how Start replays the editor text.
        if (message != string.Empty)
            _text.Text = message;
        _text.Color = textColor;
        transform.localPosition = Vector3.zero;

        renderer.enabled = true;
        AnimateMoveTo();

    }

    private void AnimateMoveTo()
    {
        // Rotation is reset before RotateFrom, so the spin runs from _rotateFromAngle on Z back to
        // no rotation.
        iTween.MoveTo(gameObject, iTween.Hash("position", _moveTo, "time", _moveAnimTime, "easetype", iTween.EaseType.linear, "islocal", true, "oncomplete", "Fade"));
        transform.localRotation = Quaternion.identity;
        if (_rotateFromAngle != 0)
        {
            iTween.RotateFrom(gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, _rotateFromAngle), "time", _rotateAnimTime, "islocal", true));
        }
    }

    private void Fade()
    {
        // After _dismissDelay, alpha goes from 1 to 0 over half the move time (0.25 seconds for
        // the default 0.5), keeping the cached RGB.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f,
                                             "time", _moveAnimTime / 2,
                                             "oncomplete", "Dismiss",
                                             "delay", _dismissDelay,
                                             "onUpdate", (System.Action<object>)(x => {
                                                 _text.SetColor(new Color(_cachedColor.r, _cachedColor.g, _cachedColor.b, (float)x));
                                             })
        ));
    }

    private void Dismiss()
    {
        if (gameObject)
            iTween.Stop(gameObject);
        EnableRenderer(false);
        transform.localPosition = Vector3.zero;
        // Restoring the cached colour lets the next Show start fully opaque.
        _text.Color = _cachedColor;
    }

    private void EnableRenderer(bool bEnable)
    {
        renderer.enabled = bEnable;
    }
}
