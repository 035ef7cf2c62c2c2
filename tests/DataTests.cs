using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests
{
	// The audio manager as a scene holds it: its settings are filled in before it wakes.
	static AudioManager MakeAudioManager()
	{
		GameObject go = new GameObject("AudioManager");
		go.SetActive(false);
		AudioManager manager = go.AddComponent<AudioManager>();
		manager.m_Settings.m_MusicFadeInCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
		manager.m_Settings.m_MusicFadeOutCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
		manager.m_CurrentScene = AudioManager.eScene.Invalid;
		go.SetActive(true);
		return manager;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	static string NameOf(object storeItem)
	{
		return (string)((Dictionary<string, object>)storeItem)[ControlSystemConstants.kStoreItemName];
	}

	[Fact]
	public void FirstLaunchInUILevel_GivesFullMusicAndEffectVolumes()
	{
		EngineLoop.Clear();
		Application.LoadLevel("UI");
		EngineLoop.Frame(0.02f);

		AudioManager manager = MakeAudioManager();

		Assert.Equal(1, PlayerPrefs.GetInt(Constants.kPreference_LaunchCount));
		Assert.Equal(1f, manager.MusicVolume);
		Assert.Equal(1f, manager.SoundEffectsVolume);
	}

	[Fact]
	public void Crash_CountsAGamePlayed()
	{
		EngineLoop.Clear();
		MakeAudioManager();
		AudioSource crashMusic = Add<AudioSource>("CrashMusic");
		crashMusic.clip = AudioClip.Create("CrashScene_Bg_Score", 44100, 1, 44100, false, false);
		crashMusic.gameObject.AddComponent<AudioSourceComponent>();

		// The in-game screen that the crash notice goes to.
		ObjectiveNotification notice = Add<ObjectiveNotification>("Notice");
		notice.m_objectiveText = notice.gameObject.AddComponent<TextMesh>();
		notice.gameObject.AddComponent<Animation>();
		InGameUIController inGame = Add<InGameUIController>("InGame");
		inGame.m_notification = notice;
		Add<UICentralisedProcessor>("UICentralisedProcessor").m_ingameScreenUIController = inGame;

		Biped rider = Add<Biped>("Aamir");
		rider.m_ragdollHierarchy = new Transform[] { new GameObject("Hips").transform };
		Transform patrol = new GameObject("PolicePatrol").transform;
		patrol.gameObject.AddComponent<PolicePatrol>().enabled = false;
		Add<PatrolVehicle>("Ali", patrol).enabled = false;
		Add<PatrolVehicle>("Jai", patrol).enabled = false;

		GameObject bike = new GameObject("Bike");
		bike.AddComponent<Rigidbody>();
		bike.AddComponent<BikeController>();
		CrashSceneController crash = bike.AddComponent<CrashSceneController>();
		crash.m_BikeSound = new GameObject("BikeSound");
		GameObject follower = new GameObject("Follower");
		follower.SetActive(false);
		crash.m_bikeFollower = follower.AddComponent<BikeFollower>();
		EngineLoop.Frame(0.02f);

		ControlSystem control = ControlSystem.SharedInstance();
		Assert.Equal(0, control.getTotalGamesPlayed());
		crash.OnCrash(null);
		Assert.Equal(1, control.getTotalGamesPlayed());
	}

	[Fact]
	public void StoreScreens_GetTheShippedLists()
	{
		EngineLoop.Clear();

		// The power-up store: one row per shipped power-up.
		PowerupUIController powerups = Add<PowerupUIController>("PowerupStore");
		UIVerticalScrollView list = Add<UIVerticalScrollView>("List", powerups.transform);
		list.subviewsParentGO = new GameObject("Rows");
		list.m_subviewGO = GameObject.CreatePrefab("Row");
		list.m_subviewGO.AddComponent<UIScrollViewSubView>();
		powerups.m_PowerupScrollView = list;
		powerups.onEnter();

		string[] named = { ControlSystemConstants.cMegaCoins, ControlSystemConstants.cNearMiss, ControlSystemConstants.cCoinMagnet,
			ControlSystemConstants.cNitro, ControlSystemConstants.cScoreMultiplier, ControlSystemConstants.cHeadStart,
			ControlSystemConstants.cSonicPulse, ControlSystemConstants.cArmour, ControlSystemConstants.cSaveMe };
		List<string> rows = new List<string>();
		foreach (UIScrollViewSubView row in list.subviewsParentGO.GetComponentsInChildren<UIScrollViewSubView>())
		{
			rows.Add(NameOf(row.property));
			Assert.IsType<int>(row.property[ControlSystemConstants.kStoreItemValue]);
		}
		Assert.Equal(named, rows.ToArray());

		// The costume store: a model per costume material, the data list from the shipped costumes.
		GameObject model = GameObject.CreatePrefab("Costume");
		GameObject mesh = new GameObject("mesh");
		mesh.transform.parent = model.transform;
		GameObject skin = new GameObject("Aamir3");
		skin.transform.parent = mesh.transform;
		skin.AddComponent<SkinnedMeshRenderer>();
		GameObject costumes = new GameObject("CostumeStore");
		costumes.SetActive(false);
		CostumeUIController store = costumes.AddComponent<CostumeUIController>();
		store.m_accessoryPrefabModelList = new GameObject[] { model };
		store.m_AccessoryParent = new GameObject("Models");
		store.m_costumeMaterialsList = new Material[] { new Material((Shader)null), new Material((Shader)null), new Material((Shader)null) };
		costumes.SetActive(true);
		EngineLoop.Frame(0.02f);

		Assert.Equal(new[] { "Classic", "Racer", "Stealth" }, store.m_DataList.ConvertAll(NameOf).ToArray());
	}

	static void AssertSameData(object expected, object actual)
	{
		if (expected is Dictionary<string, object>)
		{
			Dictionary<string, object> e = (Dictionary<string, object>)expected, a = (Dictionary<string, object>)actual;
			Assert.Equal(e.Count, a.Count);
			foreach (KeyValuePair<string, object> pair in e)
				AssertSameData(pair.Value, a[pair.Key]);
		}
		else if (expected is List<object>)
		{
			List<object> e = (List<object>)expected, a = (List<object>)actual;
			Assert.Equal(e.Count, a.Count);
			for (int i = 0; i < e.Count; i++)
				AssertSameData(e[i], a[i]);
		}
		else
		{
			Assert.Equal(expected, actual);
		}
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void XmlParser_RoundTripsNestedDataThroughDisk(bool encoded)
	{
		EngineLoop.Clear();
		Dictionary<string, object> saved = new Dictionary<string, object>
		{
			{ "player", "Rider" },
			{ "coins", 1250 },
			{ "best", 812.5f },
			{ "soundOn", true },
			{ "bikes", new List<object> { 1, 3, new Dictionary<string, object> { { "name", "Chopper" }, { "cost", 900 } } } },
			{ "stats", new Dictionary<string, object> { { "runs", 7 }, { "costume", new Dictionary<string, object> { { "name", "Racer" } } } } },
		};
		string path = Path.Combine(Path.GetTempPath(), "DataTests_" + Guid.NewGuid().ToString("N") + ".txt");
		try
		{
			XmlParser.SharedInstance().writeToDisk(path, saved, encoded);
			Assert.Equal(encoded, !File.ReadAllText(path).Contains("Chopper"));

			Dictionary<string, object> loaded = null;
			Assert.True(XmlParser.SharedInstance().loadFromPathFromNonResourceFolder(path, ref loaded, encoded));
			AssertSameData(saved, loaded);
		}
		finally
		{
			File.Delete(path);
		}
	}
}
