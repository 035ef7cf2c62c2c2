/*
 * Tests that drive whole screens through UICentralisedProcessor, the way a scene wires them
 * together. Touches and key presses go in through Input stubs one EngineLoop frame at a time, and
 * the tests check which screens are active, which sound plays and which scene loads. MenuScene
 * rebuilds the shared pieces for each test: the orthographic UI camera, a TouchInputManager over
 * all layers, an AudioManager with a button sound, and the processor. Screen, Button and Touch
 * then build screens, buttons that can be hit, and single touches on them. The store and crash
 * tests add their own objects and read results back from the stores and from ControlSystem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static UIPartsTests;

// Screens through UICentralisedProcessor, as a menu or game scene joins them.
public class UITests
{
	static string NameOf(object storeItem)
	{
		// A store item is a dictionary keyed by ControlSystemConstants names; the casts throw if
		// an item has another shape or its name is not a string.
		return (string)((Dictionary<string, object>)storeItem)[ControlSystemConstants.kStoreItemName];
	}

	static T Screen<T>(string name, bool shown) where T : UIController
	{
		// Make wakes the screen while it is active, so a screen asked for as hidden has still run
		// Awake before it is switched off.
		T screen = Make<T>(name, null);
		screen.gameObject.SetActive(shown);
		return screen;
	}

	// AudioManager with one effect source per name.
	static AudioSource[] Sounds(params string[] names)
	{
		AudioManager audio = Make<AudioManager>("AudioManager", null, a => {
			// The manager starts with no scene and with linear fades, 0 to 1 in and 1 to 0 out.
			a.m_CurrentScene = AudioManager.eScene.Invalid;
			a.m_Settings = new AudioManagerSettings {
				m_MusicFadeInCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)),
				m_MusicFadeOutCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0)) };
		});
		return Array.ConvertAll(names, n => Make<AudioSourceComponent>(n, audio.transform, s => {
			AudioSource source = s.gameObject.AddComponent<AudioSource>();
			source.playOnAwake = false;
			// Each clip is 44100 samples at 44100 Hz, one second long, so isPlaying stays true
			// across the few 0.02 s frames a test runs afterwards; playOnAwake off keeps the
			// source silent until something plays it.
			source.clip = AudioClip.Create(n, 44100, 1, 44100, false, false);
		}).GetComponent<AudioSource>());
	}

	// The menu scene: the 2D camera, touch input, the button sound and the processor.
	static UICentralisedProcessor MenuScene(out AudioSource buttonSound)
	{
		EngineLoop.Clear();
		Camera cam = new GameObject(Constants.cUI_OrthoCameraName).AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 320;
		// At z −100 the camera is behind screens built at z 0, so they lie in front of it.
		cam.transform.position = new Vector3(0, 0, -100);
		// A mask of −1 has every bit set, so touches reach objects on any layer.
		Make<TouchInputManager>("TouchInputManager", null, t => { t.mainCamera = cam; t.layersAllowedToTouch = -1; });
		buttonSound = Sounds("Button")[0];
		return new GameObject("UICentralisedProcessor").AddComponent<UICentralisedProcessor>();
	}

	static UIButton Button(string name, UIController parent, float x = 0)
	{
		UIButton button = Make<UIButton>(name, parent.transform, b => {
			Mesh quad = new Mesh();
			// The quad spans 100 by 40, the same as the collider, so a touch at the button's
			// centre lands inside it.
			quad.vertices = new[] { new Vector3(-50, -20, 0), new Vector3(50, -20, 0), new Vector3(-50, 20, 0), new Vector3(50, 20, 0) };
			b.gameObject.AddComponent<MeshFilter>().mesh = quad;
			b.GetComponent<BoxCollider>().size = new Vector3(100, 40, 1);
			b.m_parentUIController = parent;
		});
		// The position is set after the button wakes, in world space.
		button.transform.position = new Vector3(x, 0, 0);
		return button;
	}

	static void Touch(Component target, TouchPhase phase, float dy = 0)
	{
		// The touch goes at the target's screen point as seen through UIUtility.Get2dCamera; dy
		// becomes the touch's delta for drags, and one frame processes it.
		Vector3 p = UIUtility.Get2dCamera().WorldToScreenPoint(target.transform.position);
		Input.SetTouches(new Touch { position = new Vector2(p.x, p.y), deltaPosition = new Vector2(0, dy), phase = phase, tapCount = 1 });
		EngineLoop.Frame(0.02f);
	}

	[Fact]
	public void TouchEndingOnAButton_PlaysTheButtonSoundAndOpensItsScreen()
	{
		AudioSource buttonSound;
		UICentralisedProcessor processor = MenuScene(out buttonSound);
		MainMenuUIController home = Screen<MainMenuUIController>("Home", true);
		processor.m_menuScreenUIController = Screen<MenuUIController>("MenuScreen", false);
		UIButton menuButton = Button(ButtonsDB.cHome_MenuBtn, home);
		// One frame lets the scene start before any touch.
		EngineLoop.Frame(0.02f);

		Touch(menuButton, TouchPhase.Began);
		// A touch that only begins plays no sound and switches no screen; the action waits for the
		// touch to end over the button.
		Assert.False(buttonSound.isPlaying);
		Assert.False(processor.m_menuScreenUIController.gameObject.activeSelf);

		Touch(menuButton, TouchPhase.Ended);
		Assert.True(buttonSound.isPlaying);
		Assert.True(processor.m_menuScreenUIController.gameObject.activeSelf);
		Assert.False(home.gameObject.activeSelf);
	}

	[Fact]
	public void PlayButton_StartsTheGameLevelThroughTheLoadingScreen()
	{
		AudioSource buttonSound;
		MenuScene(out buttonSound);
		UIButton play = Button(ButtonsDB.cGeneral_PlayBtn, Screen<MenuUIController>("MenuScreen", true));
		EngineLoop.Frame(0.02f);

		Touch(play, TouchPhase.Began);
		Touch(play, TouchPhase.Ended);
		Assert.Equal("LoadingScene", Application.loadedLevelName);
		// The play button hands the game scene's name to SceneLoader and shows the loading scene
		// first.
		Assert.Equal(ControlSystemConstants.cGame, SceneLoader.m_LoadSceneName);
	}

	[Fact]
	public void EscapeOrABackButton_ReturnsToTheScreenBelow()
	{
		AudioSource buttonSound;
		UICentralisedProcessor processor = MenuScene(out buttonSound);
		MainMenuUIController home = Screen<MainMenuUIController>("Home", true);
		MenuUIController menu = Screen<MenuUIController>("MenuScreen", false);
		CreditsUIController credits = Make<CreditsUIController>("Credits", null, c => c.m_textPanel = new GameObject("Text"));
		credits.gameObject.SetActive(false);
		processor.m_menuScreenUIController = menu;
		processor.m_creditsScreenUIController = credits;
		UIButton back = Button(ButtonsDB.cGeneral_BackBtn, menu, 200);
		EngineLoop.Frame(0.02f);
		// The two pushes stack home under the menu and the menu under credits, without any
		// touches.
		processor.pushController(home, menu);
		processor.pushController(menu, credits);

		Input.SetKeyDown(KeyCode.Escape);
		// Escape closes the top screen, credits, and returns to the menu below it.
		EngineLoop.Frame(0.02f);
		Assert.False(credits.gameObject.activeSelf);
		Assert.True(menu.gameObject.activeSelf);

		// A touch that only ends over the back button is enough to close the menu and go back to
		// home.
		Touch(back, TouchPhase.Ended);
		Assert.False(menu.gameObject.activeSelf);
		Assert.True(home.gameObject.activeSelf);
	}

	[Fact]
	public void PowerupStore_ListsTheStoresItemsAndScrollsThemAlongTheirSlant()
	{
		AudioSource buttonSound;
		UICentralisedProcessor processor = MenuScene(out buttonSound);
		MainMenuUIController home = Screen<MainMenuUIController>("Home", true);
		PowerupUIController store = Screen<PowerupUIController>("PowerupStore", false);
		// The prefab row with a UIScrollViewSubView is the template; the list is expected to hold
		// one such row per store item.
		GameObject row = GameObject.CreatePrefab("Row");
		row.AddComponent<UIScrollViewSubView>();
		store.m_PowerupScrollView = Make<UIVerticalScrollView>("List", store.transform, l => {
			l.m_subviewGO = row;
			l.subviewsParentGO = new GameObject("Rows");
			l.subviewsParentGO.transform.parent = l.transform;
			l.m_subViewHeight = 100;
			// Each row step of 100 units shifts 0.2 × 100 = 20 units sideways.
			l.m_horizontalShiftPerUnitHeightShift = 0.2f;
			l.gameObject.AddComponent<BoxCollider>().size = new Vector3(400, 400, 1);
		});
		processor.m_powerupStoreUIController = store;

		// The store opens through actionForButton with a bare object named after its button,
		// without a touch.
		processor.actionForButton(home, new GameObject(ButtonsDB.cStore_PowerupsBtn));
		EngineLoop.Frame(0.02f);

		List<object> items = ControlSystem.SharedInstance().getStorePowerupItems();
		Transform rows = store.m_PowerupScrollView.subviewsParentGO.transform;
		// The shipped power-ups, in the shipped order.
		Assert.Equal(new[] { ControlSystemConstants.cMegaCoins, ControlSystemConstants.cNearMiss, ControlSystemConstants.cCoinMagnet,
			ControlSystemConstants.cNitro, ControlSystemConstants.cScoreMultiplier, ControlSystemConstants.cHeadStart,
			ControlSystemConstants.cSonicPulse, ControlSystemConstants.cArmour, ControlSystemConstants.cSaveMe }, items.ConvertAll(NameOf).ToArray());
		Assert.Equal(items.Count, rows.childCount);
		for (int i = 0; i < items.Count; i++)
		{
			Assert.Same(items[i], rows.GetChild(i).GetComponent<UIScrollViewSubView>().property);
			// Row i sits at (−20 i, −100 i): one row height lower and one slant step further left
			// per row.
			Assert.Equal(new Vector3(-20 * i, -100 * i, 0), rows.GetChild(i).localPosition);
		}
		// Nine rows give 9 × 100 = 900 of height and 0.2 × 900 = 180 of sideways travel.
		Assert.Equal(new Vector2(180, 900), store.m_PowerupScrollView.contentSize);

		Touch(store.m_PowerupScrollView, TouchPhase.Moved, 150);
		// A drag of 150 moves the rows up 150 and right 0.2 × 150 = 30, back along the slant.
		Assert.Equal(new Vector3(30, 150, 0), rows.localPosition);
		Touch(store.m_PowerupScrollView, TouchPhase.Moved, 5000);
		// A drag of 5000 stops at the content size, (180, 900).
		Assert.Equal(new Vector3(180, 900, 0), rows.localPosition);
	}

	[Fact]
	public void CostumeStore_BuildsOneHiddenModelPerMaterialAndShowsTheChosenOne()
	{
		EngineLoop.Clear();
		// The saved costume choice is 1, so only the second model is expected to be shown.
		PlayerPrefs.SetInt(Constants.kPreference_UsingCostume, 1);
		GameObject rider = GameObject.CreatePrefab("Rider");
		GameObject mesh = new GameObject("mesh");
		mesh.transform.parent = rider.transform;
		GameObject body = new GameObject("Aamir3");
		body.transform.parent = mesh.transform;
		body.AddComponent<SkinnedMeshRenderer>();
		Material[] costumes = { new Material(Shader.Find("Diffuse")), new Material(Shader.Find("Diffuse")), new Material(Shader.Find("Diffuse")) };

		CostumeUIController store = Make<CostumeUIController>("CostumeStore", null, c => {
			c.m_costumeMaterialsList = costumes;
			c.m_accessoryPrefabModelList = new[] { rider };
			c.m_AccessoryParent = new GameObject("Models");
		});
		// One frame lets the store build its named data list and one model per costume material.
		EngineLoop.Frame(0.02f);

		Assert.Equal(new[] { "Classic", "Racer", "Stealth" }, store.m_DataList.ConvertAll(NameOf).ToArray());
		GameObject[] models = store.m_AccessoryModelList;
		Assert.Equal(costumes.Length, models.Length);
		for (int i = 0; i < models.Length; i++)
		{
			Assert.Same(store.m_AccessoryParent.transform, models[i].transform.parent);
			// Each copy's body, found under its "mesh" child, gets its own costume material and
			// the StoreItems layer.
			Assert.Same(costumes[i], models[i].transform.Find("mesh/Aamir3").renderer.sharedMaterial);
			Assert.Equal(LayerMask.NameToLayer("StoreItems"), models[i].transform.Find("mesh/Aamir3").gameObject.layer);
			Assert.Equal(i == 1, models[i].activeSelf);
		}
	}

	[Fact]
	public void Crash_ShowsTheCrashNoticeOnTheInGameScreen()
	{
		EngineLoop.Clear();
		InGameUIController inGame = Screen<InGameUIController>("InGameUI", true);
		inGame.m_notification = Make<ObjectiveNotification>("Notice", inGame.transform, n => {
			n.m_objectiveText = n.gameObject.AddComponent<TextMesh>();
			n.m_Animation = n.gameObject.AddComponent<Animation>();
			n.m_Animation.AddClip(new AnimationClip("ObjectiveNotification", 2f), "ObjectiveNotification");
		});
		// The processor holds the in-game screen where the crash notice is expected.
		new GameObject("UICentralisedProcessor").AddComponent<UICentralisedProcessor>().m_ingameScreenUIController = inGame;
		// Provides the effect source named CrashScene_Bg_Score.
		Sounds("CrashScene_Bg_Score");
		// The patrol, its vehicles and the camera follower are present but disabled, so they do
		// nothing each frame.
		GameObject police = Make<PolicePatrol>("PolicePatrol", null, p => p.enabled = false).gameObject;
		Make<PatrolVehicle>("Ali", police.transform, v => v.enabled = false);
		Make<PatrolVehicle>("Jai", police.transform, v => v.enabled = false);
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<BikeFollower>().enabled = false;
		GameObject bike = new GameObject("Bike");
		bike.AddComponent<Rigidbody>();
		// It stands: there is no track here.
		bike.AddComponent<BikeController>().enabled = false;
		// The ragdoll hierarchy is a single hips bone.
		Make<Biped>("Aamir", bike.transform, b => b.m_ragdollHierarchy = new[] { new GameObject("Hips").transform });
		CrashSceneController crash = bike.AddComponent<CrashSceneController>();
		crash.m_BikeSound = new GameObject("BikeSound");
		EngineLoop.Frame(0.02f);

		Assert.Equal(0, ControlSystem.SharedInstance().getTotalGamesPlayed());
		// OnCrash is called directly with null rather than coming from a collision.
		crash.OnCrash(null);

		// The session ends as a game played.
		Assert.Equal(1, ControlSystem.SharedInstance().getTotalGamesPlayed());
		// The in-game notice shows the crash text and runs its two-second clip.
		Assert.Equal(NotificationDB.c_Notificaton_Crashed, inGame.m_notification.m_objectiveText.text);
		Assert.True(inGame.m_notification.m_Animation.IsPlaying("ObjectiveNotification"));
	}
}
