using UnityEngine;
using Xunit;

public class BikeTests
{
	[Fact]
	public void RestartPutsEverySubsystemBackForANewRun()
	{
		Stage s = new Stage(true);
		ChunkSensor sensor = s.bike.GetComponent<ChunkSensor>();
		s.Drive(60f);
		s.pp.OnStumbling();
		s.cam.currentState = FollowerState.UsingNitro;
		// Entering the second chunk calls the helicopter in.
		EngineLoop.Run(3f);
		Assert.Same(s.cm.GetChunkAtIndex(1), sensor.m_currentChunk);
		Assert.True(s.ha.IsLive());
		s.bc.OnAccident();
		EngineLoop.Run(1f);
		Assert.True(Time.timeScale < 0.8f);
		Assert.True(s.crashMusic.isPlaying);
		Assert.False(s.snd.gameObject.activeSelf);

		s.reset.Reset();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(s.crashMusic.isPlaying);
		Assert.Equal(new Vector3(0, 0, 5), s.bike.transform.position);
		Assert.False(s.bike.GetComponent<TriggerCatcher>().IsPlayerCrashed());
		Assert.True(s.bc.enabled && s.snd.gameObject.activeSelf);
		Assert.False(s.ha.IsLive());
		Assert.Same(s.cm.GetChunkAtIndex(0), sensor.m_currentChunk);
		Assert.Equal(Vector3.zero, s.cm.GetChunkAtIndex(0).transform.position);
		// Camera and police reset after the bike, so they stand behind it where it starts again.
		Assert.Equal(FollowerState.Normal, s.cam.currentState);
		Assert.True(s.cam.enabled && s.pp.enabled);
		Stage.Near(-5f, s.cam.transform.position.z);
		Stage.Near(2f, s.pp.transform.position.z);
		EngineLoop.Run(1f);
		Stage.Near(1.2f, s.bike.transform.position.z - s.pp.transform.position.z);
	}

	[Fact]
	public void EngineSoundShiftsWithSpeedAndFakesGearsNearTheTopOfOne()
	{
		Stage s = new Stage();
		EngineLoop.Run(0.5f);
		// D, E and L loop; the wall sound waits.
		AudioSource[] a = s.snd.GetComponentsInChildren<AudioSource>();
		for (int i = 0; i < 3; i++)
		{
			Assert.True(a[i].isPlaying);
			Stage.Near(0.7f, a[i].pitch, 0.001f);
		}
		Assert.Equal(0f, a[0].volume);
		Stage.Near(0.801f, a[1].volume, 0.001f);
		Assert.Equal(1f, a[2].volume);
		Assert.False(a[3].isPlaying);
		// 28.6 puts the bike near the top of gear 10, pitch 1.75: the sound stops following speed.
		s.Drive(28.6f);
		EngineLoop.Run(1f);
		Assert.Equal(BikeSoundController.GearSoundSystem.m_Fake, s.snd.m_CurrentGearSoundSystem);
		s.Drive(15f);
		EngineLoop.Run(0.5f);
		Assert.Equal(BikeSoundController.GearSoundSystem.m_SpeedBased, s.snd.m_CurrentGearSoundSystem);
		Assert.Equal(6, s.snd.m_gear);
		Stage.Near(1.279f, a[1].pitch, 0.001f);
		s.snd.PlaySidewallCollisionSound();
		Assert.True(a[3].isPlaying);
	}
}
