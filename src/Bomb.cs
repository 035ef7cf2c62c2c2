using UnityEngine;

/// <summary>
/// A helicopter's bomb. After the drop it falls until it meets the road, any collider that is not a
/// trigger, and lies there: a bike that rides into it crashes through its TriggerCatcher, which
/// catches the Bomb tag. When the flight is over and the helicopter is switched off, it goes back
/// under the helicopter where it hung, kinematic, ready to drop again.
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
		// While it hangs it rides along kinematic; only the road lands the falling bomb, not a
		// trigger such as a chunk's enter or exit trigger.
		if (rigidbody.isKinematic || other.isTrigger)
			return;

		m_hasHitTheGround = true;
		rigidbody.isKinematic = true;
	}

	void Update()
	{
		if (transform.parent != m_parent && !m_parent.gameObject.activeInHierarchy)
		{
			transform.parent = m_parent;
			transform.localPosition = m_localPosition;
			transform.localRotation = m_localRotation;
			rigidbody.isKinematic = true;
			m_hasHitTheGround = false;
		}
	}
}
