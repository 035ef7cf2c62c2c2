using UnityEngine;
using System.Collections;

/// <summary>
/// A traffic vehicle of a track element set. It stands still until ActivateMovement, then drives
/// at m_speed toward the next point of its lane, on into the next chunk for the chunks it was
/// given; oncoming vehicles (m_isInOppDirection) are placed facing the bike and drive the lane
/// backwards. Past the last point it keeps its heading. While a sonic wave pushes it, the wave's
/// force moves it instead.
/// </summary>
public class CVehicle : MonoBehaviour
{
	public float m_speed = 10f;
	public bool m_isInOppDirection;
	public bool m_isUnderSonicEffect;

	private Transform m_transform;
	private Vector3 m_initPosition;
	private Quaternion m_initRotation;
	private float m_initSpeed;
	private bool m_isMoving;
	private CChunk m_chunk;
	private int m_chunksLeft;
	private CChunk.eLaneType m_lane;
	private ArrayList m_lanePoints;
	private int m_lanePoint;

	private void Awake()
	{
		m_transform = transform;
		m_initPosition = m_transform.localPosition;
		m_initRotation = m_transform.localRotation;
		m_initSpeed = m_speed;
	}

	/// <summary>
	/// Back where it stood, still, at its own speed, without the body a sonic wave gave it; a
	/// vehicle hidden by a sonic wave comes back.
	/// </summary>
	public void Reset()
	{
		if (rigidbody != null)
		{
			Destroy(rigidbody);
		}
		m_isMoving = false;
		m_isUnderSonicEffect = false;
		m_speed = m_initSpeed;
		m_transform.localPosition = m_initPosition;
		m_transform.localRotation = m_initRotation;
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
	}

	public void Init(CChunk inChunk, int inNumChunks)
	{
		m_chunk = inChunk;
		m_chunksLeft = inNumChunks - 1;
		// Its lane is the one whose segment (the nearest point on it) lies nearest; on a bend a
		// neighbouring lane's start point can be nearer than its own. GetLanePoint gives a segment
		// before the lane's last point, so segment + 1 exists.
		int segment = inChunk.GetLanePoint(m_transform.position);
		float nearest = float.MaxValue;
		for (int i = 0; i <= (int)CChunk.eLaneType.eLaneRightMost; i++)
		{
			ArrayList points = inChunk.GetLanePoints((CChunk.eLaneType)i);
			Vector3 from = ((Transform)points[segment]).position, along = ((Transform)points[segment + 1]).position - from;
			float distance = Vector3.Distance(from + along * Mathf.Clamp01(Vector3.Dot(m_transform.position - from, along) / along.sqrMagnitude), m_transform.position);
			if (distance < nearest)
			{
				nearest = distance;
				m_lane = (CChunk.eLaneType)i;
				m_lanePoints = points;
			}
		}
		// The segment's end point is ahead; its start point is ahead of an oncoming vehicle.
		m_lanePoint = m_isInOppDirection ? segment : segment + 1;
	}

	public void ActivateMovement()
	{
		m_isMoving = true;
	}

	private void FixedUpdate()
	{
		if (m_isMoving && !m_isUnderSonicEffect)
		{
			float step = m_speed * Time.deltaTime;
			if (m_lanePoint >= 0 && m_lanePoint < m_lanePoints.Count)
			{
				Vector3 toPoint = ((Transform)m_lanePoints[m_lanePoint]).position - m_transform.position;
				if (toPoint.magnitude > step)
				{
					m_transform.forward = toPoint;
				}
				else
				{
					NextLanePoint();
				}
			}
			m_transform.position += m_transform.forward * step;
		}
	}

	private void NextLanePoint()
	{
		m_lanePoint += m_isInOppDirection ? -1 : 1;
		// The next chunk's first point is where this chunk's lane ends, so its second comes next.
		if (m_lanePoint == m_lanePoints.Count && m_chunksLeft > 0 && m_chunk.nextChunk)
		{
			m_chunksLeft--;
			m_chunk = m_chunk.nextChunk;
			m_lanePoints = m_chunk.GetLanePoints(m_lane);
			m_lanePoint = 1;
		}
	}
}
