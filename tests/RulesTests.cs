/*
 * Scene-based tests begin with EngineLoop.Clear and build only the objects they need. The chunk
 * tests share Track, which places two copies of one bent chunk end to end, and must link them with
 * SetAtfer before they query points, lane segments, directions and distances. The saved-data
 * helpers use unique temporary paths and delete them in finally blocks. The pool, touch and track
 * element set tests step time with EngineLoop.Run or Frame and read component state between steps.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Rules and branches the game rests on: chunk geometry at and past a chunk's ends, the saved data
// format's nesting, lifetime scores, track element sets, touch input and the object pool.
public class RulesTests
{
	/// <summary>
	/// Vectors count as equal within 0.001; the message shows both vectors.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);
	}

	// A chunk of five lanes 3 apart, waypoints 10 apart; the second segment turns to (.6, 0, .8).
	static readonly Vector3 Turned = new Vector3(.6f, 0, .8f);

	/// <summary>
	/// Built inactive and woken only once positioned with its lanes in place. Lane l is offset
	/// (l-2)*3, from -6 to 6. The offset at the third point is rotated by the turn, so it stays
	/// square to the turned segment.
	/// </summary>
	static CChunk Chunk(Vector3 at, Quaternion heading)
	{
		GameObject go = new GameObject("Chunk");
		go.SetActive(false);
		go.transform.position = at;
		go.transform.rotation = heading;
		Quaternion turn = Quaternion.LookRotation(Turned);
		Vector3[] centres = { Vector3.zero, new Vector3(0, 0, 10), new Vector3(0, 0, 10) + Turned * 10 };
		CChunk chunk = go.AddComponent<CChunk>();
		chunk.m_lanes = new GameObject[5];
		for (int l = 0; l < 5; l++)
		{
			chunk.m_lanes[l] = Child("Lane" + l, go.transform, Vector3.zero);
			for (int k = 0; k < 3; k++)
			{
				Child("P" + k, chunk.m_lanes[l].transform, centres[k] + (k == 2 ? turn : Quaternion.identity) * new Vector3((l - 2) * 3, 0, 0));
			}
		}
		go.SetActive(true);
		return chunk;
	}

	// Chunk a at the origin, b at a's end (6, 0, 18) facing on along the turn.
	static CChunk[] Track()
	{
		EngineLoop.Clear();
		CChunk a = Chunk(Vector3.zero, Quaternion.identity);
		CChunk b = Chunk(new Vector3(6, 0, 18), Quaternion.LookRotation(Turned));
		return new[] { a, b };
	}

	[Fact]
	public void ChunkPointAtDistance_HandsOverAtTheEndAndIsZeroOffTheTrack()
	{
		CChunk[] t = Track();
		t[0].SetAtfer(null, null);
		t[1].SetAtfer(t[0], null);
		// Two 10-long segments give a length of 20.
		Assert.Equal(20f, t[0].chunkDistance, 3);
		Near(Vector3.zero, t[0].GetPointAtDistance(0));
		// 10 along the first segment, then 5 along the turn: (0, 0, 10) + 5 * (0.6, 0, 0.8) = (3,
		// 0, 14).
		Near(new Vector3(3, 0, 14), t[0].GetPointAtDistance(15));
		// Exactly at the end the next chunk's start answers.
		Near(new Vector3(6, 0, 18), t[0].GetPointAtDistance(20));
		// The right-most lane sits at x +6, so 5 along it is (6, 0, 5).
		Near(new Vector3(6, 0, 5), t[0].GetPointAtDistance(5, CChunk.eLaneType.eLaneRightMost));
		// Past the last chunk, or before the asked one.
		Near(Vector3.zero, t[0].GetPointAtDistance(40));
		// b starts at 20, so 5 comes before it.
		Near(Vector3.zero, t[1].GetPointAtDistance(5));
	}

	[Fact]
	public void ChunkLanePoint_FindsTheSegmentItsDirectionAndTheDistanceFromTheTrackStart()
	{
		CChunk[] t = Track();
		CChunk a = t[0], b = t[1];
		// Not yet placed: no planes, the first segment.
		Assert.Equal(0, a.GetLanePoint(new Vector3(0, 0, -50)));
		a.SetAtfer(null, null);
		b.SetAtfer(a, null);

		// The second point is (3, 0, 14), five along the turn, plus 2 * (0.8, 0, -0.6), a step
		// square to the turn.
		Vector3 first = new Vector3(1, 0, 5), second = new Vector3(4.6f, 0, 12.8f);
		Assert.Equal(0, a.GetLanePoint(first));
		// The direction is the whole 10-long segment vector, not a unit vector.
		Near(new Vector3(0, 0, 10), a.GetDirectionAt(first));
		Assert.Equal(5f, a.GetDistanceToPoint(first), 3);
		// Two off the middle of the turned segment, five along it.
		Assert.Equal(1, a.GetLanePoint(second));
		Near(Turned * 10, a.GetDirectionAt(second));
		// The first segment's 10 plus 5 along the second.
		Assert.Equal(15f, a.GetDistanceToPoint(second), 3);

		// Behind the start and past the end: no segment, no direction, no distance.
		Vector3 behind = new Vector3(0, 0, -1), onB = new Vector3(9, 0, 22);
		foreach (Vector3 p in new[] { behind, onB })
		{
			Assert.Equal(-1, a.GetLanePoint(p));
			Near(Vector3.zero, a.GetDirectionAt(p));
			Assert.Equal(0f, a.GetDistanceToPoint(p));
		}
		// The next chunk counts on from where this one ends.
		Assert.Equal(0, b.GetLanePoint(onB));
		// onB is (6, 0, 18) + 5 * Turned, so 20 + 5.
		Assert.Equal(25f, b.GetDistanceToPoint(onB), 3);
		Assert.Equal(20f, b.GetDistanceToPoint(new Vector3(6, 0, 18)), 3);
		// A point 0.01 short of a's end reads 19.99 on a, so distances from a and b meet at the
		// joint.
		Assert.Equal(19.99f, a.GetDistanceToPoint(new Vector3(6, 0, 18) - Turned * .01f), 3);
	}

	/// <summary>
	/// Writes the text to a unique temporary file unless it is null, in which case no file exists.
	/// It returns the dictionary as the loader left it and reports through found whether a file was
	/// read.
	/// </summary>
	static Dictionary<string, object> Load(string text, out bool found)
	{
		string path = Path.Combine(Path.GetTempPath(), "RulesTests_" + System.Guid.NewGuid().ToString("N") + ".txt");
		Dictionary<string, object> d = null;
		try
		{
			if (text != null) File.WriteAllText(path, text);
			found = XmlParser.SharedInstance().loadFromPathFromNonResourceFolder(path, ref d);
		}
		finally { File.Delete(path); }
		return d;
	}

	[Fact]
	public void XmlParser_WritesAndReadsListsInDictsInListsEmptyDictsAndColonsInValues()
	{
		EngineLoop.Clear();
		Dictionary<string, object> saved = new Dictionary<string, object> {
			{ "rows", new List<object> { new Dictionary<string, object> { { "tags", new List<object> { 1, "a" } }, { "none", new Dictionary<string, object>() } }, 2 } },
			{ "link", "http://host:80/x" } };
		string path = Path.Combine(Path.GetTempPath(), "RulesTests_" + System.Guid.NewGuid().ToString("N") + ".txt");
		string text;
		try
		{
			XmlParser.SharedInstance().writeToDisk(path, saved);
			text = File.ReadAllText(path);
		}
		finally { File.Delete(path); }
		// A container n levels below the top dictionary carries n '#' on the outside of its
		// brackets, and the commas inside it are followed by n '#'. So the rows list has one, the
		// row dictionary two, and the tags list and empty dictionary three. The colons inside the
		// link value are written unchanged.
		Assert.Equal("{rows:#[##{tags:###[1,###a]###,##none:###{}###}##,#2]#,link:http://host:80/x}", text);

		bool found;
		Dictionary<string, object> d = Load(text, out found);
		Assert.True(found);
		Assert.Equal("http://host:80/x", d["link"]);
		List<object> rows = (List<object>)d["rows"];
		Assert.Equal(2, rows.Count);
		// Numbers come back as ints, not strings.
		Assert.Equal(2, rows[1]);
		Dictionary<string, object> row = (Dictionary<string, object>)rows[0];
		Assert.Equal(new List<object> { 1, "a" }, (List<object>)row["tags"]);
		Assert.Empty((Dictionary<string, object>)row["none"]);
		Assert.Empty(Load("{}", out found));
	}

	[Fact]
	public void XmlParser_MissingFilesLeaveTheOutputAndResourcesDropTheFolder()
	{
		EngineLoop.Clear();
		bool found;
		// With no file, the output stays null and found is false.
		Assert.Null(Load(null, out found));
		Assert.False(found);
		Dictionary<string, object> kept = new Dictionary<string, object>(), d = kept;
		Assert.False(XmlParser.SharedInstance().loadFromResourceFolder("NoSuchData.txt", ref d));
		// A missing resource leaves the caller's dictionary untouched, the same instance.
		Assert.Same(kept, d);
		// The folder part of the path is ignored, so the name alone locates the StoreData
		// resource.
		Assert.True(XmlParser.SharedInstance().loadFromResourceFolder("any/folder/StoreData.txt", ref d));
		Assert.Equal(3, ((List<object>)d[ControlSystemConstants.kStoreCostumes]).Count);
	}

	[Fact]
	public void CumulativeScore_SumsRunsAndKeepsTheBestSingleRun()
	{
		CumulativeScore total = new CumulativeScore();
		// A default session counts toward the session total and leaves every maximum at 0.
		total.addSessionToCumulativeScore(new SessionScore());
		Assert.Equal(0f, total.maxDistanceCoveredInSingleRun);
		total.addSessionToCumulativeScore(new SessionScore(100, 5, 300));
		total.addSessionToCumulativeScore(new SessionScore(50, 9, 200));
		Assert.Equal(3, total.sessionCount);
		Assert.Equal(150f, total.distanceCovered);
		Assert.Equal(14, total.coinsCollected);
		// Each maximum is kept per field: distance 100 and score 300 come from the first run,
		// coins 9 from the second.
		Assert.Equal(100f, total.maxDistanceCoveredInSingleRun);
		Assert.Equal(9, total.maxCoinsInSingleRun);
		Assert.Equal(300f, total.maxScoreInSingleRun);
	}

	/// <summary>
	/// With a null parent this makes a root placed at the given point.
	/// </summary>
	static GameObject Child(string name, Transform parent, Vector3 at)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = at;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	[Fact]
	public void TrackElementSet_BringsBackKnockedObstaclesThenTakenCoinsAfterTheirDelays()
	{
		EngineLoop.Clear();
		GameObject root = new GameObject("Set");
		root.SetActive(false);
		GameObject obstacles = Child("Obstacles", root.transform, Vector3.zero);
		GameObject coins = Child("Coins", root.transform, Vector3.zero);
		CTrackElement barrel = Child("Barrel", obstacles.transform, new Vector3(3, 0, 10)).AddComponent<CTrackElement>();
		CTrackElement coin = Child("Coin", coins.transform, new Vector3(0, 1, 5)).AddComponent<CTrackElement>();
		foreach (CTrackElement e in new[] { barrel, coin })
		{
			e.m_CollionSoundClip = AudioClip.Create("Hit", 44100, 1, 44100, false, false);
			e.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		}
		CTrackElementSet set = root.AddComponent<CTrackElementSet>();
		set.m_obstacleContainer = obstacles;
		set.m_collectableContainer = coins;
		root.SetActive(true);
		// Activating the set hides both containers until Init.
		Assert.False(obstacles.activeSelf || coins.activeSelf);
		set.Init(null, 0);
		// Obstacles appear between 0.15 and 0.25 s after Init; coins appear between 0.25 and 0.35
		// s.
		EngineLoop.Run(0.15f);
		Assert.False(obstacles.activeSelf || coins.activeSelf);
		EngineLoop.Run(0.1f);
		Assert.True(obstacles.activeSelf && !coins.activeSelf);
		EngineLoop.Run(0.1f);
		Assert.True(coins.activeSelf);

		// A player's hit sounds once, however often it touches while the sound plays; a hit by
		// anything else stays silent.
		GameObject other = Child("Other", null, new Vector3(0, 1, 5));
		// The bike sits on the barrel and the untagged object on the coin, each with a kinematic
		// body so that trigger contacts occur.
		GameObject bike = Child("Bike", null, new Vector3(3, 0, 10));
		bike.tag = "Player";
		foreach (GameObject go in new[] { bike, other })
		{
			go.AddComponent<BoxCollider>();
			go.AddComponent<Rigidbody>().isKinematic = true;
		}
		EngineLoop.Run(0.3f);
		AudioSource hit = barrel.GetComponent<AudioSource>();
		Assert.True(hit.isPlaying);
		Assert.False(coin.GetComponent<AudioSource>().isPlaying);
		bike.transform.position = new Vector3(0, 50, 0);
		EngineLoop.Run(0.1f);
		bike.transform.position = new Vector3(3, 0, 10);
		EngineLoop.Run(0.1f);
		// 0.5 s have passed since the bike arrived, and the clip's time of about 0.5 shows it was
		// not restarted when the bike touched again.
		Assert.InRange(hit.time, 0.4f, 0.6f);

		// Knocked and collected; the set is laid again from the pool, still active.
		barrel.transform.localPosition = new Vector3(8, 2, 12);
		barrel.transform.localRotation = Quaternion.Euler(0, 0, 90);
		barrel.gameObject.AddComponent<Rigidbody>();
		coin.gameObject.SetActive(false);
		set.Init(null, 0);
		EngineLoop.Run(0.25f);
		// Init removes the added rigidbody and restores the laid position and rotation; the taken
		// coin returns after its delay, as before.
		Assert.Null(barrel.GetComponent<Rigidbody>());
		Assert.Equal(new Vector3(3, 0, 10), barrel.transform.localPosition);
		Assert.Equal(Quaternion.identity, barrel.transform.localRotation);
		Assert.False(coin.gameObject.activeSelf);
		EngineLoop.Run(0.1f);
		Assert.True(coin.gameObject.activeSelf);
	}

	[Fact]
	public void TouchInput_ReportsTheFirstHitAloneAndCancelsTheObjectItLeaves()
	{
		EngineLoop.Clear();
		Camera cam = new GameObject("cam").AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 320;
		cam.transform.position = new Vector3(0, 0, -100);
		TouchInputManager input = new GameObject("Touch").AddComponent<TouchInputManager>();
		input.mainCamera = cam;
		// Only layer 8 counts, so Box2, on layer 0, is never reported even when hit.
		input.layersAllowedToTouch = 1 << 8;
		GameObject[] boxes = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Boxes 100 wide at x -200, 0 and 200, all visible within the 640-unit-tall
			// orthographic view.
			boxes[i] = Child("Box" + i, null, new Vector3(i * 200 - 200, 0, 0));
			boxes[i].layer = i < 2 ? 8 : 0;
			boxes[i].AddComponent<BoxCollider>().size = new Vector3(100, 40, 1);
		}
		GameObject a = boxes[0], b = boxes[1], locked = boxes[2];
		List<string> heard = new List<string>();
		TouchInputManager.TouchEventHandler listener = (go, prints) => {
			string s = (go == null ? "none" : go.name) + ":";
			foreach (TouchPrint p in prints) s += p.phase + " ";
			heard.Add(s.Trim());
		};
		System.Func<GameObject, TouchPhase, Touch> at = (go, phase) => {
			// A null object stands for a point at y 300, above every box.
			Vector3 p = cam.WorldToScreenPoint(go == null ? new Vector3(0, 300, 0) : go.transform.position);
			return new Touch { position = new Vector2(p.x, p.y), phase = phase };
		};
		System.Action<Touch[]> frame = touches => { Input.SetTouches(touches); EngineLoop.Frame(0.02f); };
		TouchInputManager.OnTouchDetection += listener;
		try
		{
			frame(new Touch[0]);
			Assert.Empty(heard);
			// The first touch hits a disallowed box, so the second touch's hit on Box0 is
			// reported, and that touch is the only one passed.
			frame(new[] { at(locked, TouchPhase.Began), at(a, TouchPhase.Began) });
			frame(new[] { at(a, TouchPhase.Moved) });
			Assert.Equal(new[] { "Box0:Began", "Box0:Moved" }, heard);
			heard.Clear();
			// A canceled touch hits nothing; with no hit all touches go out with no object, and the
			// object touched before is canceled on every such frame.
			frame(new[] { at(b, TouchPhase.Canceled), at(null, TouchPhase.Moved) });
			frame(new[] { at(locked, TouchPhase.Ended) });
			Assert.Equal(new[] { "Box0:Canceled", "none:Canceled Moved", "Box0:Canceled", "none:Ended" }, heard);
			heard.Clear();
			// A new hit first cancels the object touched before, then reports its own phase.
			frame(new[] { at(b, TouchPhase.Began) });
			Assert.Equal(new[] { "Box0:Canceled", "Box1:Began" }, heard);
		}
		finally { TouchInputManager.OnTouchDetection -= listener; }
	}

	/// <summary>
	/// Records where the object stood when it woke, which shows whether pooling posed it before
	/// activation.
	/// </summary>
	class Probe : MonoBehaviour
	{
		public Vector3 m_enabledAt;
		void OnEnable() { m_enabledAt = transform.position; }
	}

	[Fact]
	public void ObjectPool_KeepsAPoolPerPrefabUnderTheScenesManagerAndPosesBeforeWaking()
	{
		EngineLoop.Clear();
		ObjectPoolManager scenes = new GameObject("Pools").AddComponent<ObjectPoolManager>();
		GameObject crate = GameObject.CreatePrefab("Crate"), barrel = GameObject.CreatePrefab("Barrel");
		crate.AddComponent<Probe>();
		barrel.AddComponent<Probe>();
		GameObject c = ObjectPoolManager.CreatePooled(crate, new Vector3(1, 0, 0), Quaternion.identity);
		GameObject b = ObjectPoolManager.CreatePooled(barrel);
		// Each prefab's pool is named after it and hangs under the scene's manager.
		Assert.Same(scenes.transform, scenes.transform.Find("Crate Pool").parent);
		ObjectPoolManager.DestroyPooled(c);
		ObjectPoolManager.DestroyPooled(b);
		Quaternion turn = Quaternion.Euler(0, 90, 0);
		GameObject again = ObjectPoolManager.CreatePooled(barrel, new Vector3(0, 0, 5), turn);
		// The returned barrel is reused rather than a new one created.
		Assert.Same(b, again);
		// OnEnable already saw the new position, so the pose was applied before the object woke.
		Assert.Equal(new Vector3(0, 0, 5), again.GetComponent<Probe>().m_enabledAt);
		Assert.True(Quaternion.Angle(turn, again.transform.rotation) < 0.01f);
		// The crate went back and waits in its pool; the barrel's pool was emptied by the reuse.
		Assert.Equal(1, scenes.transform.Find("Crate Pool").GetComponent<ObjectPool>().Count);
		Assert.Equal(0, scenes.transform.Find("Barrel Pool").GetComponent<ObjectPool>().Count);
	}
}
