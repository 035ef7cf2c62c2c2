/*
 * Wraps the AudioSource on the same GameObject so the audio manager can play, mute, rescale and
 * fade it. Start picks up that source, takes the clip name as the source name, applies looping,
 * registers with AudioManager.SharedInstance and optionally plays. Initialize then records the
 * source's own volume as a base and scales it by the global music or effect setting. Every other
 * member reads m_Source, which is assigned only in Start, so they need Start to have run first. A
 * fade coroutine moves Volume along a curve, and starting a fade cancels any fade still running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioSourceComponent : MonoBehaviour
{
    //Fields

    public enum Audiotype
    {
        Music,
        Sfx,
    };
    public Audiotype m_SourceType;
    public bool m_Loop;
    public bool m_CanMute;
    public bool m_PlayOnStart;
    [HideInInspector]
    public string m_SourceName;

    AudioSource m_Source;

    /// <summary>
    /// Unscaled base volume. UpdateVolume multiplies this, not the live volume, so repeated calls
    /// do not compound: base 0.8 with music volume 0.5 gives 0.4 each time.
    /// </summary>
    float m_Volume;


    //Properties
    public float Volume
    {
        set { m_Source.volume = Mathf.Clamp(value, 0, 1); }
        get { return m_Source.volume; }
    }

    void Start()
    {
        m_Source = this.gameObject.GetComponent<AudioSource>();

        if (m_Source.clip)
            m_SourceName = m_Source.clip.name;
        m_Source.loop = m_Loop;
        AudioManager.SharedInstance.RegisterAudioSource(this);

        if(m_PlayOnStart)
            m_Source.Play();
    }

    public void Initialize()
    {
        m_Volume = m_Source.volume;
        UpdateVolume();
    }

    public void UpdateVolume()
    {
        // Only the two Audiotype values exist; each is scaled by its own settings multiplier.
        if (m_SourceType == Audiotype.Music)
        {
            m_Source.volume = Mathf.Clamp((m_Volume * AudioManager.SharedInstance.m_Settings.m_MusicVolume), 0, 1);
        }
        else if (m_SourceType == Audiotype.Sfx)
        {
            m_Source.volume = Mathf.Clamp((m_Volume * AudioManager.SharedInstance.m_Settings.m_SoundEffectsVolume), 0, 1);
        }
    }

    public void PlayAudio(Vector3? position)
    {
        // A null position leaves the object where it is.
        if (position != null)
            this.gameObject.transform.position = position.Value;
        m_Source.Play();
    }

    public void StopAudio()
    {
        m_Source.Stop();
    }


    public void SetVolume(float volume)
    {
        m_Source.volume = Mathf.Clamp(volume, 0, 1);
    }

    public bool IsPlaying()
    {
        return m_Source.isPlaying;
    }

    public void MuteAudio()
    {
        // Sources with m_CanMute false ignore mute requests, while UnMuteAudio always unmutes.
        if (m_CanMute)
            m_Source.mute = true;
    }

    public void UnMuteAudio()
    {
        m_Source.mute = false;
    }

    public void FadeInAudio(AnimationCurve curve)
    {
        // Cancelling first keeps two fades from driving the volume at once.
        StopAllCoroutines();
        StartCoroutine(FadeInAudioRoutine(curve));
    }

    public void FadeoutAudio(AnimationCurve curve)
    {
        StopAllCoroutines();
        StartCoroutine(FadeOutAudioRoutine(curve));
    }

    IEnumerator FadeInAudioRoutine(AnimationCurve curve)
    {
        // Time since the fade began is the curve's time axis. The loop runs until the volume
        // reaches the value of the last key.
        Volume = curve.keys[0].value;

        float currentIme = Time.time;
        float endkey = curve.keys[curve.length - 1].value;

        while (Volume < endkey)
        {
            Volume = curve.Evaluate(Time.time - currentIme);
            yield return null;
        }
        yield break;
    }

    IEnumerator FadeOutAudioRoutine(AnimationCurve curve)
    {
        Volume = curve.keys[0].value;

        float currentIme = Time.time;
        float endkey = curve.keys[curve.length - 1].value;

        while (Volume > endkey)
        {
            Volume = curve.Evaluate(Time.time - currentIme);
            yield return null;
        }

        // After a fade-out, playback stops rather than continuing silently.
        StopAudio();

        yield return null;
    }
}
