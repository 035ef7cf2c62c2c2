/*
 * Each chunk is one track piece in a doubly linked list of chunks. Its lanes are child transforms
 * that form a polyline of waypoints for each lane. Awake gathers those waypoints and measures the
 * middle lane's length. SetAtfer links the chunk after its predecessor, sets its start distance
 * along the track, parents a prop set and builds planes across the middle lane. GetLanePoint uses
 * those planes to find the segment holding a position, which GetDirectionAt and GetDistanceToPoint
 * build on, while GetPointAtDistance walks forward through nextChunk links. Init and Reset clear
 * the links and send pooled objects back to ObjectPoolManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CChunk : MonoBehaviour
{
	/// <summary>
	/// Lanes run from left to right; each integer value is both the index into m_lanes and the key
	/// into m_lanePointsDict.
	/// </summary>
	public enum eLaneType
	{
		eLaneLeftMost = 0,
		eLaneLeft = 1,
		eLaneMiddle = 2,
		eLaneRight = 3,
		eLaneRightMost = 4,
	}

	/// <summary>
	/// The values index m_PlacementMarkers directly, so the marker array must follow this order.
	/// </summary>
	public enum ePlacementMarkerType
	{
		ePlacementMarkerStart = 0,
		ePlacementMarkerEnd = 1,
		ePlacementMarkerPostEnd = 2,
		ePlacementMarkerPowerUp = 3,
	}

	private GameObject m_speedZones;
	public bool m_hasTunnel;
	public Collider m_collider;
	public GameObject[] m_lanes;
	/// <summary>
	/// Maps a lane integer to an ArrayList of waypoint Transforms; it is built once in Awake.
	/// </summary>
	private Hashtable m_lanePointsDict;
	/// <summary>
	/// Holds one vertical plane per middle-lane waypoint and stays empty until ConstructLanePlanes
	/// runs from SetAtfer.
	/// </summary>
	private List<Plane> m_lanePlanes;
	/// <summary>
	/// Holds power-ups added through AddPowerUp; Reset resets each one and returns it to the pool.
	/// </summary>
	private List<CPowerUp> m_powerupList;
	private CPropSet m_currentPropSet;
	private CTrackElementSet m_currentTrackElementSet;
	public CChunk m_nextChunk;
	public CChunk m_prevChunk;
	private bool m_isTrackElementsPlaced;
	private float m_chunkDistance;
	/// <summary>
	/// Cumulative track distance at this chunk's start, set in SetAtfer.
	/// </summary>
	public float m_distanceTillThisChunk;
	private string m_chunkId;
	public int m_chunkIndex;
	public string m_chunkIndexString;
	public int m_chunkRunningIndex;
	public GameObject[] m_PlacementMarkers;
	public Transform m_transform;
	public Sponsor[] m_Sponsors;

	public CPropSet currentPropSet
	{
		get
		{
			return m_currentPropSet;
		}
		set
		{
			m_currentPropSet = value;
		}
	}

	public string chunkId
	{
		get
		{
			return m_chunkId;
		}
		set
		{
			m_chunkId = value;
		}
	}

	public int chunkIndex
	{
		get
		{
			return m_chunkIndex;
		}
		set
		{
			m_chunkIndex = value;
		}
	}

	public int chunkRunningIndex
	{
		get
		{
			return m_chunkRunningIndex;
		}
		set
		{
			m_chunkRunningIndex = value;
		}
	}

	public CChunk nextChunk
	{
		get
		{
			return m_nextChunk;
		}
		set
		{
			m_nextChunk = value;
		}
	}

	public CChunk prevChunk
	{
		get
		{
			return m_prevChunk;
		}
		set
		{
			m_prevChunk = value;
		}
	}

	public float chunkDistance
	{
		get
		{
			return m_chunkDistance;
		}
		set
		{
			m_chunkDistance = value;
		}
	}

	public float distanceTillThisChunk
	{
		get
		{
			return m_distanceTillThisChunk;
		}
		set
		{
			m_distanceTillThisChunk = value;
		}
	}

	public bool isTrackElementsPlaced
	{
		get
		{
			return m_isTrackElementsPlaced;
		}
		set
		{
			m_isTrackElementsPlaced = value;
		}
	}

	public CTrackElementSet currentTrackElementSet
	{
		get
		{
			return m_currentTrackElementSet;
		}
		set
		{
			m_currentTrackElementSet = value;
		}
	}

	/// <summary>
	/// Lane points must be built first because CalculateChunkDistance reads the middle lane from
	/// the dictionary. m_chunkIndexString stores the index held at Awake, so later writes through
	/// chunkIndex leave it unchanged.
	/// </summary>
	private void Awake()
	{
		m_transform = base.transform;
		m_powerupList = new List<CPowerUp>();
		ConstructLanePoints();
		CalculateChunkDistance();
		m_chunkIndexString = m_chunkIndex.ToString();
	}

	/// <summary>
	/// chunkId comes from the GameObject name, and SetAtfer copies it onto the prop set, so Init
	/// should run before SetAtfer.
	/// </summary>
	public void Init()
	{
		m_nextChunk = null;
		m_prevChunk = null;
		chunkId = base.gameObject.name;
		isTrackElementsPlaced = false;
		InitSponsors();
	}

	/// <summary>
	/// Each sponsor is initialised with 0; a null array is skipped.
	/// </summary>
	private void InitSponsors()
	{
		if (m_Sponsors != null)
		{
			for (int i = 0; i < m_Sponsors.Length; i++)
			{
				m_Sponsors[i].Init(0);
			}
		}
	}

	/// <summary>
	/// The next chunk starts at this chunk's end marker. Unity's overloaded equality makes this !=
	/// null false for a destroyed object, and the result is then Vector3.zero.
	/// </summary>
	public Vector3 GetNextPlacement()
	{
		Vector3 nextPlacement = Vector3.zero;
		if (this != null)
		{
			GameObject endMarker = GetPlacementMarker(ePlacementMarkerType.ePlacementMarkerEnd);
			nextPlacement = endMarker.transform.position;
		}
		return nextPlacement;
	}

	/// <summary>
	/// The facing vector points from the post-end marker toward the end marker.
	/// </summary>
	public Quaternion GetNextRotation()
	{
		Quaternion nextRotation = Quaternion.identity;
		if (this != null)
		{
			GameObject endMarker = GetPlacementMarker(ePlacementMarkerType.ePlacementMarkerEnd);
			GameObject postEndMarker = GetPlacementMarker(ePlacementMarkerType.ePlacementMarkerPostEnd);
			Vector3 forward = endMarker.transform.position - postEndMarker.transform.position;
			nextRotation = Quaternion.LookRotation(forward);
		}
		return nextRotation;
	}

	/// <summary>
	/// Example: the previous chunk starts at 100 and is 40 long, so this chunk starts at 140. With
	/// no previous chunk, the track starts at 0. Both directions of the link are set here.
	/// </summary>
	public void SetAtfer(CChunk inPrevChunk, CPropSet inPropSet)
	{
		if (inPrevChunk == null)
		{
			m_distanceTillThisChunk = 0f;
		}
		else
		{
			inPrevChunk.nextChunk = this;
			m_distanceTillThisChunk = inPrevChunk.distanceTillThisChunk + inPrevChunk.chunkDistance;
		}
		// Unity's bool conversion is false for a null or destroyed prop set.
		if (inPropSet)
		{
			inPropSet.transform.parent = m_transform;
			inPropSet.transform.position = m_transform.position;
			inPropSet.transform.forward = m_transform.forward;
			inPropSet.chunkId = chunkId;
		}
		prevChunk = inPrevChunk;
		// The planes use the waypoints' current world positions, so the chunk has to be in place
		// before this call.
		ConstructLanePlanes();
	}

	/// <summary>
	/// The set is reset before it is stored; isTrackElementsPlaced is not changed here.
	/// </summary>
	public void AddTrackElemSet(CTrackElementSet inTrackElemSet)
	{
		inTrackElemSet.Reset();
		m_currentTrackElementSet = inTrackElemSet;
	}

	/// <summary>
	/// Resets the set, returns it to the pool and clears the placed flag; nothing happens when no
	/// set is held.
	/// </summary>
	public void RemoveTrackElemSet()
	{
		if (m_currentTrackElementSet != null)
		{
			m_currentTrackElementSet.Reset();
			ObjectPoolManager.DestroyPooled(m_currentTrackElementSet.gameObject);
			m_isTrackElementsPlaced = false;
			m_currentTrackElementSet = null;
		}
	}

	/// <summary>
	/// Passes the crashing object on so vehicles of the current set stop following it.
	/// </summary>
	public void OnCrash(GameObject inGameObject)
	{
		if (m_currentTrackElementSet != null)
		{
			m_currentTrackElementSet.StopAllVehiclesFollowing(inGameObject);
		}
	}

	public Transform GetPowerupMarker()
	{
		// Requires index ePlacementMarkerPowerUp to exist in m_PlacementMarkers; chunks with a
		// tunnel never get a power-up marker.
		if (m_PlacementMarkers.Length - 1 >= (int)ePlacementMarkerType.ePlacementMarkerPowerUp)
		{
			if (!m_hasTunnel && GetPlacementMarker(ePlacementMarkerType.ePlacementMarkerPowerUp) != null)
			{
				return GetPlacementMarker(ePlacementMarkerType.ePlacementMarkerPowerUp).transform;
			}
			return null;
		}
		return null;
	}

	public bool AddPowerUp(CPowerUp inPowerUp)
	{
		// The list keeps the power-up until Reset sends it to the pool.
		m_powerupList.Add(inPowerUp);
		return true;
	}

	public Collider GetCollider()
	{
		return m_collider;
	}

	public ArrayList GetLanePoints(eLaneType inLaneType)
	{
		// Returns the stored list itself, so changes made by callers change this chunk's
		// waypoints.
		return (ArrayList)m_lanePointsDict[(int)inLaneType];
	}

	public GameObject GetPlacementMarker(ePlacementMarkerType inPlacemnetMarkType)
	{
		// There is no bounds check; a marker array shorter than the enum value throws
		// IndexOutOfRangeException.
		return m_PlacementMarkers[(int)inPlacemnetMarkType];
	}

	public void ActivateChunkElements()
	{
		if (m_currentTrackElementSet)
		{
			m_currentTrackElementSet.ActivateVehicles();
		}
	}

	/// <summary>
	/// The prop set is only unparented, not pooled. The track element reference is dropped without
	/// a reset, and links to neighbours are cleared.
	/// </summary>
	public void Reset()
	{
		InitSponsors();
		if (m_currentPropSet)
		{
			m_currentPropSet.transform.parent = null;
			m_currentPropSet = null;
		}
		m_currentTrackElementSet = null;
		prevChunk = null;
		nextChunk = null;
		for (int i = 0; i < m_powerupList.Count; i++)
		{
			m_powerupList[i].Reset();
			ObjectPoolManager.DestroyPooled(m_powerupList[i].gameObject);
		}
		m_powerupList.Clear();
		isTrackElementsPlaced = false;
		m_chunkRunningIndex = 0;
	}

	private void ConstructLanePoints()
	{
		m_lanePointsDict = new Hashtable();
		// Fills exactly five lanes, keys eLaneLeftMost (0) to eLaneRightMost (4) matching eLaneType;
		// m_lanes needs at least five entries. Child order of each lane object sets waypoint order.
		for (int i = 0; i <= (int)eLaneType.eLaneRightMost; i++)
		{
			ArrayList lanePoints = new ArrayList();
			// Passing true includes inactive children. The result also holds the lane object
			// itself, which the check below skips.
			Transform[] laneTransforms = m_lanes[i].transform.GetComponentsInChildren<Transform>(true);
			foreach (Transform laneTransform in laneTransforms)
			{
				if (m_lanes[i].transform != laneTransform)
				{
					lanePoints.Add(laneTransform);
				}
			}
			m_lanePointsDict.Add(i, lanePoints);
		}
		m_lanePlanes = new List<Plane>();
	}

	private void CalculateChunkDistance()
	{
		// Chunk length is the middle lane's polyline length.
		ArrayList lanePoints = GetLanePoints(eLaneType.eLaneMiddle);
		m_chunkDistance = 0f;
		// Starting at 1 adds the distance between each pair of neighbouring waypoints; fewer than
		// two points gives 0.
		for (int i = 1; i < lanePoints.Count; i++)
		{
			Vector3 segmentStart = ((Transform)lanePoints[i - 1]).position;
			Vector3 segmentEnd = ((Transform)lanePoints[i]).position;
			float segmentLength = Vector3.Distance(segmentEnd, segmentStart);
			m_chunkDistance += segmentLength;
		}
	}

	public Vector3 GetDirectionAt(Vector3 pos)
	{
		// The result is the middle-lane segment vector and is not normalized. GetLanePoint returns
		// at most Count - 2, so lanePoint + 1 is always a valid index.
		int lanePoint = GetLanePoint(pos);
		if (lanePoint == -1)
		{
			return Vector3.zero;
		}
		ArrayList lanePoints = GetLanePoints(eLaneType.eLaneMiddle);
		return ((Transform)lanePoints[lanePoint + 1]).position - ((Transform)lanePoints[lanePoint]).position;
	}

	public int GetLanePoint(Vector3 pos)
	{
		if (m_lanePlanes.Count <= 1)
		{
			return 0;
		}
		for (int segment = 0; segment < m_lanePlanes.Count - 1; segment++)
		{
			// Returns the segment index whose two bounding planes the position lies between, i.e.
			// GetSide differs for plane segment and segment+1. With 0 or 1 planes it returns 0; when
			// no pair brackets the position it returns -1.
			if (m_lanePlanes[segment].GetSide(pos) != m_lanePlanes[segment + 1].GetSide(pos))
			{
				return segment;
			}
		}
		return -1;
	}

	/// <summary>
	/// Cross(up, next - point) is horizontal and perpendicular to the segment. A plane through the
	/// point, point+up and that offset therefore stands vertically across the track. The last plane
	/// reuses the final segment's direction. At least two waypoints are needed, or the index i - 1
	/// is out of range.
	/// </summary>
	public void ConstructLanePlanes()
	{
		m_lanePlanes.Clear();
		ArrayList lanePoints = GetLanePoints(eLaneType.eLaneMiddle);
		int i;
		for (i = 0; i < lanePoints.Count - 1; i++)
		{
			Vector3 point = ((Transform)lanePoints[i]).position;
			Vector3 nextPoint = ((Transform)lanePoints[i + 1]).position;
			m_lanePlanes.Add(new Plane(point, point + Vector3.up, Vector3.Cross(Vector3.up, nextPoint - point) + point));
		}
		Vector3 lastPoint = ((Transform)lanePoints[i]).position;
		Vector3 prevPoint = ((Transform)lanePoints[i - 1]).position;
		m_lanePlanes.Add(new Plane(lastPoint, lastPoint + Vector3.up, Vector3.Cross(Vector3.up, lastPoint - prevPoint) + lastPoint));
	}

	public Vector3 GetPointAtDistance(float inDistance, eLaneType inLaneType = eLaneType.eLaneMiddle)
	{
		CChunk chunk = this;
		// chunkEndDistance is the cumulative distance at the end of the chunk being checked. The
		// loop moves forward until the query falls inside a chunk or the chain ends.
		float chunkEndDistance = distanceTillThisChunk + chunkDistance;
		while (chunk != null)
		{
			if (inDistance >= chunkEndDistance)
			{
				chunk = chunk.nextChunk;
				if (chunk != null)
				{
					chunkEndDistance += chunk.chunkDistance;
				}
				continue;
			}
			ArrayList lanePoints = chunk.GetLanePoints(inLaneType);
			float segmentStartDistance = chunk.distanceTillThisChunk;
			for (int i = 1; i < lanePoints.Count; i++)
			{
				Vector3 segmentStart = ((Transform)lanePoints[i - 1]).position;
				Vector3 segmentEnd = ((Transform)lanePoints[i]).position;
				float segmentLength = Vector3.Distance(segmentEnd, segmentStart);
				if (inDistance >= segmentStartDistance && inDistance < segmentStartDistance + segmentLength)
				{
					// Example: a chunk starts at 100 with waypoints 10 apart, and the query is
					// 115. The second segment matches with segmentStartDistance = 110, so the point
					// lies 5 units along it.
					float distanceAlongSegment = Mathf.Abs(inDistance - segmentStartDistance);
					Vector3 direction = (segmentEnd - segmentStart).normalized;
					return segmentStart + direction * distanceAlongSegment;
				}
				segmentStartDistance += segmentLength;
			}
			// Only the chunk containing the distance is scanned; if no segment matched, the method
			// returns Vector3.zero.
			break;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// The result is this chunk's start distance plus all whole segments before the found one, plus
	/// the projection of inPos on that segment. It returns 0 when GetLanePoint gives -1.
	/// </summary>
	public float GetDistanceToPoint(Vector3 inPos, eLaneType inLaneType = eLaneType.eLaneMiddle)
	{
		int lanePoint = GetLanePoint(inPos);
		float distance = 0f;
		float wholeSegmentsDistance = 0f;
		float distanceAlongSegment = 0f;
		if (lanePoint != -1)
		{
			ArrayList lanePoints = GetLanePoints(inLaneType);
			Vector3 segmentStart = ((Transform)lanePoints[lanePoint]).position;
			Vector3 segmentEnd;
			// When the index is the last waypoint, the segment ends at the next chunk's first
			// waypoint, so nextChunk must be set.
			if (lanePoint >= lanePoints.Count - 1)
			{
				ArrayList nextLanePoints = nextChunk.GetLanePoints(inLaneType);
				segmentEnd = ((Transform)nextLanePoints[0]).position;
			}
			else
			{
				segmentEnd = ((Transform)lanePoints[lanePoint + 1]).position;
			}
			for (int i = 0; i < lanePoint; i++)
			{
				Vector3 point = ((Transform)lanePoints[i]).position;
				Vector3 nextPoint = ((Transform)lanePoints[i + 1]).position;
				float segmentLength = Vector3.Distance(nextPoint, point);
				wholeSegmentsDistance += segmentLength;
			}
			Vector3 offset = segmentStart - inPos;
			Vector3 segment = segmentEnd - segmentStart;
			// Example: a position 3 units past the segment start along the segment gives 3. Abs
			// makes a point behind the start count as positive too.
			distanceAlongSegment = Mathf.Abs(Vector3.Dot(offset, segment.normalized));
			distance = wholeSegmentsDistance + m_distanceTillThisChunk + distanceAlongSegment;
		}
		return distance;
	}
}
