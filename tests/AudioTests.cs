using UnityEngine;
using Xunit;
using static UIPartsTests;
using Kind = AudioSourceComponent.Audiotype;

// Music and sound: AudioManager and its AudioSourceComponents, as a scene holds them.
public class AudioTests
{
	static AudioManager Manager(float music, float sfx)
	{
		PlayerPrefs.SetFloat("MUSICVOLUME", music);
		PlayerPrefs.SetFloat("SFXVOLUME", sfx);
		return Make<AudioManager>("AudioManager", null, a => {
			a.m_CurrentScene = AudioManager.eScene.Invalid;
			a.m_Settings.m_MusicFadeInCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
			a.m_Settings.m_MusicFadeOutCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
		});
	}

	// A source whose clip, named as the sound, lasts the given seconds.
	static AudioSourceComponent Source(string clip, float seconds, Kind kind = Kind.Music, float volume = 1, bool playOnStart = false)
	{
		return Make<AudioSourceComponent>(clip, AudioManager.SharedInstance.transform, s => {
			AudioSource a = s.gameObject.AddComponent<AudioSource>();
			a.playOnAwake = false; a.volume = volume;
			a.clip = AudioClip.Create(clip, (int)(seconds * 1000), 1, 1000, false, false);
			s.m_SourceType = kind; s.m_PlayOnStart = s.m_Loop = playOnStart;
		});
	}

	static string Playing()
	{
		return string.Join(",", AudioManager.SharedInstance.m_AudioSources.FindAll(s => s.IsPlaying()).ConvertAll(s => s.m_SourceName));
	}

	[Fact]
	public void SavedVolumes_ScaleEachSourceByItsKind()
	{
		EngineLoop.Clear();
		AudioManager am = Manager(0.5f, 0.25f);
		AudioSourceComponent music = Source("MenuBg", 10, Kind.Music, 0.8f, true), button = Source("Button", 1, Kind.Sfx, 0.8f);
		EngineLoop.Frame(0.02f);
		Assert.Equal(0.4f, music.Volume, 4);
		Assert.Equal(0.2f, button.Volume, 4);
		Assert.Equal("MenuBg", Playing());
		Assert.True(music.audio.loop);

		am.MusicVolume = 2;
		Assert.Equal(0.8f, music.Volume, 4);
		Assert.Equal(0.2f, button.Volume, 4);
	}

	// Only the first launch, in the menus, before the flag is set, resets the volumes to full.
	[Theory]
	[InlineData(1, "UI", 0)]
	[InlineData(0, "Game", 0)]
	[InlineData(0, "UI", 1)]
	public void SavedVolumes_AreKeptOutsideTheFirstMenuLaunch(int launchesBefore, string level, int flagged)
	{
		EngineLoop.Clear();
		Application.LoadLevel(level);
		EngineLoop.Frame(0.02f);
		PlayerPrefs.SetInt(Constants.kPreference_LaunchCount, launchesBefore);
		PlayerPrefs.SetInt("FIRSTLUANCH", flagged);
		AudioManager am = Manager(0.3f, 0f);
		Assert.Equal(0.3f, am.MusicVolume);
		Assert.Equal(0f, am.SoundEffectsVolume);
	}

	[Fact]
	public void PlayByName_PlacesTheSound_AndMuteSparesUnmutableSources()
	{
		EngineLoop.Clear();
		AudioManager am = Manager(1, 1);
		AudioSourceComponent hit = Source("NearMiss", 1, Kind.Sfx), powerup = Source("Powerup", 1, Kind.Sfx);
		hit.m_CanMute = true;
		EngineLoop.Frame(0.02f);
		am.PlayAudio("NearMiss", new Vector3(1, 2, 3));
		am.PlayAudio("Powerup", null);
		Assert.Equal(new Vector3(1, 2, 3), hit.transform.position);
		Assert.Equal("NearMiss,Powerup", Playing());

		hit.MuteAudio();
		powerup.MuteAudio();
		Assert.True(hit.audio.mute);
		Assert.False(powerup.audio.mute);
		powerup.audio.mute = true;
		hit.UnMuteAudio();
		powerup.UnMuteAudio();
		Assert.False(hit.audio.mute);
		Assert.False(powerup.audio.mute);
	}

	[Fact]
	public void GameMusic_FollowsTheSceneSequence()
	{
		EngineLoop.Clear();
		AudioManager am = Manager(1, 1);
		Source("InitialBackgroundMusic", 1); Source("BgScore_High", 2);
		Source("CrashScene_Bg_Score", 9); Source("ResultScreenMusic", 9); Source("Button", 9, Kind.Sfx);
		EngineLoop.Frame(0.02f);

		am.OnEnteringGameScene();
		EngineLoop.Frame(0.02f);
		Assert.Equal("InitialBackgroundMusic", Playing());
		// The high score follows the opening track; neither starts again in the same round.
		EngineLoop.Run(1.1f);
		Assert.Equal("BgScore_High", Playing());
		EngineLoop.Run(2.5f);
		Assert.Equal("", Playing());

		// A crash swaps the music for its own track and leaves the effects playing.
		am.PlayAudio("Button", null);
		am.OnCrash();
		EngineLoop.Run(1);
		Assert.Equal("CrashScene_Bg_Score,Button", Playing());
		am.OnEnteringGameScene();
		EngineLoop.Run(1);
		Assert.Equal("Button", Playing());

		// A reset stops everything and lets the round's tracks start again.
		am.ResetComponent();
		EngineLoop.Frame(0.02f);
		Assert.Equal("", Playing());
		am.OnEnteringGameScene();
		EngineLoop.Frame(0.02f);
		Assert.Equal("InitialBackgroundMusic", Playing());
		am.OnEnteringResultScreen();
		EngineLoop.Frame(0.02f);
		Assert.Equal("ResultScreenMusic", Playing());
	}

	[Fact]
	public void BlendedMusic_FadesTheOldTrackOutAndTheNewOneInToTheMusicVolume()
	{
		EngineLoop.Clear();
		AudioManager am = Manager(0.5f, 1);
		AudioSourceComponent menu = Source("MenuBg", 9), low = Source("BgScore_Low", 9);
		Source("Button", 9, Kind.Sfx);
		EngineLoop.Frame(0.02f);
		am.PlayAudio("MenuBg", null);
		am.PlayAudio("Button", null);
		am.PlayAudioWithBlend("BgScore_Low", null);
		EngineLoop.Run(0.5f);
		Assert.Equal(0.25f, menu.Volume, 2);
		Assert.Equal(0.25f, low.Volume, 2);

		// The old track stops once faded out; the new fade ends at the music volume and lets go.
		EngineLoop.Run(0.6f);
		Assert.Equal("BgScore_Low,Button", Playing());
		Assert.Equal(0.5f, low.Volume);
		low.SetVolume(0.1f);
		EngineLoop.Run(0.5f);
		Assert.Equal(0.1f, low.Volume);
	}
}
