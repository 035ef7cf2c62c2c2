/*
 * Holds serializable music and effect volume multipliers that the audio sources scale by, plus
 * fade-in and fade-out curves.
 */
using System;
using UnityEngine;


[Serializable]
public class AudioManagerSettings
{
    public float m_MusicVolume;
    public float m_SoundEffectsVolume;

    public AnimationCurve m_MusicFadeInCurve;

    public AnimationCurve m_MusicFadeOutCurve;
}
