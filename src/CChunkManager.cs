using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays the track: chunks taken from the pool end to end, each with a prop set and, when asked,
/// a track element set and a power-up. The first chunk is laid without elements so the bike
/// starts clear of traffic.
/// </summary>
public class CChunkManager : MonoBehaviour
{
	public GameObject[] m_chunkPrefabs;
	public GameObject[] m_propSetPrefabs;
	public GameObject[] m_trackElementSetPrefabs;
	public GameObject[] m_powerUpPrefabs;
	public int m_startChunkCount = 4;

	private static CChunkManager m_instance;
	private List<CChunk> m_chunks;
	private int m_runningIndex;

	public static CChunkManager Instance
	{
		get { return m_instance; }
	}

	/// <summary>
	/// The track is laid here, before the bike's ChunkSensor asks for chunk 0 in its Start.
	/// </summary>
	private void Awake()
	{
		m_instance = this;
		m_chunks = new List<CChunk>();
		LayStartChunks();
	}

	private void LayStartChunks()
	{
		m_runningIndex = 0;
		LoadChunks(1, false);
		LoadChunks(m_startChunkCount - 1, true);
	}

	public CChunk GetChunkAtIndex(int inIndex)
	{
		return m_chunks[inIndex];
	}

	public void LoadChunks(int inCount, bool inWithElements)
	{
		for (int i = 0; i < inCount; i++)
		{
			CChunk lastChunk = null;
			Vector3 position = transform.position;
			Quaternion rotation = transform.rotation;
			if (m_chunks.Count > 0)
			{
				lastChunk = m_chunks[m_chunks.Count - 1];
				position = lastChunk.GetNextPlacement();
				rotation = lastChunk.GetNextRotation();
			}
			CChunk chunk = ObjectPoolManager.CreatePooled(Pick(m_chunkPrefabs), position, rotation).GetComponent<CChunk>();
			chunk.Init();
			CPropSet propSet = ObjectPoolManager.CreatePooled(Pick(m_propSetPrefabs)).GetComponent<CPropSet>();
			chunk.SetAtfer(lastChunk, propSet);
			chunk.currentPropSet = propSet;
			chunk.chunkRunningIndex = m_runningIndex++;
			m_chunks.Add(chunk);
			if (inWithElements)
			{
				AddElements(chunk);
			}
		}
	}

	private void AddElements(CChunk inChunk)
	{
		Transform chunkTransform = inChunk.transform;
		CTrackElementSet trackElemSet = ObjectPoolManager.CreatePooled(Pick(m_trackElementSetPrefabs), chunkTransform.position, chunkTransform.rotation).GetComponent<CTrackElementSet>();
		trackElemSet.chunkId = inChunk.chunkId;
		inChunk.AddTrackElemSet(trackElemSet);
		trackElemSet.Init(inChunk, 1);
		inChunk.isTrackElementsPlaced = true;

		Transform marker = inChunk.GetPowerupMarker();
		if (marker != null)
		{
			CPowerUp powerUp = ObjectPoolManager.CreatePooled(Pick(m_powerUpPrefabs), marker.position, marker.rotation).GetComponent<CPowerUp>();
			inChunk.AddPowerUp(powerUp);
		}
	}

	/// <summary>
	/// Gives the chunk's track element set, prop set and power-ups back to the pool, then the chunk.
	/// A chunk that is no longer laid is left alone, so it is never pooled twice.
	/// </summary>
	public void RemoveChunk(CChunk inChunk, bool inWithElements)
	{
		if (m_chunks.Remove(inChunk))
		{
			PoolChunk(inChunk, inWithElements);
		}
	}

	private void PoolChunk(CChunk inChunk, bool inWithElements)
	{
		if (inWithElements)
		{
			inChunk.RemoveTrackElemSet();
		}
		CPropSet propSet = inChunk.currentPropSet;
		inChunk.Reset();
		if (propSet != null)
		{
			propSet.Reset();
			ObjectPoolManager.DestroyPooled(propSet.gameObject);
		}
		ObjectPoolManager.DestroyPooled(inChunk.gameObject);
	}

	/// <summary>
	/// The new start chunks are laid before the old ones go back to the pool, so none of the old
	/// chunk objects, such as the one the bike's sensor last left, comes back as a new chunk.
	/// </summary>
	public void ResetComponent()
	{
		List<CChunk> oldChunks = m_chunks;
		m_chunks = new List<CChunk>();
		LayStartChunks();
		foreach (CChunk chunk in oldChunks)
		{
			PoolChunk(chunk, true);
		}
	}

	private GameObject Pick(GameObject[] inPrefabs)
	{
		return inPrefabs[Random.Range(0, inPrefabs.Length)];
	}
}
