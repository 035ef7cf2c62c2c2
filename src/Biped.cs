using UnityEngine;

/// <summary>
/// The rider's bones. On a crash they go limp so the crash force throws the rider.
/// </summary>
public class Biped : MonoBehaviour
{
	/// <summary>
	/// Bone 0 is the root that the crash force and the crash camera use.
	/// </summary>
	public Transform[] m_ragdollHierarchy;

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
}
