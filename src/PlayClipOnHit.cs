using UnityEngine;

/// <summary>
/// This will Play an audio clip.
/// </summary>

public class PlayClipOnHit : HitEvent
{
	public SFX onHitAudio;

	protected override void OnActionEnter (Collider other)
	{
		// Only entering plays a sound. An SFX without a clip is skipped silently.
		if(onHitAudio.audioClip != null)
		{
			AudioManager.PlaySFX (onHitAudio, 0f);
		}
	}
}
