// The start of the game. This program does the engine's part: the levels' scenes are not written,
// so it lays out in code the objects each level holds, wired as the Inspector would, runs the
// engine loop, sends the player's touches and prints one line for each thing the game's own code
// brings about. Lines starting with ">" are what the host itself does.
using System.Collections.Generic;
using UnityEngine;

static class Program
{
	// What the host watches in the running level.
	static readonly Dictionary<UIController, bool> s_screens = new Dictionary<UIController, bool>();
	static readonly Dictionary<AudioSource, bool> s_playing = new Dictionary<AudioSource, bool>();
	static readonly Dictionary<CChunk, int> s_chunks = new Dictionary<CChunk, int>();
	static TextMesh s_loadingCaption, s_notice;
	static Transform s_bike, s_police, s_camera;
	static TriggerCatcher s_catcher;
	static ChunkSensor s_sensor;
	static CHeli s_heli;
	static string s_heliState;
	static float s_crashTime = -1f, s_nextReport;

	static void Main()
	{
		// A fixed seed, so each run tells the same story.
		Random.seed = int.Parse(System.Environment.GetEnvironmentVariable("SEED") ?? "3");
		EngineLoop.LevelLoaded = OnLevelLoaded;
		ChunkSensor.OnChunkEnter += () => Say("bike enters chunk #" + s_sensor.m_currentChunk.chunkRunningIndex);

		// The engine opens the first level of the build.
		Application.LoadLevel("UI");
		Run(0.5f);
		Tap(ButtonsDB.cStore_PowerupsBtn);
		Run(0.5f);
		Transform rows = GameObject.Find("PowerupStore/List/Rows").transform;
		List<string> items = new List<string>();
		foreach (Transform row in rows) items.Add((string)row.GetComponent<UIScrollViewSubView>().property["name"]);
		Say("power-up store lists " + string.Join(", ", items));
		Tap(ButtonsDB.cStore_SubStoreBackBtn);
		Run(0.5f);
		Tap(ButtonsDB.cHome_MenuBtn);
		Run(0.5f);
		Tap(ButtonsDB.cMenu_AboutBtn);
		RunWhile(() => GameObject.Find("Credits") != null, 15f);
		Run(0.5f);

		// No button of the menus starts a run (UICentralisedProcessor has no action for the play
		// button), so the host asks for the "Game" level through the loading screen itself.
		Say("> SceneLoader.LoadScene(\"Game\")");
		SceneLoader.LoadScene("Game");
		RunWhile(() => Application.loadedLevelName != "Game", 5f);

		// The rider's throttle: no script of the game drives the bike, the host gives it its speed.
		Say("> the bike rides at 20 m/s");
		s_bike.rigidbody.velocity = s_bike.forward * 20f;
		RunWhile(() => s_crashTime < 0f, 70f);
		// The crash scene plays in slow motion on real time.
		RunWhile(() => Time.realtimeSinceStartup - s_crashTime < 6f, 6f);
		Say("run over; sessions played: " + ControlSystem.SharedInstance().getTotalGamesPlayed());
	}

	// ---- The loop -------------------------------------------------------------------------------

	static void Tick()
	{
		EngineLoop.Frame(1f / 60f);
		Observe();
	}

	static void Run(float seconds)
	{
		for (int i = 0; i < Mathf.RoundToInt(seconds * 60f); i++) Tick();
	}

	static void RunWhile(System.Func<bool> condition, float maxSeconds)
	{
		for (int i = 0; i < maxSeconds * 60f && condition(); i++) Tick();
	}

	static void Say(string text)
	{
		System.Console.WriteLine("{0,7:0.00}s  {1}", Time.time, text);
	}

	// A finger touching the button and lifting off it, through the UI camera.
	static void Tap(string button)
	{
		Say("> tap " + button);
		Vector3 p = UIUtility.Get2dCamera().WorldToScreenPoint(GameObject.Find(button).transform.position);
		foreach (TouchPhase phase in new TouchPhase[] { TouchPhase.Began, TouchPhase.Ended })
		{
			Input.SetTouches(new Touch { position = new Vector2(p.x, p.y), phase = phase, tapCount = 1 });
			Tick();
		}
	}

	// ---- Watching the game ----------------------------------------------------------------------

	static void Observe()
	{
		foreach (UIController screen in new List<UIController>(s_screens.Keys))
		{
			bool shown = screen != null && screen.gameObject.activeSelf;
			if (shown && !s_screens[screen]) Say("screen entered: " + screen.name);
			s_screens[screen] = shown;
		}
		foreach (Object o in Object.FindObjectsOfType(typeof(AudioSourceComponent)))
		{
			AudioSourceComponent source = (AudioSourceComponent)o;
			bool was;
			s_playing.TryGetValue(source.audio, out was);
			if (source.audio.isPlaying && !was)
				Say((source.m_SourceType == AudioSourceComponent.Audiotype.Music ? "music started: " : "sound: ") + source.audio.clip.name);
			s_playing[source.audio] = source.audio.isPlaying;
		}
		if (s_bike == null) return;

		// Chunks laid from the pool and given back to it.
		HashSet<CChunk> laid = new HashSet<CChunk>();
		foreach (Object o in Object.FindObjectsOfType(typeof(CChunk)))
		{
			CChunk chunk = (CChunk)o;
			int index;
			laid.Add(chunk);
			if (!s_chunks.TryGetValue(chunk, out index) || index != chunk.chunkRunningIndex)
				Say("chunk #" + chunk.chunkRunningIndex + " laid at z " + chunk.transform.position.z.ToString("0") + (chunk.currentTrackElementSet != null ? " with traffic" : ""));
			s_chunks[chunk] = chunk.chunkRunningIndex;
		}
		foreach (CChunk chunk in new List<CChunk>(s_chunks.Keys))
		{
			if (laid.Contains(chunk)) continue;
			Say("chunk #" + s_chunks[chunk] + " removed");
			s_chunks.Remove(chunk);
		}

		string heli = s_heli.gameObject.activeSelf ? s_heli.m_state.ToString().Substring(3).Replace('_', ' ').ToLower() : "gone";
		if (heli != s_heliState)
		{
			bool bomb = s_heli.m_attackType == CHeli.eAttackType.AT_DROP_BOMB;
			Say("helicopter: " + heli + (heli == "drop down" ? (bomb ? " to drop a bomb" : " to fire a rocket") : ""));
			s_heliState = heli;
		}

		if (s_crashTime < 0f && s_catcher.IsPlayerCrashed())
		{
			s_crashTime = Time.realtimeSinceStartup;
			s_nextReport = s_crashTime;
			Say("CRASH at z " + s_bike.position.z.ToString("0") + ": notice \"" + s_notice.text + "\", time scale " + Time.timeScale.ToString("0.00"));
		}
		if (Time.realtimeSinceStartup >= s_nextReport)
		{
			s_nextReport += s_crashTime < 0f ? 5f : 1f;
			Say(string.Format("police {0:0.0} m from the bike, camera {1:0.0} m, time scale {2:0.00}",
				Vector3.Distance(s_police.position, s_bike.position), Vector3.Distance(s_camera.position, s_bike.position), Time.timeScale));
		}
	}

	// ---- The levels -----------------------------------------------------------------------------

	static void OnLevelLoaded(string level)
	{
		if (level == "Game") Say("loading screen showed \"" + s_loadingCaption.text.Replace('\n', ' ') + "\"");
		Say("level loaded: " + level);
		s_screens.Clear();
		s_playing.Clear();
		if (level == "UI") LayOutMenus();
		else if (level == "LoadingScene") LayOutLoadingScreen();
		else if (level == "Game") LayOutGame();
	}

	// Level "UI": the 2D camera, touch input, the audio, the processor and its screens.
	static void LayOutMenus()
	{
		GameObject cam = Off(Constants.cUI_OrthoCameraName, null, 0, 0, -100);
		Camera view = cam.AddComponent<Camera>();
		view.orthographic = true;
		cam.AddComponent<OrthoCamera>();
		cam.SetActive(true);
		GameObject input = Off("TouchInputManager");
		TouchInputManager touch = input.AddComponent<TouchInputManager>();
		touch.mainCamera = view;
		touch.layersAllowedToTouch = 1 << LayerMask.NameToLayer("UI");
		input.SetActive(true);

		GameObject audio = Off("AudioManager");
		Audio(audio, AudioManager.eScene.Menu);
		Sound(audio, AudioLibrary.c_MenuBg_Music, 60f, true, true, true);
		Sound(audio, AudioLibrary.c_Button_Sfx, 0.2f, false, false, false);
		audio.SetActive(true);

		UICentralisedProcessor processor = new GameObject("UICentralisedProcessor").AddComponent<UICentralisedProcessor>();
		UIController home = Screen<MainMenuUIController>("Home");
		Tab(ButtonsDB.cStore_PowerupsBtn, home, -200, 0);
		Tab(ButtonsDB.cHome_MenuBtn, home, 200, 0);
		MenuUIController menu = Screen<MenuUIController>("MenuScreen");
		menu.m_subUIControllers = menu.gameObject;
		Tab(ButtonsDB.cMenu_AboutBtn, menu, 0, 100);

		// The power-up store: its list makes one row from the row prefab per item of the store data.
		PowerupUIController store = Screen<PowerupUIController>("PowerupStore");
		GameObject row = GameObject.CreatePrefab("PowerupRow");
		row.AddComponent<UIScrollViewSubView>();
		UIVerticalScrollView list = Go("List", store.transform, 0, 200).AddComponent<UIVerticalScrollView>();
		list.m_subviewGO = row;
		list.subviewsParentGO = Go("Rows", list.transform);
		list.m_subViewHeight = 60;
		list.m_horizontalShiftPerUnitHeightShift = 0.1f;
		store.m_PowerupScrollView = list;
		Tab(ButtonsDB.cStore_SubStoreBackBtn, store, 0, -280);

		// The credits: a text panel that scrolls up and out.
		CreditsUIController credits = Screen<CreditsUIController>("Credits");
		credits.m_textPanel = Go("CreditsText", credits.transform);
		credits.m_speed = 300;
		credits.m_startWait = 1;
		credits.m_limitEnd = 640;

		processor.m_menuScreenUIController = menu;
		processor.m_powerupStoreUIController = store;
		processor.m_creditsScreenUIController = credits;
		home.gameObject.SetActive(true);
	}

	// Level "LoadingScene": the caption and the bar of the loading screen.
	static void LayOutLoadingScreen()
	{
		GameObject screen = Off("LoadingScreen");
		SceneLoader loader = screen.AddComponent<SceneLoader>();
		loader.m_LoadingText = s_loadingCaption = Go("Caption", screen.transform).AddComponent<TextMesh>();
		loader.m_LoadingBar = Go("Bar", screen.transform).transform;
		screen.SetActive(true);
	}

	// Level "Game". Each root is switched on after its fields are set, in an order that lets every
	// script find what it looks up in Awake.
	static void LayOutGame()
	{
		// The screens: the in-game screen with its crash notice, and the SaveMe offer.
		UICentralisedProcessor processor = new GameObject("UICentralisedProcessor").AddComponent<UICentralisedProcessor>();
		InGameUIController inGame = Screen<InGameUIController>("InGameScreen");
		GameObject note = Go("Notification", inGame.transform);
		inGame.m_notification = note.AddComponent<ObjectiveNotification>();
		inGame.m_notification.m_objectiveText = s_notice = note.AddComponent<TextMesh>();
		Animation noteAnim = inGame.m_notification.m_Animation = note.AddComponent<Animation>();
		noteAnim.playAutomatically = false;
		noteAnim.AddClip(new AnimationClip("ObjectiveNotification", 2f), "ObjectiveNotification");
		processor.m_ingameScreenUIController = inGame;
		inGame.gameObject.SetActive(true);
		UIController saveMe = Screen<UIController>("SaveMeScreen");

		// The music: the opening track, then the looping one, and the crash track.
		GameObject audio = Off("AudioManager");
		Audio(audio, AudioManager.eScene.Game);
		Sound(audio, AudioLibrary.c_Bg_InitialBgMusic, 8f, true, false, false);
		Sound(audio, AudioLibrary.c_Bg_Music_High, 40f, true, true, false);
		Sound(audio, AudioLibrary.c_Bg_Crash, 20f, true, false, false);
		audio.SetActive(true);

		GameObject controller = Off("GameController");
		GameController game = controller.AddComponent<GameController>();
		controller.SetActive(true);

		// The track: chunks, prop sets and track element sets come from their prefabs.
		GameObject track = Off("CChunkManager");
		CChunkManager chunks = track.AddComponent<CChunkManager>();
		chunks.m_chunkPrefabs = new GameObject[] { ChunkPrefab() };
		GameObject props = GameObject.CreatePrefab("Props");
		props.AddComponent<CPropSet>();
		chunks.m_propSetPrefabs = new GameObject[] { props };
		chunks.m_trackElementSetPrefabs = new GameObject[] { TrafficPrefab() };
		track.SetActive(true);

		// The helicopter is switched on first, so it wakes before HelicopterAttack hides it.
		GameObject h = Off("Helicopter");
		h.AddComponent<AudioSource>().playOnAwake = false;
		s_heli = h.AddComponent<CHeli>();
		s_heli.m_topRotar = Go("Rotor", h.transform, 0, 1);
		s_heli.m_bomb = Go("Bomb", h.transform, 0, -1);
		s_heli.m_bomb.AddComponent<Bomb>();
		s_heli.m_bomb.AddComponent<Rigidbody>().isKinematic = true;
		Box(s_heli.m_bomb, Vector3.zero, Vector3.one, true, Tags.c_bomb);
		s_heli.m_bombGlow = Go("BombGlow", h.transform);
		s_heli.m_rocket = Go("Rocket", h.transform, 0, -0.5f);
		s_heli.m_rocketGlow = Go("RocketGlow", s_heli.m_rocket.transform);
		s_heli.m_rocketFire = Go("RocketFire", s_heli.m_rocket.transform);
		s_heli.m_rocketTarget = Go("RocketTarget", h.transform);
		s_heli.m_explosion = Go("Explosion", h.transform);
		s_heli.m_explosion.AddComponent<ParticleSystem>();
		AudioSource boom = s_heli.m_explosion.AddComponent<AudioSource>();
		boom.playOnAwake = false;
		boom.clip = Clip("Explosion", 1.5f);
		s_heli.m_heightRange = new Vector2(4, 12);
		s_heli.m_dropDownSpeed = s_heli.m_goUpSpeed = 8;
		s_heli.m_distanceFromBike = 15;
		s_heli.m_attackWaitTimeBomb = s_heli.m_attackWaitTimeRocket = new Vector2(1, 2);
		s_heli.m_postAttackWaitTime = new Vector2(1, 1.5f);
		s_heli.m_rockectTargetLaneChangeInterval = new Vector2(0.5f, 1);
		s_heli.m_RocketDistance = 8;
		s_heli.m_rocketSpeed = 30;
		s_heli.m_rocketExplosionDistance = float.Parse(System.Environment.GetEnvironmentVariable("RED") ?? "8");
		h.SetActive(true);
		s_heliState = "gone";
		GameObject attack = Off("HelicopterAttack");
		attack.AddComponent<HelicopterAttack>().m_helicopter = h;
		attack.SetActive(true);

		// The police patrol: Ali and Jai ride behind the bike.
		GameObject police = Off("PolicePatrol");
		PolicePatrol patrol = police.AddComponent<PolicePatrol>();
		patrol.m_patrolVehicles = new Transform[] { Go("Ali", police.transform, -0.6f).transform, Go("Jai", police.transform, 0.6f).transform };
		foreach (Transform rider in patrol.m_patrolVehicles) rider.gameObject.AddComponent<PatrolVehicle>();
		police.SetActive(true);
		s_police = police.transform;

		// The main camera chases the bike.
		GameObject cam = Off("Main Camera");
		cam.tag = Tags.c_mainCamera;
		BikeFollower follower = cam.AddComponent<BikeFollower>();
		follower.m_CameraUsedToFollowBike = cam.AddComponent<Camera>();
		follower.m_MinDistanceAwayFromTargetBy = 4;
		follower.m_MaxDistanceAwayFromTargetBy = 7;
		follower.m_FollowerIsAboveFromTargetBy = 2;
		cam.SetActive(true);
		s_camera = cam.transform;

		// The bike with its rider "Aamir" and its engine sound; GameController holds it as bike 0.
		GameObject bike = Off("Bike", null, 0, 0, 5);
		bike.tag = Tags.c_Player;
		bike.AddComponent<Rigidbody>();
		Box(bike, new Vector3(0, 0.65f, 0), new Vector3(0.6f, 1.2f, 1.6f), false, null);
		BikeController bc = bike.AddComponent<BikeController>();
		bc.m_wheelFL = Go("WheelFront", bike.transform, 0, 0.4f, 0.7f).AddComponent<WheelCollider>();
		bc.m_wheelFL.radius = 0.4f;
		BikeEssentialComponents parts = new BikeEssentialComponents { m_GameObjectRef = bike, m_TransformRef = bike.transform, m_BikeControllerRef = bc };
		parts.m_TriggerCatcherRef = s_catcher = bike.AddComponent<TriggerCatcher>();
		parts.m_SaveMeRef = bike.AddComponent<SaveMe>();
		parts.m_SaveMeRef.m_saveMeUIController = saveMe;
		parts.m_CrashControllerRef = bike.AddComponent<CrashSceneController>();
		parts.m_ChunckSensorRef = s_sensor = bike.AddComponent<ChunkSensor>();
		GameObject aamir = Go("Aamir", bike.transform, 0, 0.8f);
		aamir.AddComponent<Biped>().m_ragdollHierarchy = new Transform[] { Go("Pelvis", aamir.transform).transform, Go("Head", aamir.transform, 0, 0.7f).transform };
		BikeSoundController engine = Go("EngineSound", bike.transform).AddComponent<BikeSoundController>();
		engine.m_BikeController = bc;
		engine.m_D = Clip("EngineD", 2f);
		engine.m_E = Clip("EngineE", 2f);
		engine.m_L = Clip("EngineL", 2f);
		engine.m_WallCollision = Clip("WallScrape", 1f);
		bc.m_bikesound = engine;
		game.m_bikes = new BikeEssentialComponents[] { parts };
		bike.SetActive(true);
		s_bike = bike.transform;
		s_nextReport = Time.realtimeSinceStartup + 5f;
	}

	// A chunk 100 m long: five lanes 2 m apart with a waypoint every 10 m, its placement markers,
	// the road and walls on layer "Road", and the enter and exit triggers.
	static GameObject ChunkPrefab()
	{
		GameObject c = GameObject.CreatePrefab("Highway");
		CChunk chunk = c.AddComponent<CChunk>();
		chunk.m_lanes = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			chunk.m_lanes[i] = Go("Lane" + i, c.transform, (i - 2) * 2f);
			for (int p = 0; p <= 10; p++) Go("Point" + p, chunk.m_lanes[i].transform, 0, 0, p * 10);
		}
		chunk.m_PlacementMarkers = new GameObject[] { Go("Start", c.transform), Go("End", c.transform, 0, 0, 100), Go("PostEnd", c.transform, 0, 0, 90) };
		int road = LayerMask.NameToLayer("Road");
		chunk.m_collider = Box(Go("Road", c.transform), new Vector3(0, -0.5f, 50), new Vector3(12, 1, 100), false, null);
		chunk.m_collider.gameObject.layer = road;
		Box(Go("LeftWall", c.transform, -6.5f), new Vector3(0, 4, 50), new Vector3(1, 8, 100), false, null).gameObject.layer = road;
		Box(Go("RightWall", c.transform, 6.5f), new Vector3(0, 4, 50), new Vector3(1, 8, 100), false, null).gameObject.layer = road;
		Box(Go("EnterTrigger", c.transform, 0, 0, 1), new Vector3(0, 2, 0), new Vector3(12, 4, 1), true, Tags.c_ChunkEnterTrigger);
		Box(Go("ExitTrigger", c.transform, 0, 0, 99), new Vector3(0, 2, 0), new Vector3(12, 4, 1), true, Tags.c_ChunkExitTrigger);
		return c;
	}

	// A track element set: a car driving in the right lane and a bump across the middle lane that
	// makes the bike stumble.
	static GameObject TrafficPrefab()
	{
		GameObject set = GameObject.CreatePrefab("Traffic");
		CTrackElementSet elements = set.AddComponent<CTrackElementSet>();
		elements.m_vehiclesContainer = Go("Vehicles", set.transform);
		GameObject car = Go("Car", elements.m_vehiclesContainer.transform, 2, 0, 40);
		car.AddComponent<CVehicle>().m_speed = 8;
		Box(car, new Vector3(0, 0.75f, 0), new Vector3(1.5f, 1.5f, 3.5f), true, Tags.c_aiCar);
		elements.m_obstacleContainer = Go("Obstacles", set.transform);
		GameObject bump = Go("Bump", elements.m_obstacleContainer.transform, 0, 0, 60);
		bump.AddComponent<CTrackElement>().m_CollionSoundClip = Clip("Bump", 0.5f);
		Box(bump, new Vector3(0, 0.15f, 0), new Vector3(3, 0.3f, 1), true, Tags.c_Stumble);
		return set;
	}

	// ---- Scene-building helpers -----------------------------------------------------------------

	static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// A switched-off root: the components added to it wake when it is switched on, after their
	// fields are set, as a scene's objects do.
	static GameObject Off(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = Go(name, parent, x, y, z);
		go.SetActive(false);
		return go;
	}

	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger, string tag)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		if (tag != null) go.tag = tag;
		return box;
	}

	static AudioClip Clip(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false, false);
	}

	// A screen on layer "UI", hidden until it is entered.
	static T Screen<T>(string name) where T : UIController
	{
		GameObject go = Off(name);
		go.layer = LayerMask.NameToLayer("UI");
		T screen = go.AddComponent<T>();
		s_screens[screen] = false;
		return screen;
	}

	// A button of a screen, named as ButtonsDB names it: a 160 by 60 quad with its touch box.
	static void Tab(string name, UIController screen, float x, float y)
	{
		GameObject go = Go(name, screen.transform, x, y);
		Mesh quad = new Mesh();
		quad.vertices = new Vector3[] { new Vector3(-80, -30, 0), new Vector3(80, -30, 0), new Vector3(-80, 30, 0), new Vector3(80, 30, 0) };
		go.AddComponent<MeshFilter>().mesh = quad;
		UITabButton tab = go.AddComponent<UITabButton>();
		tab.GetComponent<BoxCollider>().size = new Vector3(160, 60, 1);
		tab.m_parentUIController = screen;
		tab.m_labelText = name;
	}

	// The audio manager's settings, with fade curves from silence to full and back.
	static void Audio(GameObject go, AudioManager.eScene scene)
	{
		AudioManager manager = go.AddComponent<AudioManager>();
		manager.m_CurrentScene = scene;
		manager.m_Settings.m_MusicFadeInCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		manager.m_Settings.m_MusicFadeOutCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
	}

	// One of the audio manager's sources, named after its clip as AudioLibrary names it.
	static void Sound(GameObject manager, string clip, float seconds, bool music, bool loop, bool playOnStart)
	{
		GameObject go = Go(clip, manager.transform);
		AudioSource source = go.AddComponent<AudioSource>();
		source.playOnAwake = false;
		source.clip = Clip(clip, seconds);
		AudioSourceComponent component = go.AddComponent<AudioSourceComponent>();
		component.m_SourceType = music ? AudioSourceComponent.Audiotype.Music : AudioSourceComponent.Audiotype.Sfx;
		component.m_Loop = loop;
		component.m_PlayOnStart = playOnStart;
	}
}
