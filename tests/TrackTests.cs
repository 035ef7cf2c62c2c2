using System.Collections;
using UnityEngine;
using Xunit;

public class TrackTests
{
	static GameObject Child(GameObject inParent, string inName, Vector3 inLocal)
	{
		GameObject go = new GameObject(inName);
		go.transform.parent = inParent.transform;
		go.transform.localPosition = inLocal;
		return go;
	}

	static void Trigger(GameObject inParent, string inTag, Vector3 inLocal)
	{
		GameObject go = Child(inParent, inTag, inLocal);
		go.tag = inTag;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(20f, 4f, 0.5f);
		box.isTrigger = true;
	}

	// A chunk as the level holds it: five lanes 3 apart of three waypoints, 10 apart, the last
	// segment turned by inTurn degrees; start, end, post-end (behind the end) and power-up
	// markers; enter and exit triggers.
	static GameObject ChunkPrefab(float inTurn)
	{
		GameObject root = GameObject.CreatePrefab("Chunk");
		Quaternion turn = Quaternion.Euler(0f, inTurn, 0f);
		Vector3 end = new Vector3(0f, 0f, 10f) + turn * new Vector3(0f, 0f, 10f);
		Vector3[] centres = { Vector3.zero, new Vector3(0f, 0f, 10f), end };
		Quaternion[] heads = { Quaternion.identity, Quaternion.identity, turn };
		GameObject[] lanes = new GameObject[5];
		for (int l = 0; l < 5; l++)
		{
			lanes[l] = Child(root, "Lane" + l, Vector3.zero);
			for (int k = 0; k < 3; k++)
			{
				Child(lanes[l], "P" + k, centres[k] + heads[k] * new Vector3((l - 2) * 3f, 0f, 0f));
			}
		}
		GameObject[] markers = { Child(root, "Start", Vector3.zero), Child(root, "End", end),
			Child(root, "PostEnd", end - turn * Vector3.forward), Child(root, "PowerUp", new Vector3(0f, 1f, 10f)) };
		Trigger(root, "ChunkEnterTrigger", new Vector3(0f, 0f, 1f));
		Trigger(root, "ChunkExitTrigger", end - turn * Vector3.forward);
		CChunk chunk = root.AddComponent<CChunk>();
		chunk.m_lanes = lanes;
		chunk.m_PlacementMarkers = markers;
		return root;
	}

	// A track element set with a car heading along the track, one on the middle lane 6 into a
	// 30 degree bend and an oncoming one facing back.
	static GameObject TrackElementSetPrefab()
	{
		GameObject root = GameObject.CreatePrefab("Traffic");
		GameObject vehicles = Child(root, "Vehicles", Vector3.zero);
		Child(vehicles, "Car", new Vector3(3f, 0f, 2f)).AddComponent<CVehicle>();
		Child(vehicles, "Deep", new Vector3(3f, 0f, 10f + 3f * Mathf.Sqrt(3f))).AddComponent<CVehicle>();
		GameObject oncoming = Child(vehicles, "Oncoming", new Vector3(-3f, 0f, 18f));
		oncoming.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		oncoming.AddComponent<CVehicle>().m_isInOppDirection = true;
		root.AddComponent<CTrackElementSet>().m_vehiclesContainer = vehicles;
		return root;
	}

	static GameObject Prefab<T>(string inName) where T : Component
	{
		GameObject go = GameObject.CreatePrefab(inName);
		go.AddComponent<T>();
		return go;
	}

	static CChunkManager Manager(GameObject inChunkPrefab, int inStartChunks)
	{
		GameObject go = new GameObject("ChunkManager");
		go.SetActive(false);
		CChunkManager manager = go.AddComponent<CChunkManager>();
		manager.m_chunkPrefabs = new GameObject[] { inChunkPrefab };
		manager.m_propSetPrefabs = new GameObject[] { Prefab<CPropSet>("Props") };
		manager.m_trackElementSetPrefabs = new GameObject[] { TrackElementSetPrefab() };
		manager.m_powerUpPrefabs = new GameObject[] { Prefab<CPowerUp>("PowerUp") };
		manager.m_startChunkCount = inStartChunks;
		go.SetActive(true);
		return manager;
	}

	static Vector3 LanePoint(CChunk inChunk, int inLane, bool inLast)
	{
		ArrayList points = inChunk.GetLanePoints((CChunk.eLaneType)inLane);
		return ((Transform)points[inLast ? points.Count - 1 : 0]).position;
	}

	[Fact]
	public void ManagerLaysChunksEndToEnd()
	{
		EngineLoop.Clear();
		CChunkManager manager = Manager(ChunkPrefab(30f), 4);
		for (int i = 0; i < 4; i++)
		{
			CChunk chunk = manager.GetChunkAtIndex(i);
			Assert.Equal(i, chunk.chunkRunningIndex);
			Assert.Equal(20f * i, chunk.distanceTillThisChunk, 3);
			// The first chunk is laid empty; the others carry traffic placed on them.
			Assert.Equal(i > 0, chunk.currentTrackElementSet != null);
			if (i == 0)
			{
				continue;
			}
			Assert.True(Vector3.Distance(chunk.transform.position, chunk.currentTrackElementSet.transform.position) < 1e-3f);
			CChunk prev = manager.GetChunkAtIndex(i - 1);
			Assert.Same(chunk, prev.nextChunk);
			for (int l = 0; l < 5; l++)
			{
				Assert.True(Vector3.Distance(LanePoint(prev, l, true), LanePoint(chunk, l, false)) < 1e-3f);
			}
		}
		// Each chunk turns 30 degrees, so the fourth heads along x, and a distance along the track
		// from the first chunk lands on it.
		CChunk fourth = manager.GetChunkAtIndex(3);
		Assert.True(Vector3.Distance(fourth.transform.forward, Vector3.right) < 1e-3f);
		Vector3 expected = fourth.transform.position + Vector3.right * 5f;
		Assert.True(Vector3.Distance(expected, manager.GetChunkAtIndex(0).GetPointAtDistance(65f)) < 1e-3f);
	}

	[Fact]
	public void BikeCrossingChunksLoadsAheadAndRemovesBehind()
	{
		EngineLoop.Clear();
		CChunkManager manager = Manager(ChunkPrefab(0f), 3);
		CChunk first = manager.GetChunkAtIndex(0);
		CChunk second = manager.GetChunkAtIndex(1);
		CChunk third = manager.GetChunkAtIndex(2);
		CTrackElementSet secondSet = second.currentTrackElementSet;
		CPropSet secondProps = second.currentPropSet;

		GameObject bike = new GameObject("Bike");
		bike.tag = "Player";
		bike.transform.position = new Vector3(0f, 0f, 5f);
		bike.AddComponent<BoxCollider>();
		bike.AddComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 20f);
		bike.rigidbody.useGravity = false;
		ChunkSensor sensor = bike.AddComponent<ChunkSensor>();

		// Three seconds at 20 take the bike from z 5 to 65: it leaves chunks 0, 1 and 2 (exits at
		// 19, 39, 59) and enters chunk 3 (at 61).
		EngineLoop.Run(3f);
		Assert.Same(third, manager.GetChunkAtIndex(0));
		Assert.Same(manager.GetChunkAtIndex(1), sensor.m_currentChunk);
		Assert.Equal(3, sensor.m_currentChunk.chunkRunningIndex);
		Assert.False(second.gameObject.activeSelf);
		Assert.False(secondSet.gameObject.activeSelf);
		Assert.False(secondProps.gameObject.activeSelf);
		Assert.Null(secondProps.transform.parent);
		// Three chunks were loaded ahead; the last one is the first chunk taken back from the pool.
		CChunk last = manager.GetChunkAtIndex(3);
		Assert.Same(first, last);
		Assert.True(last.gameObject.activeSelf);
		Assert.Equal(5, last.chunkRunningIndex);
		Assert.Equal(100f, last.distanceTillThisChunk, 3);
		Assert.True(Vector3.Distance(new Vector3(0f, 0f, 100f), last.transform.position) < 1e-3f);
		Assert.NotNull(last.currentTrackElementSet);
	}

	[Fact]
	public void VehiclesDriveAfterTheirDelayAlongTheirLaneAndStopBehindACrash()
	{
		EngineLoop.Clear();
		// Each chunk's second segment turns by 30 degrees.
		CChunkManager manager = Manager(ChunkPrefab(30f), 2);
		CChunk chunk = manager.GetChunkAtIndex(1);
		Transform car = chunk.currentTrackElementSet.transform.Find("Vehicles/Car");
		Transform oncoming = chunk.currentTrackElementSet.transform.Find("Vehicles/Oncoming");
		Transform deep = chunk.currentTrackElementSet.transform.Find("Vehicles/Deep");
		Vector3 carStart = car.position, oncomingStart = oncoming.position;

		EngineLoop.Run(0.05f);
		Assert.Equal(carStart, car.position);
		EngineLoop.Run(0.45f);
		Assert.InRange(Vector3.Distance(carStart, car.position), 3f, 5f);
		Assert.InRange(Vector3.Distance(oncomingStart, oncoming.position), 3f, 5f);
		// The one deep in the bend keeps the middle lane, though the right lane's start is nearer.
		Vector3 mid = ((Transform)chunk.GetLanePoints(CChunk.eLaneType.eLaneMiddle)[1]).position;
		Assert.InRange(Vector3.Cross((LanePoint(chunk, 2, true) - mid).normalized, deep.position - mid).magnitude, 0f, 0.2f);

		// A crash between them stops the car behind the bike; the oncoming one ahead drives on.
		GameObject bike = new GameObject("Bike");
		bike.transform.position = chunk.transform.TransformPoint(new Vector3(0f, 0f, 8f));
		bike.transform.rotation = chunk.transform.rotation;
		chunk.OnCrash(bike);
		Vector3 carAt = car.position, oncomingAt = oncoming.position;
		EngineLoop.Run(0.5f);
		Assert.InRange(Vector3.Distance(carAt, car.position), 0f, 1e-3f);
		Assert.InRange(Vector3.Distance(oncomingAt, oncoming.position), 4f, 6f);

		// A new run lays the track again: the car drives from its place along its lane, through
		// the bend.
		manager.ResetComponent();
		chunk = manager.GetChunkAtIndex(1);
		car = chunk.currentTrackElementSet.transform.Find("Vehicles/Car");
		EngineLoop.Run(0.15f);
		Assert.InRange(Vector3.Distance(carStart, car.position), 0f, 0.6f);
		EngineLoop.Run(1.5f);
		Vector3 bend = ((Transform)chunk.GetLanePoints(CChunk.eLaneType.eLaneRight)[1]).position;
		Vector3 along = (LanePoint(chunk, 3, true) - bend).normalized;
		Vector3 off = car.position - bend;
		Assert.InRange(Vector3.Dot(off, along), 6.5f, 8.5f);
		Assert.InRange(Vector3.Cross(along, off).magnitude, 0f, 0.2f);
	}
}
