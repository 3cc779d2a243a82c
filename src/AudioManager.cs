/*
 * Plays sound clips on a pool of AudioSources. A play call first looks for a source in the
 * inspector-filled `audioSources` list that is not playing. If none is free, it builds a temporary
 * GameObject with its own AudioSource under the manager, lists it in `m_added_audio_sources`, and
 * destroys it after the clip ends unless it loops. The stop and fade routines search both lists.
 * Pooled sources are only silenced and cleared, while temporary ones are destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Manage playng audio contents
/// </summary>
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; every static method reaches the lists through it, so one
    /// AudioManager must have woken before any of them is called.
    /// </summary>
    private static AudioManager m_Instance = null;
    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>
    /// The instance.
    /// </value>
    public static AudioManager Instance { get { return m_Instance; } }

    /// <summary>
    /// The audio sources.
    /// </summary>
    public List<AudioSource> audioSources = new List<AudioSource>();

    /// <summary>
    /// Temporary sources made when every pooled source is busy; each leaves this list when its
    /// removal delay ends or when StopSound destroys it.
    /// </summary>
    private List<AudioSource> m_added_audio_sources = new List<AudioSource>();

    /// <summary>
    /// The audio collection.
    /// </summary>
    public AudioCollection audioCollection = new AudioCollection();

    private void Awake()
    {
        // A second manager destroys its whole GameObject, so the first instance and its source
        // lists stay in use.
        if (Instance != null) {
            Debug.LogWarning("only one AudioManager is allowed, destroying " + gameObject.name);
            Destroy(gameObject);
        } else {
            m_Instance = this;
        }
    }

    /// <summary>
    /// Plays the audio clip.
    /// </summary>
    /// <param name='clip'>
    /// Clip.
    /// </param>
    /// <param name='audioData'>
    /// Audio data.
    /// </param>
    public static AudioSource PlaySFX(AudioClip clip, Hashtable audioData)
    {
        if (clip == null) {
            return null;
        }
        // Null here means every pooled source is playing, which is the only case that creates a
        // new source.
        AudioSource source = GetAudioSource();
        bool add_source = false;
        GameObject source_go = null;
        if (source == null) {
            source_go = new GameObject("SoundFX: " + clip.name);
            // The "point" key only places a newly created source; a reused pooled source keeps its
            // own position.
            source_go.transform.position = audioData.ContainsKey("point") ? (Vector3) audioData["point"] : Vector3.zero;
            if (Instance.transform != null)
                source_go.transform.parent = Instance.transform;

            source = source_go.AddComponent<AudioSource>();
            Instance.m_added_audio_sources.Add(source);
            add_source = true;
        }

        // Missing keys fall back to volume 1, pitch 1, start time 0 and no looping; present values
        // must be boxed floats (a bool for "loop"), because unboxing any other type throws.
        source.clip = clip;
        source.volume = audioData.ContainsKey("volume") ? (float) audioData["volume"]
            : 1.0f;
        source.pitch = audioData.ContainsKey("pitch") ? (float) audioData["pitch"]
            : 1.0f;
        source.time = audioData.ContainsKey("time") ? (float) audioData["time"]
            : 0.0f;
        source.loop = audioData.ContainsKey("loop") ? (bool) audioData["loop"]
            : false;

        source.Play();

        // Only created sources get a removal timer, and looping ones stay until StopSound; the
        // lifetime is the clip length divided by the absolute pitch, so a 2 s clip at pitch 0.5
        // lives 4 s.
        if (add_source) {
            if (source.loop == false) {
                Instance.StartCoroutine(RemoveSourceWithDelay(
                    source_go, source, clip.length / Mathf.Abs(source.pitch)));
            }
            return source;
        } else
            return source;


    }

    /// <summary>
    /// Plays the audio clip.
    /// </summary>
    /// <returns>
    /// The SF.
    /// </returns>
    /// <param name='soundFX'>
    /// Sound FX.
    /// </param>
    /// <param name='delay'>
    /// Delay.
    /// </param>
    public static AudioSource PlaySFX(SFX soundFX, float delay = 0)
    {
        if (soundFX.audioClip == null) {
            return null;
        }
        AudioSource source = GetAudioSource();
        bool add_source = false;
        GameObject source_go = null;
        if (source == null) {
            source_go = new GameObject("SoundFX: " + soundFX.audioClip.name);
            source_go.transform.position = Vector3.zero;
            if (Instance.transform != null)
                source_go.transform.parent = Instance.transform;

            source = source_go.AddComponent<AudioSource>();
            Instance.m_added_audio_sources.Add(source);
            add_source = true;
        }

        source.clip = soundFX.audioClip;
        source.volume = soundFX.GetVolume();
        source.pitch = soundFX.pitch;
        source.loop = soundFX.loop;

        // The delay is turned into samples at 44100 per second, so 0.5 s becomes 22050 samples of
        // silence before playback.
        ulong delaySamples = (ulong) Mathf.RoundToInt(delay * 44100.0f);
        source.Play(delaySamples);

        if (add_source) {
            if (source.loop == false) {
                Instance.StartCoroutine(RemoveSourceWithDelay(
                    source_go, source, soundFX.audioClip.length / Mathf.Abs(source.pitch) + delay));
            }
            return source;
        } else
            return source;
    }


    /// <summary>
    /// Immediately stops the sound.
    /// </summary>
    /// <param name='soundFX'>
    /// Sound FX.
    /// </param>
    public static void StopSound(SFX soundFX)
    {
        if (Instance == null) // gone!
            return;
        // Pooled sources are kept for reuse: volume is zeroed and the clip cleared, so later clip
        // searches no longer match them.
        foreach (AudioSource anAudioSource in Instance.audioSources) {
            if (anAudioSource == null) continue;
            AudioSource s = anAudioSource.GetComponent<AudioSource>();
            if (s.clip == soundFX.audioClip && s != null) {
                s.volume = 0;
                s.clip = null;
            }
        }

        // Iterates a copy because matching temporary sources are removed from the list inside the
        // loop.
        foreach (AudioSource anAudioSource in Instance.m_added_audio_sources.ToArray()) {
            if (anAudioSource == null) continue;
            AudioSource s = anAudioSource.GetComponent<AudioSource>();
            if (s.clip == soundFX.audioClip && s != null) {
                s.volume = 0;
                Instance.m_added_audio_sources.Remove(s);
                Destroy(s.gameObject);
            }
        }
    }

    /// <summary>
    /// Immediately stops the sound.
    /// </summary>
    /// <param name='aClip'>
    /// A clip.
    /// </param>
    public static void StopSound(AudioClip aClip)
    {
        foreach (AudioSource anAudioSource in Instance.audioSources) {
            AudioSource s = anAudioSource.GetComponent<AudioSource>();
            if (s.clip == aClip) {
                s.volume = 0;
                s.clip = null;
            }
        }

        foreach (AudioSource anAudioSource in Instance.m_added_audio_sources.ToArray()) {
            AudioSource s = anAudioSource.GetComponent<AudioSource>();
            if (s.clip == aClip) {
                s.volume = 0;
                Instance.m_added_audio_sources.Remove(s);
                Destroy(s.gameObject);
            }
        }
    }


    private static AudioSource GetAudioSource()
    {
        foreach (AudioSource anAudioSource in Instance.audioSources) {
            AudioSource source = anAudioSource;
            if ( source.isPlaying)
                continue;
            return source;
        }
        return null;
    }

    /// <summary>
    /// Removing the source from the list before destroying its container keeps later searches from
    /// touching a destroyed source.
    /// </summary>
    private static IEnumerator RemoveSourceWithDelay(GameObject container, AudioSource audioSource,
        float delay)
    {
        yield return new WaitForSeconds(delay);
        Instance.m_added_audio_sources.Remove(audioSource);
        Destroy(container);
    }




    /// <summary>
    /// Volumes the down sound.
    /// </summary>
    /// <param name='soundFX'>
    /// Sound FX.
    /// </param>
    /// <param name='time'>
    /// Time.
    /// </param>
    public static void VolumeDownSound(SFX soundFX, float time = 1.0f)
    {
        Instance.StartCoroutine(Instance.VolumeDownRoutine(soundFX, time));
    }


    IEnumerator VolumeDownRoutine(SFX soundFX, float time)
    {
        // Only sources playing the clip when the fade starts are tweened to zero.
        List<AudioSource> sources = FindSourceWithClip(soundFX.audioClip);
        foreach (AudioSource aSource in sources) {
            iTween.AudioTo(aSource.gameObject, iTween.Hash(
                "volume", 0,
                "time", time));
        }
        // Waits the same time as the tween so the stop happens once the fade has reached silence.
        yield return new WaitForSeconds(time);
        StopSound(soundFX);
    }

    /// <summary>
    /// Finds the source with clip.
    /// </summary>
    /// <returns>
    /// The source with clip.
    /// </returns>
    /// <param name='clip'>
    /// Clip.
    /// </param>
    /// <param name='isPlaying'>
    /// Is playing.
    /// </param>
    List<AudioSource> FindSourceWithClip(AudioClip clip, bool isPlaying = true)
    {
        // Searches pooled and temporary sources alike; by default it keeps only those that are
        // currently playing the clip.
        var ret = new List<AudioSource>();
        foreach (AudioSource anAudioSource in Instance.audioSources) {
            AudioSource s = anAudioSource;
            if (s.clip == clip && s.isPlaying == isPlaying) {
                ret.Add(s);
            }
        }

        foreach (AudioSource anAudioSource in Instance.m_added_audio_sources) {
            AudioSource s = anAudioSource;
            if (s.clip == clip && s.isPlaying == isPlaying) {
                ret.Add(s);
            }
        }

        return ret;
    }

}
