/*
 * Drives the scene music and sound effects by looking up registered AudioSourceComponent objects
 * by source name. Awake publishes the instance as SharedInstance and loads the saved volumes from
 * PlayerPrefs. Each volume setter clamps its value into the settings and refreshes the sources of
 * its type. Update polls the current scene every frame and starts each scene's music once, caching
 * the source it found. ResetComponent clears those caches so the music can start again. The fade
 * curves are rebuilt from the first curves seen whenever the music volume changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
public class AudioManager : MonoBehaviour
{
	public enum eScene
	{
		Invalid = 0,
		Menu = 1,
		Game = 2,
		Result = 3,
	}

	public AudioManagerSettings m_Settings;

	public static AudioManager SharedInstance;

	public List<AudioSourceComponent> m_AudioSources;

	private bool m_PlayingBgMusic;
	public eScene m_CurrentScene = eScene.Game;
	private AudioSourceComponent m_initialGameMusicSource;
	private AudioSourceComponent m_gameSceneMusicHigh;
	private AudioSourceComponent m_resultSceneMusic;
	// The fade curves as first given: each volume scales these, not the curves it scaled before.
	private AnimationCurve m_givenFadeInCurve;
	private AnimationCurve m_givenFadeOutCurve;
	public float MusicVolume
	{
		get
		{
			return SharedInstance.m_Settings.m_MusicVolume;
		}
		set
		{
			SharedInstance.m_Settings.m_MusicVolume = Mathf.Clamp(value, 0, 1.0f);
			SharedInstance.UpdateAllMusicSources();
			SetFadeInCurve(value);
			SetFadeOutCurve(value);
		}
	}

	public float SoundEffectsVolume
	{
		get
		{
			return SharedInstance.m_Settings.m_SoundEffectsVolume;
		}
		set
		{
			SharedInstance.m_Settings.m_SoundEffectsVolume = Mathf.Clamp(value, 0, 1.0f);
			SharedInstance.UpdateAllSFXSources();
		}
	}

	// Use this for initialization
	void Awake()
	{
		SharedInstance = this;

		int gamesPlayed = ControlSystem.SharedInstance().getTotalGamesPlayed();
		// On a first launch into the UI scene, both volumes are set to full and the flag is set,
		// so this runs only once.
		if (PlayerPrefs.GetInt("lnchCount") == 1 && Application.loadedLevelName == "UI" && PlayerPrefs.GetInt("FIRSTLUANCH") == 0)
		{
			PlayerPrefs.SetFloat("MUSICVOLUME", 1f);
			PlayerPrefs.SetFloat("SFXVOLUME", 1f);
			PlayerPrefs.SetInt("FIRSTLUANCH", 1) ;
			PlayerPrefs.Save();
		}

		// A key that was never saved reads as 0, and the setters clamp the value to 0..1.
		MusicVolume = PlayerPrefs.GetFloat("MUSICVOLUME");
		SoundEffectsVolume = PlayerPrefs.GetFloat("SFXVOLUME");
	}

	#region Properties
	#endregion

	private void Start()
	{
		// Applies the stored music volume again after all Awake calls, which refreshes the music
		// sources and fade curves.
		MusicVolume = SharedInstance.m_Settings.m_MusicVolume;
	}
	void Update()
	{
		if (m_CurrentScene == eScene.Game)
		{
			// The source is cached once found, so the intro track is started only once per reset.
			if(m_initialGameMusicSource == null)
			{
				m_initialGameMusicSource = m_AudioSources.Find( a => a.m_SourceName == "InitialBackgroundMusic" );
				m_initialGameMusicSource.PlayAudio(null);
			}
			
			

			// The high score track starts only after the intro track has stopped, and its cached
			// reference keeps it from restarting.
			if (m_initialGameMusicSource.IsPlaying() == false)
			{

				if(m_gameSceneMusicHigh==null)
				{
					m_gameSceneMusicHigh = m_AudioSources.Find( a => a.m_SourceName == "BgScore_High" );
					m_gameSceneMusicHigh.PlayAudio(null);
				}
				
			}
		}
		else if(m_CurrentScene == eScene.Result)
		{
			if(m_resultSceneMusic == null)
			{
				m_resultSceneMusic = m_AudioSources.Find( a => a.m_SourceName == "ResultScreenMusic" );
				m_resultSceneMusic.PlayAudio(null);
			}
			
		}
	}

	/// <summary>
	/// Setting the scene to Invalid stops Update from starting any music until an entry method sets
	/// a scene.
	/// </summary>
	public void ResetComponent ()
	{
		StopAllAudioSources();
		m_initialGameMusicSource = null;
		m_gameSceneMusicHigh = null;
		m_resultSceneMusic = null;
		m_CurrentScene = AudioManager.eScene.Invalid;
	}

	#region Methods
	public void OnEnteringGameScene()
	{
		m_CurrentScene = eScene.Game;
		// The cached sources are kept here, so Update starts a track again only if ResetComponent
		// has cleared its cache.
		StopAllMusicSounds();
	}

	public void OnEnteringResultScreen()
	{
		m_CurrentScene = eScene.Result;
		StopAllMusicSounds();
	}

	public void OnCrash()
	{
		// Invalid keeps Update from restarting scene music over the crash score.
		m_CurrentScene = eScene.Invalid;
		StopAllMusicSounds();
		PlayAudio("CrashScene_Bg_Score", null);
	}

	public void OnDestroy()
	{
		SharedInstance = null;
	}

	public void UpdateAllMusicSources()
	{
		foreach (AudioSourceComponent source in m_AudioSources)
		{
			if (source.m_SourceType == AudioSourceComponent.Audiotype.Music)
			{
				source.UpdateVolume();
			}
		}
	}

	public void UpdateAllSFXSources()
	{
		foreach (AudioSourceComponent source in m_AudioSources)
		{
			if (source.m_SourceType == AudioSourceComponent.Audiotype.Sfx)
			{
				source.UpdateVolume();
			}
		}
	}

	public void StopAllAudioSources()
	{
		var sourceCount = m_AudioSources.Count;
		for (int index = 0; index < sourceCount; index++)
		{
			AudioSourceComponent audiosource = m_AudioSources[index];
			audiosource.StopAudio();
		}
	}

	/// <summary>
	/// Only the first and last keys of the given curve are used. The last key's value becomes the
	/// volume, and both tangents are scaled by it. For example, with given keys (0,0) and (1,1) and
	/// a volume of 0.5, the new curve ends at 0.5 and its slopes are halved.
	/// </summary>
	public void SetFadeInCurve(float musicVoume)
	{
		if (m_givenFadeInCurve == null) m_givenFadeInCurve = SharedInstance.m_Settings.m_MusicFadeInCurve;
		AnimationCurve curve = m_givenFadeInCurve;
		Keyframe[] keys = new Keyframe[curve.length];
		keys[0] = curve[0];
		keys[1] = curve[curve.length - 1];
		keys[1].value = Mathf.Clamp(musicVoume, 0, 1.0f);
		keys[0].outTangent = curve[0].outTangent * (musicVoume);
		keys[1].inTangent = curve[1].inTangent * (musicVoume);
		SharedInstance.m_Settings.m_MusicFadeInCurve = new AnimationCurve(keys);
	}

	/// <summary>
	/// Mirrors SetFadeInCurve, but here the volume sets the value of the first key, so the fade
	/// starts from the current level.
	/// </summary>
	public void SetFadeOutCurve(float musicVoume)
	{
		if (m_givenFadeOutCurve == null) m_givenFadeOutCurve = SharedInstance.m_Settings.m_MusicFadeOutCurve;
		AnimationCurve curve = m_givenFadeOutCurve;
		Keyframe[] keys = new Keyframe[curve.length];
		keys[0] = curve[0];
		keys[0].value = Mathf.Clamp(musicVoume, 0, 1.0f);
		keys[1] = curve[curve.length - 1];
		keys[0].outTangent = curve[0].outTangent * (musicVoume);
		keys[1].inTangent = curve[1].inTangent * (musicVoume);
		SharedInstance.m_Settings.m_MusicFadeOutCurve = new AnimationCurve(keys);
	}

	public void StopAllMusicSounds()
	{
		foreach (AudioSourceComponent source in m_AudioSources)
		{
			if (source.m_SourceType == AudioSourceComponent.Audiotype.Music)
			{
				source.StopAudio();
			}
		}
	}

	public void PlayAudio(string SoundName, Vector3? position)
	{
		AudioSourceComponent audioSource = m_AudioSources.Find(a => a.m_SourceName == SoundName);
		audioSource.PlayAudio(position);
	}

	/// <summary>
	/// Every music source that is playing fades out, including the named one if it is already
	/// playing. The named source then starts and fades in.
	/// </summary>
	public void PlayAudioWithBlend(string SoundName, Vector3? position)
	{
		AudioSourceComponent audioSource = m_AudioSources.Find(a => a.m_SourceName == SoundName);
		foreach (AudioSourceComponent source in m_AudioSources)
		{
			if (source.m_SourceType == AudioSourceComponent.Audiotype.Music && source.IsPlaying())
			{
				source.FadeoutAudio(SharedInstance.m_Settings.m_MusicFadeOutCurve);
			}
		}
		audioSource.PlayAudio(position);
		audioSource.FadeInAudio(SharedInstance.m_Settings.m_MusicFadeInCurve);
	}

	public void RegisterAudioSource(AudioSourceComponent audiosource)
	{
		// The source is added before it is initialised, so it is already in the list when
		// Initialize runs.
		m_AudioSources.Add(audiosource);
		audiosource.Initialize();
	}

	public void UnRegisterAudioSource(AudioSourceComponent audiosource)
	{
		m_AudioSources.Remove(audiosource);
	}
	#endregion
}
