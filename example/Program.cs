// The start: this program does the engine's part. The scenes are not written, so it lays out in
// code the objects each level holds, wired as the Inspector would, runs the loop, sends the
// touches and the tilt, and prints a line for each thing the game's code brings about ("> " lines:
// the host).
using System.Collections.Generic;
using UnityEngine;

static class Program
{
	// What the host watches in the running level.
	static readonly Dictionary<UIController, bool> s_screens = new Dictionary<UIController, bool>();
	static readonly Dictionary<AudioSource, bool> s_playing = new Dictionary<AudioSource, bool>();
	static readonly Dictionary<CChunk, int> s_chunks = new Dictionary<CChunk, int>();
	static TextMesh s_loadingCaption, s_notice;
	static Transform s_loadingBar, s_bike, s_police, s_camera, s_rider;
	static TriggerCatcher s_catcher;
	static BikeController s_bc;
	static BikeFollower s_follower;
	static CollectEffect s_collect;
	static UICentralisedProcessor s_processor;
	static readonly Dictionary<string, bool> s_shown = new Dictionary<string, bool>();
	static readonly HashSet<Transform> s_near = new HashSet<Transform>();
	static float s_tilt;
	static string s_lane, s_lastNotice = "";
	static ChunkSensor s_sensor;
	static CHeli s_heli;
	static string s_heliState;
	static bool s_blast, s_bombLanded, s_bombPassed;
	static float s_crashTime = -1f, s_nextReport, s_barFill;
	static Vector3 s_crashSpot;

	static void Main()
	{
		// A fixed seed, so each run tells the same story.
		Random.seed = 15;
		EngineLoop.LevelLoaded = OnLevelLoaded;
		ChunkSensor.OnChunkEnter += () => Say("bike enters chunk #" + s_sensor.m_currentChunk.chunkRunningIndex);

		// The engine opens the first level of the build; the player looks round the menus.
		Application.LoadLevel("UI");
		Run(0.5f);
		Tap(ButtonsDB.cStore_PowerupsBtn);
		List<string> items = new List<string>();
		foreach (Transform row in GameObject.Find("PowerupStore/List/Rows").transform)
			items.Add((string)row.GetComponent<UIScrollViewSubView>().property["name"]);
		Say("power-up store lists " + string.Join(", ", items));
		Camera clip = GameObject.Find("PowerupStore/List").GetComponent<UIVerticalScrollView>().m_clipCamera;
		Rect r = clip.rect;
		Say(string.Format("list clip camera: rect {0:0.00} {1:0.00} {2:0.00} {3:0.00}, ortho size {4:0}, aspect {5:0.00}, centred at {6:0} {7:0}",
			r.x, r.y, r.width, r.height, clip.orthographicSize, clip.aspect, clip.transform.position.x, clip.transform.position.y));
		Tap(ButtonsDB.cStore_SubStoreBackBtn);
		Tap(ButtonsDB.cHome_MenuBtn);
		Tap(ButtonsDB.cMenu_AboutBtn);
		Run(15f, () => GameObject.Find("Credits") != null);

		// The play button starts a run: the "Game" level, through the loading screen.
		Tap(ButtonsDB.cGeneral_PlayBtn);
		Run(5f, () => Application.loadedLevelName != "Game");

		// The bike speeds up by itself and rides through the pickups of the middle lane. The player
		// tilts out of the lane where the helicopter's bomb lies, taps Armour, tilts into the
		// traffic's lane while the shield is up, and back.
		Run(9f);
		Tilt(-0.25f, 1f);
		Run(3f);
		Tap(ButtonsDB.cInGame_Armour);
		Tilt(0.5f, 1f);
		Run(2.5f);
		Tilt(-0.25f, 1f);
		Run(70f, () => s_crashTime < 0f);
		// The crash scene plays in slow motion, on real time.
		Run(6f);
		Say("run over; sessions played: " + ControlSystem.SharedInstance().getTotalGamesPlayed());

		// Restart, on the SaveMe screen: a new run.
		Tap(ButtonsDB.cResult_Restart);
		Say("rider on the bike again: " + (s_rider.parent.parent == s_bike) + ", bike " + s_bc.m_currentSpeed.ToString("0") + " km/h at z " + s_bike.position.z.ToString("0"));
		s_crashTime = -1f;
		s_nextReport = Time.realtimeSinceStartup + 4f;
		// This time the player tilts into the traffic's lane with no shield.
		Run(12f);
		Tilt(0.25f, 1f);
		Run(20f, () => s_crashTime < 0f);
		Run(1f);
		Say("run over; sessions played: " + ControlSystem.SharedInstance().getTotalGamesPlayed());
	}

	// The player tilts the phone for a while, then holds it level.
	static void Tilt(float x, float seconds)
	{
		Say("> tilt " + (x > 0 ? "right" : "left"));
		s_tilt = x;
		Run(seconds);
		s_tilt = 0f;
	}

	// Frames of 1/60 s for at most the given time, while the condition holds.
	static void Run(float seconds, System.Func<bool> going = null)
	{
		for (int i = 0; i < seconds * 60f && (going == null || going()); i++)
		{
			Input.SetAcceleration(new Vector3(s_tilt, 0, 0));
			EngineLoop.Frame(1f / 60f);
			Observe();
		}
	}

	static void Say(string text)
	{
		System.Console.WriteLine("{0,7:0.00}s  {1}", Time.time, text);
	}

	// A finger touching the button and lifting off it, seen through the UI camera; then a pause.
	static void Tap(string button)
	{
		Say("> tap " + button);
		Vector3 p = UIUtility.Get2dCamera().WorldToScreenPoint(GameObject.Find(button).transform.position);
		foreach (TouchPhase phase in new TouchPhase[] { TouchPhase.Began, TouchPhase.Ended })
		{
			Input.SetTouches(new Touch { position = new Vector2(p.x, p.y), phase = phase, tapCount = 1 });
			Run(1f / 60f);
		}
		Run(0.5f);
	}

	static void Observe()
	{
		if (s_loadingBar != null && s_loadingBar.localScale.x != s_barFill)
			Say("loading bar at " + (s_barFill = s_loadingBar.localScale.x).ToString("0.0"));
		if (s_bike != null) ObserveRun();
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
	}

	// The run: track, helicopter, crash, and now and then the chase's distances.
	static void ObserveRun()
	{
		HashSet<CChunk> laid = new HashSet<CChunk>();
		foreach (Object o in Object.FindObjectsOfType(typeof(CChunk)))
		{
			CChunk chunk = (CChunk)o;
			int index;
			laid.Add(chunk);
			if (!s_chunks.TryGetValue(chunk, out index) || index != chunk.chunkRunningIndex)
				Say("chunk #" + chunk.chunkRunningIndex + " laid at z " + chunk.transform.position.z + (chunk.currentTrackElementSet != null ? " with traffic" : ""));
			s_chunks[chunk] = chunk.chunkRunningIndex;
		}
		foreach (CChunk chunk in new List<CChunk>(s_chunks.Keys))
		{
			if (laid.Contains(chunk)) continue;
			Say("chunk #" + s_chunks[chunk] + " removed");
			s_chunks.Remove(chunk);
		}

		bool blast = s_heli.m_explosion.activeSelf;
		Vector3 off = s_heli.m_explosion.transform.position - s_bike.position;
		if (blast && !s_blast) Say("rocket exploded " + off.z.ToString("0") + " m ahead of the bike, " + Mathf.Abs(off.x).ToString("0") + " m aside");
		s_blast = blast;
		Transform dropped = s_heli.m_bomb.transform;
		bool landed = dropped.GetComponent<Bomb>().m_hasHitTheGround;
		if (landed && !s_bombLanded) Say("bomb landed on the road " + (dropped.position.z - s_bike.position.z).ToString("0") + " m ahead of the bike, in the lane at x " + dropped.position.x.ToString("0"));
		if (!landed && s_bombLanded) Say("bomb back under the helicopter: " + (dropped.parent == s_heli.transform));
		if (landed && dropped.position.z < s_bike.position.z && !s_bombPassed) Say("the bike passes the bomb " + Mathf.Abs(dropped.position.x - s_bike.position.x).ToString("0") + " m aside");
		s_bombPassed = landed && (s_bombPassed || dropped.position.z < s_bike.position.z);
		s_bombLanded = landed;

		// The power-ups, the notices, and the pickups and cars the bike meets.
		string notice = s_notice.animation.isPlaying ? s_notice.text : "";
		if (notice != s_lastNotice && (s_lastNotice = notice) != "") Say("notice \"" + notice + "\"");
		// The collect effect's clip ends with its event, which the host sends.
		bool collecting;
		s_shown.TryGetValue("collect effect", out collecting);
		Show("collect effect", s_collect.gameObject.activeSelf && s_collect.animation.isPlaying);
		if (collecting && !s_collect.animation.isPlaying) s_collect.gameObject.SendMessage("OnAnimFinished");
		Show("magnet", s_bc.m_magnet.activeSelf);
		Show("shield", s_processor.m_shield.activeSelf);
		Show("nitro, police and camera in their nitro state,", s_bc.m_usingNitro && s_follower.currentState == FollowerState.UsingNitro);
		string lane = "bike in the lane at x " + Mathf.RoundToInt(s_bike.position.x);
		if (s_crashTime < 0f && lane != s_lane) Say(s_lane = lane);
		foreach (Object o in Object.FindObjectsOfType(typeof(Transform)))
		{
			Transform t = (Transform)o;
			if (t.tag != Tags.c_aiCar && (t.tag != Tags.c_childCoin || !s_bc.m_magnet.activeSelf)) continue;
			bool near = Vector3.Distance(t.position, s_bike.position) < 1.5f;
			if (near && s_near.Add(t)) Say(t.tag == Tags.c_aiCar ? "the bike rides through a car" + (s_processor.m_shield.activeSelf ? " behind its shield" : "") : "the magnet pulled a coin to the bike");
			if (!near) s_near.Remove(t);
		}

		if (s_crashTime < 0f && s_catcher.IsPlayerCrashed())
		{
			s_crashTime = s_nextReport = Time.realtimeSinceStartup;
			s_crashSpot = s_bike.position;
			Say("CRASH at z " + s_bike.position.z.ToString("0") + ": notice \"" + s_notice.text + "\", time scale " + Time.timeScale.ToString("0.00"));
		}

		string heli = s_heli.gameObject.activeSelf ? s_heli.m_state.ToString().Substring(3).Replace('_', ' ').ToLower() : "gone";
		if (heli != s_heliState)
		{
			bool bomb = s_heli.m_attackType == CHeli.eAttackType.AT_DROP_BOMB;
			Say("helicopter: " + heli + (heli == "drop down" ? (bomb ? " to drop a bomb" : " to fire a rocket") : ""));
			s_heliState = heli;
		}

		if (Time.realtimeSinceStartup < s_nextReport) return;
		s_nextReport += s_crashTime < 0f ? 4f : 1f;
		Vector3 spot = s_crashTime < 0f ? s_bike.position : s_crashSpot;
		Say(string.Format("police {0:0.0} m and camera {1:0.0} m from the {2}, time scale {3:0.00}", Vector3.Distance(s_police.position, spot),
			Vector3.Distance(s_camera.position, spot), s_crashTime < 0f ? "bike" : "crash spot", Time.timeScale)
			+ (s_crashTime < 0f ? "" : ", rider " + (s_rider.position.y - spot.y).ToString("0.0") + " m up"));
	}

	// A line when something of the run comes on or goes off.
	static void Show(string what, bool on)
	{
		bool was;
		s_shown.TryGetValue(what, out was);
		if (on != was) Say(what + (on ? " on" : " off"));
		s_shown[what] = on;
	}

	static void OnLevelLoaded(string level)
	{
		// The loading screen's caption is read as the level changes.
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
		UICamera();
		GameObject audio = Audio(AudioManager.eScene.Menu);
		Sound(audio, AudioLibrary.c_MenuBg_Music, 60f, true, true, true);
		Sound(audio, AudioLibrary.c_Button_Sfx, 0.2f, false, false, false);
		audio.SetActive(true);

		UICentralisedProcessor processor = new GameObject("UICentralisedProcessor").AddComponent<UICentralisedProcessor>();
		UIController home = Screen<MainMenuUIController>("Home");
		Tab(ButtonsDB.cStore_PowerupsBtn, home, -200, 0);
		Tab(ButtonsDB.cHome_MenuBtn, home, 200, 0);
		processor.m_menuScreenUIController = Screen<MenuUIController>("MenuScreen");
		Tab(ButtonsDB.cMenu_AboutBtn, processor.m_menuScreenUIController, 0, 100);
		Tab(ButtonsDB.cGeneral_PlayBtn, processor.m_menuScreenUIController, 0, -100);

		// The power-up store: its list makes one row from the row prefab per item of the store data.
		PowerupUIController store = Screen<PowerupUIController>("PowerupStore");
		GameObject row = GameObject.CreatePrefab("PowerupRow");
		row.AddComponent<UIScrollViewSubView>();
		UIVerticalScrollView list = store.m_PowerupScrollView = Go("List", store.transform, 0, 200).AddComponent<UIVerticalScrollView>();
		list.m_subviewGO = row;
		list.subviewsParentGO = Go("Rows", list.transform);
		list.m_subViewHeight = 60;
		list.m_horizontalShiftPerUnitHeightShift = 0.1f;
		// Its clip camera shows the rows through the list's window, in viewport units.
		list.m_clipCamera = Go("ListCamera", null, 0, 0, -100).AddComponent<Camera>();
		list.m_clipCamera.gameObject.AddComponent<ScrollViewCameraBehaviour>();
		list.m_windowRect = new Rect(0.25f, 0.3f, 0.5f, 0.6f);
		processor.m_powerupStoreUIController = store;

		// The common UI over the screens: its Back button acts for the screen shown.
		GameObject commonUI = Off("CommonUI");
		commonUI.layer = LayerMask.NameToLayer("UI");
		UICommon common = commonUI.AddComponent<UICommon>();
		common.m_commonSubControllerButtonsParentGO = commonUI;
		common.m_activitySpinnerGO = Go("Spinner", commonUI.transform);
		Tab(ButtonsDB.cStore_SubStoreBackBtn, common, 0, -280);
		commonUI.SetActive(true);

		// The credits: a text panel that scrolls up and out.
		CreditsUIController credits = Screen<CreditsUIController>("Credits");
		credits.m_textPanel = Go("CreditsText", credits.transform);
		credits.m_speed = 300;
		credits.m_startWait = 1;
		credits.m_limitEnd = 640;
		processor.m_creditsScreenUIController = credits;
		home.gameObject.SetActive(true);
	}

	// The 2D camera of the screens, and the touch input that casts through it onto layer "UI".
	static void UICamera()
	{
		GameObject cam = Go(Constants.cUI_OrthoCameraName, null, 0, 0, -100);
		Camera view = cam.AddComponent<Camera>();
		view.orthographic = true;
		cam.AddComponent<OrthoCamera>();
		TouchInputManager touch = new GameObject("TouchInputManager").AddComponent<TouchInputManager>();
		touch.mainCamera = view;
		touch.layersAllowedToTouch = 1 << LayerMask.NameToLayer("UI");
	}

	// Level "LoadingScene": the caption and the bar of the loading screen.
	static void LayOutLoadingScreen()
	{
		SceneLoader loader = new GameObject("LoadingScreen").AddComponent<SceneLoader>();
		loader.m_LoadingText = s_loadingCaption = Go("Caption", loader.transform).AddComponent<TextMesh>();
		loader.m_LoadingBar = s_loadingBar = Go("Bar", loader.transform).transform;
		s_barFill = s_loadingBar.localScale.x;
	}

	// Level "Game". Each root is switched on after its fields are set, in an order that lets every
	// script find what it looks up in Awake; GameController's Start runs before those reading the bike.
	static void LayOutGame()
	{
		// The screens: the in-game screen with its notices and its Armour button, and the SaveMe
		// offer with its Restart button. The shield and the sonic wait switched off.
		UICamera();
		UICentralisedProcessor processor = s_processor = new GameObject("UICentralisedProcessor").AddComponent<UICentralisedProcessor>();
		InGameUIController inGame = Screen<InGameUIController>("InGameScreen");
		GameObject note = Go("Notification", inGame.transform);
		inGame.m_notification = note.AddComponent<ObjectiveNotification>();
		inGame.m_notification.m_objectiveText = s_notice = note.AddComponent<TextMesh>();
		Animation noteAnim = inGame.m_notification.m_Animation = note.AddComponent<Animation>();
		noteAnim.playAutomatically = false;
		noteAnim.AddClip(new AnimationClip("ObjectiveNotification", 2f), "ObjectiveNotification");
		processor.m_ingameScreenUIController = inGame;
		Tab(ButtonsDB.cInGame_Armour, inGame, 380, -260);
		inGame.gameObject.SetActive(true);
		UIController saveMe = Screen<UIController>("SaveMeScreen");
		Tab(ButtonsDB.cResult_Restart, saveMe, 0, 0);
		processor.m_shield = Off("Shield");
		processor.m_shield.AddComponent<Rigidbody>().isKinematic = true;
		Box(processor.m_shield, Vector3.zero, new Vector3(3, 2, 1), true, null);
		processor.m_shield.AddComponent<Shield>();
		processor.m_sonic = Off("Sonic");
		processor.m_powerUpDuration = 5;

		// The music: the opening track, then the looping one, and the crash track.
		GameObject audio = Audio(AudioManager.eScene.Game);
		Sound(audio, AudioLibrary.c_Bg_InitialBgMusic, 8f, true, false, false);
		Sound(audio, AudioLibrary.c_Bg_Music_High, 40f, true, true, false);
		Sound(audio, AudioLibrary.c_Bg_Crash, 20f, true, false, false);
		Sound(audio, AudioLibrary.c_Button_Sfx, 0.2f, false, false, false);
		audio.SetActive(true);

		GameController game = new GameObject("GameController").AddComponent<GameController>();

		// The track: chunks, prop sets and track element sets come from their prefabs.
		GameObject track = Off("CChunkManager");
		CChunkManager chunks = track.AddComponent<CChunkManager>();
		GameObject props = GameObject.CreatePrefab("Props");
		props.AddComponent<CPropSet>();
		chunks.m_chunkPrefabs = new GameObject[] { ChunkPrefab() };
		chunks.m_propSetPrefabs = new GameObject[] { props };
		chunks.m_trackElementSetPrefabs = new GameObject[] { TrafficPrefab() };
		chunks.m_powerUpPrefabs = new GameObject[] { Pickup(CPowerUp.ePowerUpType.ePowerUp_Nitro), Pickup(CPowerUp.ePowerUpType.ePowerUp_CoinMagnet) };
		track.SetActive(true);

		// The helicopter is switched on first, so it wakes before HelicopterAttack hides it.
		GameObject h = Off("Helicopter");
		h.AddComponent<AudioSource>().playOnAwake = false;
		CHeli heli = s_heli = h.AddComponent<CHeli>();
		heli.m_topRotar = Go("Rotor", h.transform, 0, 1);
		heli.m_bomb = Go("Bomb", h.transform, 0, -1);
		heli.m_bomb.AddComponent<Bomb>();
		heli.m_bomb.AddComponent<Rigidbody>().isKinematic = true;
		Box(heli.m_bomb, Vector3.zero, Vector3.one, true, Tags.c_bomb);
		heli.m_bombGlow = Go("BombGlow", h.transform);
		heli.m_rocket = Go("Rocket", h.transform, 0, -0.5f);
		heli.m_rocketGlow = Go("RocketGlow", heli.m_rocket.transform);
		heli.m_rocketFire = Go("RocketFire", heli.m_rocket.transform);
		heli.m_rocketTarget = Go("RocketTarget", h.transform);
		heli.m_explosion = Go("Explosion", h.transform);
		heli.m_explosion.AddComponent<ParticleSystem>();
		heli.m_explosion.AddComponent<AudioSource>().playOnAwake = false;
		heli.m_heightRange = new Vector2(4, 12);
		heli.m_dropDownSpeed = heli.m_goUpSpeed = heli.m_RocketDistance = 8;
		heli.m_distanceFromBike = 15;
		heli.m_attackWaitTimeBomb = heli.m_attackWaitTimeRocket = new Vector2(1, 2);
		heli.m_postAttackWaitTime = heli.m_rockectTargetLaneChangeInterval = new Vector2(0.5f, 1.5f);
		heli.m_rocketSpeed = 30;
		heli.m_rocketExplosionDistance = 4.6f;
		h.SetActive(true);
		s_heliState = "gone";
		GameObject attack = Off("HelicopterAttack");
		HelicopterAttack heliAttack = attack.AddComponent<HelicopterAttack>();
		heliAttack.m_helicopter = h;
		heliAttack.m_spawnTimeDelaySinceLastSpawn = 100;
		attack.SetActive(true);

		// The police patrol: Ali and Jai ride behind the bike.
		PolicePatrol patrol = new GameObject("PolicePatrol").AddComponent<PolicePatrol>();
		s_police = patrol.transform;
		patrol.m_patrolVehicles = new Transform[] { Go("Ali", s_police, -0.6f).transform, Go("Jai", s_police, 0.6f).transform };
		foreach (Transform rider in patrol.m_patrolVehicles) rider.gameObject.AddComponent<PatrolVehicle>();

		// The main camera chases the bike.
		BikeFollower follower = new GameObject("Main Camera").AddComponent<BikeFollower>();
		follower.tag = Tags.c_mainCamera;
		follower.m_CameraUsedToFollowBike = follower.gameObject.AddComponent<Camera>();
		follower.m_MinDistanceAwayFromTargetBy = 4;
		follower.m_MaxDistanceAwayFromTargetBy = 7;
		follower.m_FollowerIsAboveFromTargetBy = 2;
		s_camera = follower.transform;

		// The bike with its rider "Aamir" and its engine sound; GameController holds it as bike 0.
		GameObject bike = Off("Bike");
		bike.transform.position = new Vector3(0, 0, 5);
		bike.tag = Tags.c_Player;
		bike.AddComponent<Rigidbody>();
		Box(bike, new Vector3(0, 0.65f, 0), new Vector3(0.6f, 1.2f, 1.6f), false, null);
		BikeController bc = s_bc = bike.AddComponent<BikeController>();
		bc.m_maxSpeed = 72;
		bc.m_acceleration = 14.4f;
		bc.m_powerUpDuration = 4;
		bc.m_wheelFL = Go("WheelFront", bike.transform, 0, 0.4f, 0.7f).AddComponent<WheelCollider>();
		bc.m_wheelFL.radius = 0.4f;
		bc.m_bikeFollower = s_follower = follower;
		// The coin magnet rides ahead of the bike, switched off until it is picked up.
		bc.m_magnet = Off("Magnet");
		bc.m_magnet.transform.parent = bike.transform;
		bc.m_magnet.AddComponent<Rigidbody>().isKinematic = true;
		Box(bc.m_magnet, Vector3.zero, new Vector3(10, 2, 10), true, Tags.c_magnet);
		bc.m_magnet.AddComponent<Magnet>();
		GameObject collect = Go("CollectEffect", bike.transform);
		Animation collectAnim = collect.AddComponent<Animation>();
		collectAnim.playAutomatically = false;
		collectAnim.clip = new AnimationClip("Collect", 0.5f);
		collectAnim.AddClip(collectAnim.clip, "Collect");
		s_collect = collect.AddComponent<CollectEffect>();
		s_collect.m_bikeTransform = bike.transform;
		BikeEssentialComponents parts = new BikeEssentialComponents { m_GameObjectRef = bike, m_TransformRef = bike.transform, m_BikeControllerRef = bc };
		parts.m_TriggerCatcherRef = s_catcher = bike.AddComponent<TriggerCatcher>();
		s_catcher.m_collectEffect = s_collect;
		parts.m_SaveMeRef = bike.AddComponent<SaveMe>();
		parts.m_SaveMeRef.m_saveMeUIController = saveMe;
		parts.m_CrashControllerRef = bike.AddComponent<CrashSceneController>();
		parts.m_ChunckSensorRef = s_sensor = bike.AddComponent<ChunkSensor>();
		GameObject aamir = Go("Aamir", bike.transform, 0, 0.8f);
		// The ragdoll's root bone: kinematic while the rider sits on the bike, with its box.
		GameObject pelvis = Go("Pelvis", aamir.transform);
		s_rider = pelvis.transform;
		pelvis.AddComponent<Rigidbody>().isKinematic = true;
		Box(pelvis, Vector3.zero, new Vector3(0.4f, 0.3f, 0.3f), false, null);
		aamir.AddComponent<Biped>().m_ragdollHierarchy = new Transform[] { pelvis.transform };
		BikeSoundController engine = bc.m_bikesound = Go("EngineSound", bike.transform).AddComponent<BikeSoundController>();
		engine.m_BikeController = bc;
		engine.m_D = engine.m_E = engine.m_L = Clip("Engine", 2f);
		engine.m_WallCollision = Clip("WallScrape", 1f);
		game.m_bikes = new BikeEssentialComponents[] { parts };
		bike.SetActive(true);
		s_bike = bike.transform;

		// What the Restart button resets, in its order.
		ResetLevel reset = new GameObject("ResetLevel").AddComponent<ResetLevel>();
		reset.m_AudioManagerRef = audio.GetComponent<AudioManager>();
		reset.m_ChunkManagerRef = chunks;
		reset.m_GameControllerRef = game;
		reset.m_HelicopterAttackComponentRef = heliAttack;
		reset.m_bikeFollowerComponentRef = follower;
		reset.m_policePatrolComponentRef = patrol;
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
		chunk.m_PlacementMarkers = new GameObject[] { Go("Start", c.transform), Go("End", c.transform, 0, 0, 100), Go("PostEnd", c.transform, 0, 0, 90), Go("PowerUp", c.transform, 0, 0, 50) };
		chunk.m_collider = Box(Go("Road", c.transform), new Vector3(0, -0.5f, 50), new Vector3(12, 1, 100), false, null);
		GameObject[] road = { chunk.m_collider.gameObject, Go("LeftWall", c.transform, -6.5f), Go("RightWall", c.transform, 6.5f) };
		for (int i = 0; i < 3; i++) road[i].layer = LayerMask.NameToLayer("Road");
		for (int i = 1; i < 3; i++) Box(road[i], new Vector3(0, 4, 50), new Vector3(1, 8, 100), false, null);
		Box(Go("EnterTrigger", c.transform, 0, 2, 1), Vector3.zero, new Vector3(12, 4, 1), true, Tags.c_ChunkEnterTrigger);
		Box(Go("ExitTrigger", c.transform, 0, 2, 99), Vector3.zero, new Vector3(12, 4, 1), true, Tags.c_ChunkExitTrigger);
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
		// Coins on the outer lanes, which only a magnet brings to the bike.
		elements.m_collectableContainer = Go("Coins", set.transform);
		for (int x = -4; x <= 4; x += 8)
		{
			GameObject coin = Go("Coin", elements.m_collectableContainer.transform, x, 0.5f, 70);
			coin.AddComponent<CTrackElement>();
			coin.AddComponent<Movebytransfrom>();
			Box(coin, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f), true, Tags.c_childCoin);
		}
		return set;
	}

	// A power-up pickup of the given type, laid on a chunk's power-up marker.
	static GameObject Pickup(CPowerUp.ePowerUpType type)
	{
		GameObject pickup = GameObject.CreatePrefab(type.ToString());
		pickup.AddComponent<CPowerUp>().m_powerUpType = type;
		Box(pickup, new Vector3(0, 0.75f, 0), new Vector3(1.5f, 1.5f, 1.5f), true, null);
		return pickup;
	}

	static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// A switched-off object: its components wake when it is switched on, after their fields are set.
	static GameObject Off(string name)
	{
		GameObject go = new GameObject(name);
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

	// A button of a screen or of the common UI (a UIButton there), named as ButtonsDB names it: a
	// 160 by 60 quad with its touch box.
	static void Tab(string name, Component screen, float x, float y)
	{
		GameObject go = Go(name, screen.transform, x, y);
		Mesh quad = new Mesh();
		quad.vertices = new Vector3[] { new Vector3(-80, -30), new Vector3(80, -30), new Vector3(-80, 30), new Vector3(80, 30) };
		go.AddComponent<MeshFilter>().mesh = quad;
		UITabButton tab = screen is UICommon ? go.AddComponent<UIButton>() : go.AddComponent<UITabButton>();
		tab.GetComponent<BoxCollider>().size = new Vector3(160, 60, 1);
		tab.m_parentUIController = screen as UIController;
		tab.m_labelText = name;
	}

	// The (switched-off) audio manager, with music fade curves from silence to full and back.
	static GameObject Audio(AudioManager.eScene scene)
	{
		GameObject go = Off("AudioManager");
		AudioManager manager = go.AddComponent<AudioManager>();
		manager.m_CurrentScene = scene;
		manager.m_Settings.m_MusicFadeInCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		manager.m_Settings.m_MusicFadeOutCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
		return go;
	}

	// One of the audio manager's sources; its name comes from its clip, named as AudioLibrary does.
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
