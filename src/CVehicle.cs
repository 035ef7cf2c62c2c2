using UnityEngine;

/// <summary>
/// A traffic vehicle of a track element set. It stands still until ActivateMovement, then drives
/// along its own facing at m_speed; oncoming vehicles (m_isInOppDirection) are placed facing the
/// bike. While a sonic wave pushes it, the wave's force moves it instead.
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

	private void Awake()
	{
		m_transform = transform;
		m_initPosition = m_transform.localPosition;
		m_initRotation = m_transform.localRotation;
		m_initSpeed = m_speed;
	}

	/// <summary>
	/// Back where it stood, still, at its own speed; a vehicle hidden by a sonic wave comes back.
	/// </summary>
	public void Reset()
	{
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
	}

	public void ActivateMovement()
	{
		m_isMoving = true;
	}

	private void FixedUpdate()
	{
		if (m_isMoving && !m_isUnderSonicEffect)
		{
			m_transform.position += m_transform.forward * m_speed * Time.deltaTime;
		}
	}
}
