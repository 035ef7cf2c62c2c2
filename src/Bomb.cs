using UnityEngine;

/// <summary>
/// A helicopter's bomb. After the drop it falls, and the first thing it hits marks it as landed:
/// it goes back under the helicopter where it hung, kinematic and switched off, ready to drop
/// again. A hit on the bike crashes it through the bike's TriggerCatcher, which catches the Bomb tag.
/// </summary>
public class Bomb : MonoBehaviour
{
	public bool m_hasHitTheGround;

	private Transform m_parent;
	private Vector3 m_localPosition;
	private Quaternion m_localRotation;

	void Awake()
	{
		m_parent = transform.parent;
		m_localPosition = transform.localPosition;
		m_localRotation = transform.localRotation;
	}

	public void Drop()
	{
		m_hasHitTheGround = false;
	}

	void OnTriggerEnter(Collider other)
	{
		// While it hangs it rides along kinematic; only the falling bomb lands.
		if (rigidbody.isKinematic)
			return;

		m_hasHitTheGround = true;
		transform.parent = m_parent;
		transform.localPosition = m_localPosition;
		transform.localRotation = m_localRotation;
		rigidbody.isKinematic = true;
		gameObject.SetActive(false);
	}
}
