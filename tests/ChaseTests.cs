using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The game scene as the level holds it, laid out in code and wired as the Inspector would: the
// bike, its track, the camera, the police, the helicopter, the audio, the crash screen and the
// restart. The bike stands at z 5 of a straight track along +z.
class Stage
{
	public GameObject bike;
	public BikeController bc;
	public BikeSoundController snd;
	public BikeFollower cam;
	public PolicePatrol pp;
	public HelicopterAttack ha;
	public CHeli heli;
	public CChunkManager cm;
	public AudioManager am;
	public AudioSource crashMusic;
	public ResetLevel reset;
	public UICentralisedProcessor ucp;
	public CollectEffect collect;

	public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}
	// Components added to it wake when it is switched on, after their fields are set.
	public static GameObject Off(string name, Transform parent = null)
	{
		GameObject g = Go(name, parent);
		g.SetActive(false);
		return g;
	}
	public static BoxCollider Box(GameObject g, float size, bool trigger, bool kinematicBody)
	{
		BoxCollider b = g.AddComponent<BoxCollider>();
		b.size = Vector3.one * size;
		b.isTrigger = trigger;
		if (kinematicBody) g.AddComponent<Rigidbody>().isKinematic = true;
		return b;
	}
	public static AudioClip Clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false, false); }
	static GameObject Prefab<T>(string name) where T : Component
	{
		GameObject p = GameObject.CreatePrefab(name);
		p.AddComponent<T>();
		return p;
	}
	// A chunk 100 long: five lanes 2 apart with a waypoint every 10 along z, its placement markers
	// and, when asked, its enter and exit triggers. A bent one is an S-bend: its lanes turn 20
	// degrees right at z 30, back at 50, left at 60 and back at 80, and stay 2 apart across.
	static readonly float[] s_bend = { 0, 0, 0, 20, 20, 0, -20, -20, 0, 0, 0 };
	static GameObject ChunkPrefab(bool triggers, bool bent)
	{
		GameObject c = GameObject.CreatePrefab("Chunk");
		CChunk ch = c.AddComponent<CChunk>();
		ch.m_lanes = new GameObject[5];
		for (int i = 0; i < 5; i++) ch.m_lanes[i] = Go("Lane" + i, c.transform);
		float x = 0;
		for (int p = 0; p <= 10; p++)
		{
			float a = bent ? s_bend[Mathf.Max(p - 1, 0)] : 0, b = bent ? s_bend[p] : 0;
			Vector3 across = Quaternion.Euler(0, (a + b) / 2, 0) * Vector3.right * 2 / Mathf.Cos((b - a) / 2 * Mathf.Deg2Rad);
			for (int i = 0; i < 5; i++) Go("P" + p, ch.m_lanes[i].transform, x + across.x * (i - 2), 0, p * 10 + across.z * (i - 2));
			x += 10 * Mathf.Tan(b * Mathf.Deg2Rad);
		}
		ch.m_PlacementMarkers = new[] { Go("Start", c.transform), Go("End", c.transform, 0, 0, 100), Go("PostEnd", c.transform, 0, 0, 90) };
		if (triggers)
		{
			// Each across the road.
			BoxCollider enter = Box(Go("Enter", c.transform, 0, 0, 1), 2, true, false), exit = Box(Go("Exit", c.transform, 0, 0, 99), 2, true, false);
			enter.tag = Tags.c_ChunkEnterTrigger;
			exit.tag = Tags.c_ChunkExitTrigger;
			enter.size = exit.size = new Vector3(10, 2, 2);
		}
		return c;
	}

	public Stage(bool triggers = false, bool bent = false)
	{
		EngineLoop.Clear();
		Random.seed = 5;
		GameController gc = Go("GameController").AddComponent<GameController>();

		PlayerPrefs.SetFloat("SFXVOLUME", 1f);
		GameObject a = Off("AudioManager");
		am = a.AddComponent<AudioManager>();
		am.m_Settings.m_MusicFadeInCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		am.m_Settings.m_MusicFadeOutCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
		am.m_CurrentScene = AudioManager.eScene.Invalid;
		a.SetActive(true);
		// The game music, the crash track last.
		foreach (string track in new[] { AudioLibrary.c_Bg_InitialBgMusic, AudioLibrary.c_Bg_Music_High, "CrashScene_Bg_Score" })
		{
			GameObject m = Go(track);
			crashMusic = m.AddComponent<AudioSource>();
			crashMusic.clip = Clip(track);
			m.AddComponent<AudioSourceComponent>();
		}

		ucp = Go("UICentralisedProcessor").AddComponent<UICentralisedProcessor>();
		GameObject inGame = Go("InGameScreen");
		InGameUIController igc = inGame.AddComponent<InGameUIController>();
		GameObject n = Go("Notice", inGame.transform);
		igc.m_notification = n.AddComponent<ObjectiveNotification>();
		igc.m_notification.m_objectiveText = n.AddComponent<TextMesh>();
		(igc.m_notification.m_Animation = n.AddComponent<Animation>()).AddClip(new AnimationClip("ObjectiveNotification", 1f), "ObjectiveNotification");
		ucp.m_ingameScreenUIController = igc;
		// The in-game power-ups, switched off.
		ucp.m_shield = Off("Shield");
		Box(ucp.m_shield, 2, true, true);
		ucp.m_shield.AddComponent<Shield>();
		ucp.m_sonic = Off("Sonic");

		GameObject t = Off("ChunkManager");
		cm = t.AddComponent<CChunkManager>();
		cm.m_chunkPrefabs = new[] { ChunkPrefab(triggers, bent) };
		cm.m_propSetPrefabs = new[] { Prefab<CPropSet>("Props") };
		cm.m_trackElementSetPrefabs = new[] { Prefab<CTrackElementSet>("Elements") };
		t.SetActive(true);

		GameObject h = Off("Helicopter");
		h.AddComponent<AudioSource>();
		heli = h.AddComponent<CHeli>();
		heli.m_topRotar = Go("Rotor", h.transform);
		heli.m_bomb = Go("Bomb", h.transform, 0, -1);
		heli.m_bomb.AddComponent<Bomb>();
		heli.m_bomb.AddComponent<Rigidbody>().isKinematic = true;
		heli.m_rocket = Go("Rocket", h.transform, 0, -1);
		heli.m_rocket.AddComponent<Rigidbody>().isKinematic = true;
		heli.m_bombGlow = Go("BombGlow", h.transform);
		heli.m_rocketGlow = Go("RocketGlow", h.transform);
		heli.m_rocketFire = Go("RocketFire", h.transform);
		heli.m_rocketTarget = Go("RocketTarget", h.transform);
		heli.m_explosion = Go("Explosion", h.transform);
		heli.m_explosion.AddComponent<ParticleSystem>();
		heli.m_explosion.AddComponent<AudioSource>();
		heli.m_heightRange = new Vector2(5, 15);
		heli.m_dropDownSpeed = heli.m_goUpSpeed = 10;
		heli.m_attackWaitTimeBomb = heli.m_attackWaitTimeRocket = heli.m_postAttackWaitTime = heli.m_rockectTargetLaneChangeInterval = new Vector2(1, 1);
		heli.m_rocketSpeed = 20;
		h.SetActive(true);
		GameObject hg = Off("HelicopterAttack");
		ha = hg.AddComponent<HelicopterAttack>();
		ha.m_helicopter = h;
		hg.SetActive(true);

		GameObject p = Go("PolicePatrol");
		pp = p.AddComponent<PolicePatrol>();
		pp.m_patrolVehicles = new[] { Go("Ali", p.transform, -0.5f).transform, Go("Jai", p.transform, 0.5f).transform };
		foreach (Transform v in pp.m_patrolVehicles) v.gameObject.AddComponent<PatrolVehicle>();

		GameObject c = Go("Main Camera");
		c.tag = Tags.c_mainCamera;
		cam = c.AddComponent<BikeFollower>();
		cam.m_CameraUsedToFollowBike = c.AddComponent<Camera>();
		cam.m_MinDistanceAwayFromTargetBy = 4;
		cam.m_FollowerIsAboveFromTargetBy = 2;
		cam.m_extraDistanceOnUsingNitro = 3;

		bike = Off("Bike");
		bike.tag = Tags.c_Player;
		bike.transform.position = new Vector3(0, 0, 5);
		bike.AddComponent<Rigidbody>();
		// No road here to rest on: the bike does not fall.
		bike.rigidbody.useGravity = false;
		Box(bike, 1, true, false);
		bc = bike.AddComponent<BikeController>();
		// The bike holds the speed a test gives it.
		bc.m_acceleration = 0;
		bc.m_wheelFL = Go("WheelFL", bike.transform, 0, 0, 0.8f).AddComponent<WheelCollider>();
		bc.m_bikeFollower = cam;
		// The coin magnet, switched off, a body of its own so that what it touches does not reach the
		// bike; and the effect played on a pickup.
		bc.m_magnet = Off("Magnet", bike.transform);
		bc.m_magnet.tag = Tags.c_magnet;
		Box(bc.m_magnet, 10, true, true);
		bc.m_magnet.AddComponent<Magnet>();
		GameObject fx = Go("Collect", bike.transform);
		Animation anim = fx.AddComponent<Animation>();
		anim.clip = new AnimationClip("Collect", 1f);
		anim.AddClip(anim.clip, "Collect");
		collect = fx.AddComponent<CollectEffect>();
		collect.m_bikeTransform = bike.transform;
		BikeEssentialComponents e = new BikeEssentialComponents { m_GameObjectRef = bike, m_TransformRef = bike.transform, m_BikeControllerRef = bc };
		e.m_TriggerCatcherRef = bike.AddComponent<TriggerCatcher>();
		e.m_TriggerCatcherRef.m_collectEffect = collect;
		e.m_SaveMeRef = bike.AddComponent<SaveMe>();
		e.m_SaveMeRef.m_saveMeUIController = Off("SaveMeScreen").AddComponent<UIController>();
		e.m_CrashControllerRef = bike.AddComponent<CrashSceneController>();
		e.m_ChunckSensorRef = bike.AddComponent<ChunkSensor>();
		GameObject rider = Go("Aamir", bike.transform);
		rider.AddComponent<Biped>().m_ragdollHierarchy = new[] { Go("Pelvis", rider.transform).transform };
		snd = Go("EngineSound", bike.transform).AddComponent<BikeSoundController>();
		snd.m_BikeController = bc;
		snd.m_D = Clip("D");
		snd.m_E = Clip("E");
		snd.m_L = Clip("L");
		snd.m_WallCollision = Clip("Wall");
		snd.m_WallCollision_Volume = 1;
		bc.m_bikesound = snd;
		bike.SetActive(true);
		gc.m_bikes = new[] { e };

		reset = Go("ResetLevel").AddComponent<ResetLevel>();
		reset.m_AudioManagerRef = am;
		reset.m_ChunkManagerRef = cm;
		reset.m_GameControllerRef = gc;
		reset.m_HelicopterAttackComponentRef = ha;
		reset.m_bikeFollowerComponentRef = cam;
		reset.m_policePatrolComponentRef = pp;
	}

	public void Drive(float speed) { bc.m_currentSpeed = speed; }
	// Frames of a touch at touchX (none at 0) and a tilt.
	public static void Steer(float touchX, float tilt, int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			if (touchX > 0) Input.SetTouches(new Touch { position = new Vector2(touchX, 300) });
			Input.SetAcceleration(tilt * Vector3.right);
			EngineLoop.Frame(1f / 60f);
		}
	}

	public static void Near(float expected, float actual, float tolerance = 0.02f)
	{
		Assert.InRange(actual, expected - tolerance, expected + tolerance);
	}
}

public class ChaseTests
{
	[Fact]
	public void CameraBacksOffWithSpeedNitroAndJumpAndHoldsWhileRelaxing()
	{
		Stage s = new Stage();
		Transform c = s.cam.transform, b = s.bike.transform;
		Camera view = s.cam.m_CameraUsedToFollowBike;
		EngineLoop.Run(3f);
		// Standing still: farthest back, narrowest view.
		Stage.Near(10f, b.position.z - c.position.z);
		Stage.Near(2.76f, c.position.y - b.position.y);
		Stage.Near(40f, view.fieldOfView);
		s.Drive(60f);
		EngineLoop.Run(3f);
		Stage.Near(4f, b.position.z - c.position.z);
		Stage.Near(65f, view.fieldOfView);
		s.cam.currentState = FollowerState.UsingNitro;
		EngineLoop.Run(3f);
		Stage.Near(7f, b.position.z - c.position.z);
		Stage.Near(2.66f, c.position.y - b.position.y);
		s.cam.JumpStuntState(true);
		EngineLoop.Run(3f);
		Stage.Near(3.76f, c.position.y - b.position.y);
		s.cam.JumpStuntState(false);
		EngineLoop.Run(0.3f);
		Assert.Equal(FollowerState.JumpingStuntToNormal, s.cam.currentState);
		Assert.True(c.position.y - b.position.y < 3f);
		EngineLoop.Run(0.3f);
		Assert.Equal(FollowerState.Normal, s.cam.currentState);
		s.cam.StartedRelaxationEffect();
		Vector3 held = c.position;
		EngineLoop.Run(1f);
		Assert.Equal(held, c.position);
		s.cam.FinshedRelaxationEffect();
		EngineLoop.Run(0.5f);
		Stage.Near(4f, b.position.z - c.position.z, 0.5f);
	}

	[Fact]
	public void PoliceCloseInOnAStumbleLungeFallBackKeepClearOnNitroAndStopAfterASecond()
	{
		Stage s = new Stage();
		Transform p = s.pp.transform, b = s.bike.transform;
		// The front wheel is just off the road, 0.7 below; the ray down finds it past the layer the
		// mask names.
		Stage.Box(Stage.Go("Road", null, 0, -1.2f), 1, false, false).size = new Vector3(20, 1, 4000);
		s.pp.m_maskLayer = 1 << 8;
		EngineLoop.Run(1f);
		Stage.Near(1.2f, b.position.z - p.position.z);
		Stage.Near(-0.7f, p.position.y);
		s.pp.OnStumbling();
		EngineLoop.Run(1.9f);
		Stage.Near(1f, b.position.z - p.position.z);
		Assert.Contains(s.pp.m_patrolVehicles, v => v.localPosition.z > 0.15f);
		EngineLoop.Run(2.5f);
		Stage.Near(1.2f, b.position.z - p.position.z);
		Assert.All(s.pp.m_patrolVehicles, v => Stage.Near(0f, v.localPosition.z, 0.01f));
		// Nitro holds them 2 further back, stumble or not.
		s.bc.m_usingNitro = true;
		s.pp.OnStumbling();
		EngineLoop.Run(2f);
		Stage.Near(3.2f, b.position.z - p.position.z);
		s.bc.m_usingNitro = false;
		EngineLoop.Run(2f);
		// A stumble during a stumble ends the chase: the group is no longer placed.
		s.pp.OnStumbling();
		s.pp.OnStumbling();
		float z = p.position.z;
		s.Drive(10f);
		EngineLoop.Run(1f);
		Assert.Equal(z, p.position.z);
	}

	static List<T> Watch<T>(System.Func<T> state, System.Func<bool> live)
	{
		List<T> seen = new List<T>();
		for (int i = 0; i < 1200 && live(); i++)
		{
			T now = state();
			if (seen.Count == 0 || !seen[seen.Count - 1].Equals(now)) seen.Add(now);
			EngineLoop.Frame(1f / 60f);
		}
		return seen;
	}

	[Fact]
	public void HelicopterDropsDownFollowsAttacksAndLeavesAheadOfTheBikeAndItsBombLiesOnTheRoad()
	{
		Stage s = new Stage(true);
		Transform bike = s.bike.transform, heli = s.heli.transform, bomb = s.heli.m_bomb.transform;
		Stage.Go("Road", null, 0, -0.5f).AddComponent<BoxCollider>().size = new Vector3(20, 1, 4000);
		Stage.Box(bomb.gameObject, 1, true, false).tag = Tags.c_bomb;
		// At its top speed, in the left lane, the bike stays behind the helicopter all through the
		// flight.
		s.Drive(s.bc.m_maxSpeed);
		Stage.Steer(0, -1, 30);
		s.ha.TriggerHeli();
		EngineLoop.Run(1.05f);
		Assert.True(s.ha.IsLive());
		float ahead = 100;
		List<CHeli.eHeliStates> seen = Watch(() => { ahead = Mathf.Min(ahead, heli.position.z - bike.position.z); return s.heli.m_state; }, s.ha.IsLive);
		Assert.Equal(new[] { CHeli.eHeliStates.HS_DROP_DOWN, CHeli.eHeliStates.HS_FOLLOW_BIKE, CHeli.eHeliStates.HS_ATTACK, CHeli.eHeliStates.HS_GO_UP }, seen);
		Assert.InRange(ahead, 8f, 20f);
		if (s.heli.m_attackType == CHeli.eAttackType.AT_ROCKET)
			Assert.True(s.heli.m_explosion.activeSelf);

		// Three bomb flights in a row: each bomb drops from under the helicopter onto the road in its
		// lane, the middle one, ahead of the bike; when the flight is over it hangs there again. The
		// bike passes the first two in the left lane, and rides into the third in the middle one.
		for (int flight = 0; flight < 3; flight++)
		{
			if (flight == 2) Stage.Steer(0, 1, 30);
			// It starts as the bike enters a chunk, as ChunkSensor calls it.
			Watch(() => 0, () => bike.position.z % 100 > 10);
			s.heli.gameObject.SetActive(true);
			s.heli.Init(CHeli.eAttackType.AT_DROP_BOMB, s.ha);
			Stage.Near(1f, Vector3.Distance(bomb.position, heli.position), 0.2f);
			Watch(() => 0, () => !bomb.GetComponent<Bomb>().m_hasHitTheGround);
			Assert.InRange(bomb.position.y, 0f, 0.5f);
			Stage.Near(0f, bomb.position.x, 0.5f);
			Assert.True(bomb.position.z > bike.position.z + 2f);
			Watch(() => 0, s.ha.IsLive);
			EngineLoop.Frame(1f / 60f);
			Assert.Same(heli, bomb.parent);
			Assert.Equal(flight == 2, s.bike.GetComponent<TriggerCatcher>().IsPlayerCrashed());
		}
	}

	[Fact]
	public void RocketExplodingNextToTheBikeCrashesIt()
	{
		Stage s = new Stage();
		s.heli.m_RocketDistance = 0;
		s.heli.m_rocketExplosionDistance = 5;
		EngineLoop.Run(0.5f);
		s.heli.gameObject.SetActive(true);
		s.heli.Init(CHeli.eAttackType.AT_ROCKET, s.ha);
		EngineLoop.Run(3f);
		Assert.True(s.heli.m_explosion.activeSelf);
		Assert.True(s.bike.GetComponent<TriggerCatcher>().IsPlayerCrashed());
		Assert.True(s.bike.GetComponent<SaveMe>().m_saveMeUIController.gameObject.activeSelf);
		Assert.True(Time.timeScale < 0.8f);
		// Two seconds after the blast the target is taken back; the helicopter stays where it is.
		Vector3 at = s.heli.transform.position;
		EngineLoop.Run(12f);
		Stage.Near(at.z, s.heli.transform.position.z, 1f);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void BlockedHelicopterWaitsOutTheCooldown(bool bikeInTunnel)
	{
		Stage s = new Stage();
		CChunk chunk = s.cm.GetChunkAtIndex(0);
		// Either the attack holds it back, or the helicopter itself refuses a tunnel chunk.
		s.bc.m_isInTunnel = bikeInTunnel;
		chunk.m_hasTunnel = !bikeInTunnel;
		EngineLoop.Run(0.5f);
		s.ha.TriggerHeli();
		EngineLoop.Run(1.1f);
		Assert.False(s.ha.IsLive());
		s.bc.m_isInTunnel = chunk.m_hasTunnel = false;
		s.ha.TriggerHeli();
		EngineLoop.Run(1.1f);
		Assert.False(s.ha.IsLive());
		EngineLoop.Run(2f);
		s.ha.TriggerHeli();
		EngineLoop.Run(1.1f);
		Assert.True(s.ha.IsLive());
	}

	[Fact]
	public void PooledHelicopterChasesAttacksAndGoesBackToThePool()
	{
		Stage s = new Stage(true);
		GameObject prefab = GameObject.CreatePrefab("Copter");
		prefab.AddComponent<AudioSource>();
		Helicopter hp = prefab.AddComponent<Helicopter>();
		hp.m_bomb = Stage.Go("Bomb", prefab.transform, 0, -1);
		hp.m_bomb.AddComponent<Bomb>();
		hp.m_bomb.AddComponent<Rigidbody>().isKinematic = true;
		hp.m_rocket = Stage.Go("Rocket", prefab.transform, 0, -1);
		hp.m_rocket.AddComponent<Rigidbody>().isKinematic = true;
		hp.m_rocketTarget = Stage.Go("RocketTarget", prefab.transform);
		hp.m_rocketTarget.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		hp.m_delayToDrop = 1f;
		EngineLoop.Run(0.2f);
		s.Drive(72f);
		GameObject go = ObjectPoolManager.CreatePooled(prefab);
		Helicopter h = go.GetComponent<Helicopter>();
		h.Init(null, CChunk.eLaneType.eLaneMiddle);
		bool bomb = h.m_AttckType == Helicopter.e_AttackType.e_BombAttack, launched = false;
		List<Helicopter.e_CopterState> seen = Watch(() =>
		{
			if (h.m_copterState == Helicopter.e_CopterState.eCopterState_StayBeforeExit && !launched)
				launched = bomb ? h.m_bomb.transform.parent == null && h.m_bomb.rigidbody.velocity.y < 0 : h.m_rocket.transform.parent == null && h.m_rocket.GetComponent<TrailRenderer>() != null;
			return h.m_copterState;
		}, () => go.activeSelf);
		Assert.Equal(new[] { Helicopter.e_CopterState.eCopterState_FollowBike, Helicopter.e_CopterState.eCopterState_PrepareToDropBomb, Helicopter.e_CopterState.eCopterState_StayBeforeExit, Helicopter.e_CopterState.eCopterState_Exit }, seen);
		Assert.True(launched);
		Assert.False(go.activeSelf);
		Assert.Same(go.transform, h.m_bomb.transform.parent);
		Assert.Same(go.transform, h.m_rocket.transform.parent);
		Assert.Null(h.m_rocket.GetComponent<TrailRenderer>());
		Assert.Same(go, ObjectPoolManager.CreatePooled(prefab));
		Assert.True(go.activeSelf);
		// A tunnel while it waits to leave, or as it leaves: it climbs into it and goes back to the
		// pool once, so when it is taken again nothing left over sends it back.
		foreach (Helicopter.e_CopterState leaving in new[] { Helicopter.e_CopterState.eCopterState_StayBeforeExit, Helicopter.e_CopterState.eCopterState_Exit })
		{
			h.Init(null, CChunk.eLaneType.eLaneMiddle);
			Watch(() => 0, () => h.m_copterState != leaving);
			s.bc.m_isInTunnel = true;
			Assert.Equal(new[] { leaving, Helicopter.e_CopterState.eCopterState_TunnelEnter }, Watch(() => h.m_copterState, () => go.activeSelf));
			s.bc.m_isInTunnel = false;
			Assert.Same(go, ObjectPoolManager.CreatePooled(prefab));
			EngineLoop.Run(3f);
			Assert.True(go.activeSelf);
		}
	}
}
