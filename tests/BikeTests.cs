using UnityEngine;
using Xunit;

public class BikeTests
{
	[Fact]
	public void RestartPutsEverySubsystemBackForANewRun()
	{
		Stage s = new Stage(true);
		ChunkSensor sensor = s.bike.GetComponent<ChunkSensor>();
		Biped rider = s.bike.GetComponentsInChildren<Biped>()[0];
		UIController saveMe = s.bike.GetComponent<SaveMe>().m_saveMeUIController;
		s.Drive(216f);
		s.pp.OnStumbling();
		s.cam.currentState = FollowerState.UsingNitro;
		// Entering the second chunk calls the helicopter in.
		EngineLoop.Run(3f);
		Assert.Same(s.cm.GetChunkAtIndex(1), sensor.m_currentChunk);
		Assert.True(s.ha.IsLive());
		// A pole ahead crashes the bike.
		Stage.Box(Stage.Go("Pole", null, 0, 0, s.bike.transform.position.z + 3f), 1, false, false).tag = Tags.c_pole;
		EngineLoop.Run(1f);
		Assert.True(Time.timeScale < 0.8f);
		Assert.True(s.crashMusic.isPlaying);
		Assert.False(s.snd.gameObject.activeSelf);

		Assert.True(saveMe.gameObject.activeSelf);
		Assert.Null(rider.transform.parent);

		// The Restart button of the SaveMe screen: the screen goes, the level resets.
		GameObject.Find("UICentralisedProcessor").GetComponent<UICentralisedProcessor>().actionForButton(saveMe, new GameObject(ButtonsDB.cResult_Restart));
		Assert.False(saveMe.gameObject.activeSelf);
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
		// The rider sits on the bike again, its bones kinematic.
		Assert.Same(s.bike.transform, rider.transform.parent);
		Assert.Equal(Vector3.zero, rider.transform.localPosition);
		Assert.True(rider.m_ragdollHierarchy[0].rigidbody.isKinematic);
		EngineLoop.Run(1f);
		Stage.Near(1.2f, s.bike.transform.position.z - s.pp.transform.position.z);
		// The game music starts again: the opening track, then the looping one.
		Assert.True(GameObject.Find(AudioLibrary.c_Bg_InitialBgMusic).audio.isPlaying);
		s.Drive(216f);
		EngineLoop.Run(0.5f);
		Assert.True(GameObject.Find(AudioLibrary.c_Bg_Music_High).audio.isPlaying);
		// The second run's first chunk exit loads a chunk ahead: the chunk the sensor last left
		// stays out of the new start chunks.
		EngineLoop.Run(1.5f);
		Assert.Equal(4, s.cm.GetChunkAtIndex(4).chunkRunningIndex);
	}

	[Fact]
	public void ATouchOnTheLeftHalfOfTheScreenSteersLeftNoFurtherThanTheOuterLaneAndTheBikeKeepsItsPlaceThroughBends()
	{
		Stage s = new Stage(true, true);
		Transform b = s.bike.transform;
		// In touch mode the tilt does not steer.
		PlayerPrefs.SetInt(Constants.kPreference_UseTouch, 1);
		s.Drive(36f);
		Stage.Steer(10, 1, 15);
		float x = b.position.x;
		Stage.Steer(0, 1, 45);
		Stage.Near(15f, b.position.z, 0.2f);
		// Not steered, it keeps that place across the road through the S-bend.
		while (b.position.z < 95) Stage.Steer(0, 1, 1);
		Stage.Near(x, b.position.x, 0.05f);
		// Held, it stops at the outer lane, through the join to the next chunk too.
		float least = x;
		while (b.position.z < 110)
		{
			Stage.Steer(10, 1, 1);
			least = Mathf.Min(least, b.position.x);
		}
		Assert.Equal(-4f, least, 3);
		Assert.Equal(-4f, b.position.x, 3);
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
		// 103 km/h (28.6 m/s) puts the bike near the top of gear 10, pitch 1.75: the sound stops following speed.
		s.Drive(103f);
		EngineLoop.Run(1f);
		Assert.Equal(BikeSoundController.GearSoundSystem.m_Fake, s.snd.m_CurrentGearSoundSystem);
		s.Drive(54f);
		EngineLoop.Run(0.5f);
		Assert.Equal(BikeSoundController.GearSoundSystem.m_SpeedBased, s.snd.m_CurrentGearSoundSystem);
		Assert.Equal(6, s.snd.m_gear);
		Stage.Near(1.279f, a[1].pitch, 0.001f);
		// The bike's wall sensor touches a wall: the scrape sounds.
		GameObject sensor = Stage.Go("WallSensor", s.bike.transform);
		Stage.Box(sensor, 1, true, false);
		sensor.AddComponent<WallSensor>().bc = s.bc;
		Stage.Box(Stage.Go("Wall", null, 0.8f, 0, s.bike.transform.position.z + 1f), 1, false, false).tag = Tags.wall;
		EngineLoop.Run(0.1f);
		Assert.True(a[3].isPlaying);
		// Brought to the foreground, the sound eases from 5 behind the bike to 2 behind.
		s.snd.TakeBikeSoundToForeGround();
		EngineLoop.Run(3f);
		Assert.InRange(a[0].transform.localPosition.z, -2f, -1.9f);
	}
}
