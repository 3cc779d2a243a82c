/*
 * EyesAnimation starts a coroutine that blinks both eye sprites: shown for 0.4 s, hidden for 0.2
 * s, shown for 0.4 s, then left hidden. OpenCloseEyes passes the inverse of open to Hide.
 */
using System.Collections;
using UnityEngine;

public class Snowman:MonoBehaviour
{
    public PackedSprite m_rightEye;
    public PackedSprite m_leftEye;

    public void EyesAnimation()
    {
        StartCoroutine(FlashEyes());
    }

    private IEnumerator FlashEyes()
    {
        OpenCloseEyes(true);

        yield return new WaitForSeconds(0.4f);

        OpenCloseEyes(false);

        yield return new WaitForSeconds(0.2f);

        OpenCloseEyes(true);

        yield return new WaitForSeconds(0.4f);

        OpenCloseEyes(false);
    }

    private void OpenCloseEyes(bool open)
    {
        m_rightEye.Hide(!open);
        m_leftEye.Hide(!open);
    }
}
