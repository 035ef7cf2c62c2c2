using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The rider's bones. On a crash they go limp so the crash force throws the rider.
/// </summary>
public class Biped : MonoBehaviour
{
	/// <summary>
	/// Bone 0 is the root that the crash force and the crash camera use.
	/// </summary>
	public Transform[] m_ragdollHierarchy;

	// The pose on the bike that ResetComponent puts the rider back in: its bones' and its own.
	private Transform m_parent;
	private Transform[] m_parts;
	private Vector3[] m_localPositions;
	private Quaternion[] m_localRotations;

	void Awake()
	{
		m_parent = transform.parent;
		m_parts = new List<Transform>(m_ragdollHierarchy) { transform }.ToArray();
		m_localPositions = System.Array.ConvertAll(m_parts, part => part.localPosition);
		m_localRotations = System.Array.ConvertAll(m_parts, part => part.localRotation);
	}

	public void EnableRagdoll()
	{
		if (animation)
		{
			animation.Stop();
		}

		foreach (Transform bone in m_ragdollHierarchy)
		{
			Rigidbody body = bone.rigidbody;

			if (body == null)
			{
				body = bone.gameObject.AddComponent<Rigidbody>();
			}
			body.isKinematic = false;
		}
	}

	/// <summary>
	/// Back on the bike in the pose it had, its bones kinematic again.
	/// </summary>
	public void ResetComponent()
	{
		transform.parent = m_parent;
		for (int i = 0; i < m_parts.Length; i++)
		{
			Transform part = m_parts[i];
			part.localPosition = m_localPositions[i];
			part.localRotation = m_localRotations[i];
			if (part.rigidbody)
			{
				part.rigidbody.isKinematic = true;
				part.rigidbody.velocity = Vector3.zero;
			}
		}
	}
}
