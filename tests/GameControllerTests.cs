/*
 * Runs the bike game end to end in a simulated engine loop. BuildScene wires a UI processor, audio
 * manager, chunk manager, helicopter attack, police patrol, chase camera, a decoy bike and the
 * player bike into a GameController and a ResetLevel. It then activates all the roots in one pass,
 * so start-up runs against a complete scene. Each test clears the loop before building, moves time
 * on with EngineLoop.Run or Frame, and reads the resulting state. The element laid in each chunk
 * picks the scenario: a trigger obstacle that makes the bike stumble, or a moving AI car that it
 * hits.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Bike selection, with the crash, stumble, shield and restart joins of the bike.
public class GameControllerTests
{
	/// <summary>
	/// Handles from the latest BuildScene, which overwrites them on every call, so the tests and
	/// helpers can inspect the scene after it has run.
	/// </summary>
	GameObject m_bike, m_decoy, m_camera, m_police, m_heli, m_saveMeScreen;
	/// <summary>
	/// The rider's ragdoll bone; its parent chain, rigidbody and height show whether the rider was
	/// thrown and where the rider came to rest.
	/// </summary>
	Transform m_bone;
	UICentralisedProcessor m_processor;

	/// <summary>
	/// Creates a named, tagged object. A root is made inactive, so its components wait until
	/// BuildScene activates every root together. A child is parented and stays active under its
	/// root.
	/// </summary>
	static GameObject Go(string name, Transform parent = null, string tag = "Untagged")
	{
		GameObject go = new GameObject(name);
		if (parent == null) go.SetActive(false);
		else go.transform.parent = parent;
		go.tag = tag;
		return go;
	}

	/// <summary>
	/// Adds a box collider, either a trigger or solid as asked, then the component T, and returns
	/// T. The collider therefore already exists when T is attached.
	/// </summary>
	static T Box<T>(GameObject go, bool trigger) where T : Component
	{
		go.AddComponent<BoxCollider>().isTrigger = trigger;
		return go.AddComponent<T>();
	}

	// The game scene: a five-lane track of 40 long chunks along +z with one element 20 into each
	// chunk after the first, the police, the helicopter, the chase camera and the bike at the origin.
	void BuildScene(bool stumbleElement, float heliDelay = 1000f)
	{
		List<GameObject> roots = new List<GameObject>();

		GameObject ui = Go("UICentralisedProcessor"); roots.Add(ui);
		m_processor = ui.AddComponent<UICentralisedProcessor>();
		GameObject inGame = Go("InGame", ui.transform);
		InGameUIController inGameScreen = inGame.AddComponent<InGameUIController>();
		GameObject notice = Go("Notice", inGame.transform);
		inGameScreen.m_notification = notice.AddComponent<ObjectiveNotification>();
		inGameScreen.m_notification.m_objectiveText = notice.AddComponent<TextMesh>();
		inGameScreen.m_notification.m_Animation = notice.AddComponent<Animation>();
		m_processor.m_ingameScreenUIController = inGameScreen;
		// Starts hidden; the crash test expects it to appear and the shield test expects it to
		// stay off.
		m_saveMeScreen = Go("SaveMeScreen", ui.transform);
		m_saveMeScreen.AddComponent<UIController>();
		m_saveMeScreen.SetActive(false);

		GameObject audio = Go("AudioManager"); roots.Add(audio);
		AudioManager audioManager = audio.AddComponent<AudioManager>();
		// The fade-in rises from 0 to 1 and the fade-out falls from 1 to 0, each over one unit of
		// curve time.
		audioManager.m_Settings.m_MusicFadeInCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		audioManager.m_Settings.m_MusicFadeOutCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
		audioManager.m_CurrentScene = AudioManager.eScene.Invalid;
		GameObject crashMusic = Go("CrashMusic", audio.transform);
		// A one-second mono clip: 44100 samples at 44100 Hz.
		crashMusic.AddComponent<AudioSource>().clip = AudioClip.Create("CrashScene_Bg_Score", 44100, 1, 44100, false, false);
		crashMusic.AddComponent<AudioSourceComponent>();

		GameObject game = Go("GameController"); roots.Add(game);
		GameController gameController = game.AddComponent<GameController>();

		// A prefab template that the chunk manager receives as its only chunk choice.
		GameObject chunk = GameObject.CreatePrefab("Chunk");
		CChunk chunkScript = chunk.AddComponent<CChunk>();
		chunkScript.m_lanes = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			chunkScript.m_lanes[i] = Go("Lane" + i, chunk.transform);
			// Lane i sits at x = i*2-4, giving -4, -2, 0, 2 and 4, with points at z 0, 20 and 40.
			// Lane 4's x of 4 is the limit the first test expects a right tilt to reach.
			for (int z = 0; z <= 40; z += 20) Go("P" + z, chunkScript.m_lanes[i].transform).transform.localPosition = new Vector3(i * 2 - 4, 0, z);
		}
		chunkScript.m_PlacementMarkers = new GameObject[] { Go("Start", chunk.transform), Go("End", chunk.transform), Go("PostEnd", chunk.transform) };
		chunkScript.m_PlacementMarkers[1].transform.localPosition = new Vector3(0, 0, 40);
		// End is at 40, matching the chunk length; PostEnd sits one unit short of it, at 39.
		chunkScript.m_PlacementMarkers[2].transform.localPosition = new Vector3(0, 0, 39);
		// A trigger one unit into each chunk. The first test ties the helicopter's arrival to the
		// bike entering the second chunk.
		GameObject enter = Go("Enter", chunk.transform, "ChunkEnterTrigger");
		enter.AddComponent<BoxCollider>().isTrigger = true;
		enter.transform.localPosition = new Vector3(0, 0, 1);
		GameObject props = GameObject.CreatePrefab("Props");
		props.AddComponent<CPropSet>();
		GameObject set = GameObject.CreatePrefab("Set");
		CTrackElementSet setScript = set.AddComponent<CTrackElementSet>();
		GameObject container = Go("Elements", set.transform);
		// The tag and component follow the scenario: a stumble obstacle in the obstacle container,
		// or an AI car moving at 5 in the vehicle container.
		GameObject element = Go("Element", container.transform, stumbleElement ? Tags.c_Stumble : Tags.c_aiCar);
		element.transform.localPosition = new Vector3(0, 0, 20);
		if (stumbleElement) { Box<CTrackElement>(element, true); setScript.m_obstacleContainer = container; }
		else { Box<CVehicle>(element, true).m_speed = 5; setScript.m_vehiclesContainer = container; }
		GameObject chunks = Go("ChunkManager"); roots.Add(chunks);
		CChunkManager manager = chunks.AddComponent<CChunkManager>();
		manager.m_chunkPrefabs = new GameObject[] { chunk };
		manager.m_propSetPrefabs = new GameObject[] { props };
		manager.m_trackElementSetPrefabs = new GameObject[] { set };

		m_heli = Go("Heli"); roots.Add(m_heli);
		m_heli.AddComponent<AudioSource>();
		CHeli heli = m_heli.AddComponent<CHeli>();
		heli.m_heightRange = new Vector2(5, 10);
		heli.m_bomb = Go("Bomb", m_heli.transform);
		heli.m_bomb.AddComponent<Bomb>();
		heli.m_bomb.AddComponent<Rigidbody>().isKinematic = true;
		heli.m_explosion = Go("Explosion", m_heli.transform);
		heli.m_explosion.AddComponent<ParticleSystem>();
		heli.m_explosion.AddComponent<AudioSource>();
		heli.m_rocket = Go("Rocket", m_heli.transform);
		heli.m_rocketTarget = Go("Target", m_heli.transform);
		heli.m_rocketFire = Go("Fire", m_heli.transform);
		heli.m_bombGlow = Go("BombGlow", m_heli.transform);
		heli.m_rocketGlow = Go("RocketGlow", m_heli.transform);
		heli.m_topRotar = Go("Rotor", m_heli.transform);
		GameObject heliAttack = Go("HelicopterAttack"); roots.Add(heliAttack);
		HelicopterAttack attack = heliAttack.AddComponent<HelicopterAttack>();
		attack.m_helicopter = m_heli;
		// The default of 1000 keeps the helicopter out of every test except the first, which
		// passes 0.
		attack.m_intialspawnTimeDelay = heliDelay;

		m_police = Go("PolicePatrol"); roots.Add(m_police);
		PolicePatrol patrol = m_police.AddComponent<PolicePatrol>();
		patrol.m_patrolVehicles = new Transform[] { Go("Ali", m_police.transform).transform, Go("Jai", m_police.transform).transform };
		foreach (Transform t in patrol.m_patrolVehicles) t.gameObject.AddComponent<PatrolVehicle>();

		m_camera = Go("Camera", null, "MainCamera"); roots.Add(m_camera);
		BikeFollower follower = m_camera.AddComponent<BikeFollower>();
		follower.m_CameraUsedToFollowBike = m_camera.AddComponent<Camera>();

		m_decoy = Go("OtherBike"); roots.Add(m_decoy);
		// Parked 50 units to the left, so a camera or police car within a few units of the picked
		// bike cannot be following the decoy instead.
		m_decoy.transform.position = new Vector3(-50, 0, 0);
		// The road: the bike's box rests on its top.
		GameObject road = Go("Road"); roots.Add(road);
		road.transform.position = new Vector3(0, -1, 0);
		// The road box is 1 tall and centred at y -1, so its top is at -0.5. That is the bottom of
		// the bike's default unit box centred on the origin, and the surface the ragdoll bone
		// lands on.
		road.AddComponent<BoxCollider>().size = new Vector3(20, 1, 1000);
		m_bike = Go("Bike", null, Tags.c_Player); roots.Add(m_bike);
		m_bike.AddComponent<Rigidbody>();
		BikeController bike = Box<BikeController>(m_bike, false);
		bike.m_wheelFL = Go("WheelFL", m_bike.transform).AddComponent<WheelCollider>();
		m_bike.AddComponent<TriggerCatcher>();
		m_bike.AddComponent<ChunkSensor>();
		m_bike.AddComponent<CrashSceneController>().m_BikeSound = Go("BikeSound", m_bike.transform);
		m_bike.AddComponent<SaveMe>().m_saveMeUIController = m_saveMeScreen.GetComponent<UIController>();
		GameObject rider = Go("Aamir", m_bike.transform);
		m_bone = Go("Pelvis", rider.transform).transform;
		// A ragdoll bone: kinematic while the rider sits, with its box.
		m_bone.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		// The box is 0.3 tall, so the bone rests with its centre 0.15 above the road top.
		m_bone.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.3f, 0.3f);
		rider.AddComponent<Biped>().m_ragdollHierarchy = new Transform[] { m_bone };

		// The decoy carries only its object and transform; the second entry holds every component
		// the game controller hands on.
		gameController.m_bikes = new BikeEssentialComponents[] {
			new BikeEssentialComponents { m_GameObjectRef = m_decoy, m_TransformRef = m_decoy.transform },
			new BikeEssentialComponents { m_GameObjectRef = m_bike, m_TransformRef = m_bike.transform, m_BikeControllerRef = bike,
				m_TriggerCatcherRef = m_bike.GetComponent<TriggerCatcher>(), m_CrashControllerRef = m_bike.GetComponent<CrashSceneController>(),
				m_ChunckSensorRef = m_bike.GetComponent<ChunkSensor>(), m_SaveMeRef = m_bike.GetComponent<SaveMe>() } };
		ResetLevel reset = game.AddComponent<ResetLevel>();
		reset.m_AudioManagerRef = audioManager; reset.m_ChunkManagerRef = manager; reset.m_GameControllerRef = gameController;
		reset.m_HelicopterAttackComponentRef = attack; reset.m_bikeFollowerComponentRef = follower; reset.m_policePatrolComponentRef = patrol;

		// The value 1 matches the full bike's index in m_bikes. The first test expects the decoy
		// at index 0 to be deactivated.
		PlayerPrefs.SetInt(Constants.kPreference_UsingBike, 1);
		// All roots wake only after every reference is set, so no component starts against a
		// half-built scene.
		foreach (GameObject root in roots) root.SetActive(true);
		// Constant speed, because acceleration is 0. The first test shows 144 giving a forward
		// velocity of 40, so 108 gives 30. The stumble test's readings at 1.9 s and 2.5 s bracket
		// the moment the bike meets the obstacle.
		bike.m_currentSpeed = 108;
		bike.m_acceleration = 0;
	}

	bool Crashed { get { return m_bike.GetComponent<TriggerCatcher>().IsPlayerCrashed(); } }

	/// <summary>
	/// Horizontal distance only; y is zeroed so that height differences between the police and the
	/// bike do not count.
	/// </summary>
	float PoliceDistance()
	{
		Vector3 d = m_police.transform.position - m_bike.transform.position;
		d.y = 0;
		return d.magnitude;
	}

	[Fact]
	public void SelectedBikeReachesEverySubscriber()
	{
		EngineLoop.Clear();
		// A helicopter delay of 0 lets the attack begin as soon as the chunk entry calls it.
		BuildScene(true, 0f);
		// Enough time for start-up and bike selection to run before the checks.
		EngineLoop.Run(0.1f);

		Assert.False(m_decoy.activeSelf);
		Assert.True(m_bike.activeSelf);
		// The camera and the police sit just behind the picked bike, not the other one.
		Assert.InRange(m_camera.transform.position.x, -5f, 5f);
		Assert.True(m_camera.transform.position.z < m_bike.transform.position.z);
		Assert.InRange(PoliceDistance(), 0.5f, 4f);

		// Entering the second chunk calls the helicopter, which spawns ahead of the picked bike.
		EngineLoop.Run(2.5f);
		Assert.True(m_heli.activeSelf);
		Assert.NotEqual(CHeli.eHeliStates.HS_NONE, m_heli.GetComponent<CHeli>().m_state);
		Assert.True(m_heli.transform.position.z > m_bike.transform.position.z);

		// The bike speeds up to its top speed, and a tilt to the right moves it right, no further
		// than the outer lane.
		BikeController bike = m_bike.GetComponent<BikeController>();
		// From 108 the speed must climb and then hold at the cap of 144. The velocity check shows
		// that cap as 40 forward, and x must stop at 4, the right-most lane.
		bike.m_maxSpeed = 144;
		bike.m_acceleration = 36;
		Stage.Steer(0, 1, 60);
		Assert.Equal(144f, bike.m_currentSpeed, 3);
		Assert.Equal(40f, m_bike.rigidbody.velocity.z, 3);
		Assert.Equal(4f, m_bike.transform.position.x, 3);
	}

	[Fact]
	public void VehicleHitCrashesBikeIntoCrashScene()
	{
		EngineLoop.Clear();
		BuildScene(false);
		// Three seconds at constant speed carry the bike into the car laid in the second chunk.
		EngineLoop.Run(3f);

		Assert.True(Crashed);
		Assert.True(m_saveMeScreen.activeSelf);
		// A time scale below 0.8 shows the crash has switched to slow motion.
		Assert.True(Time.timeScale < 0.8f);
		Assert.False(m_bike.GetComponent<BikeController>().enabled);
		// The rider is thrown off as a ragdoll.
		Assert.Null(m_bone.parent.parent);
		Assert.False(m_bone.rigidbody.isKinematic);
		Assert.True(m_bone.position.y > 1f);
		// The vehicle that was hit stands still.
		CVehicle vehicle = m_bike.GetComponent<ChunkSensor>().m_currentChunk.currentTrackElementSet.GetComponentsInChildren<CVehicle>(true)[0];
		Vector3 at = vehicle.transform.position;
		EngineLoop.Run(0.5f);
		// The car was moving at 5, so an unchanged position after half a second means it stopped.
		Assert.Equal(at, vehicle.transform.position);

		// The bike lies on the road. The rider, thrown up at 70 m/s, falls back onto the road and
		// lies there: 100 s of slow motion are 15 s of game time.
		Assert.Equal(0f, m_bike.transform.position.y, 2);
		for (int i = 0; i < 1000; i++) EngineLoop.Frame(0.1f);
		// The road top at -0.5 plus half the bone's 0.3-tall box gives -0.35.
		Assert.Equal(-0.35f, m_bone.position.y, 3);
		Assert.Equal(Vector3.zero, m_bone.rigidbody.velocity);
	}

	[Fact]
	public void StumbleBringsPoliceCloser()
	{
		EngineLoop.Clear();
		// The default helicopter delay keeps the helicopter away, so only the stumble changes the
		// police distance.
		BuildScene(true);
		EngineLoop.Run(1.9f);
		float before = PoliceDistance();
		EngineLoop.Run(0.6f);

		Assert.False(Crashed);
		// The bike must survive the stumble while the police close in by more than 0.4.
		Assert.True(PoliceDistance() < before - 0.4f);
	}

	[Fact]
	public void ActiveShieldPreventsCrash()
	{
		EngineLoop.Clear();
		BuildScene(false);
		// A standalone Shield root, activated on its own and not attached to the bike, is all this
		// test adds.
		Go("Shield").AddComponent<Shield>().gameObject.SetActive(true);
		EngineLoop.Run(3f);

		Assert.False(Crashed);
		// Exactly 1 means the crash's slow motion never began.
		Assert.Equal(1f, Time.timeScale);
		Assert.True(m_bike.GetComponent<BikeController>().enabled);
		Assert.False(m_saveMeScreen.activeSelf);
	}
}
