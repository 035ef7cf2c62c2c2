using UnityEngine;

/// <summary>
/// A helicopter's bomb. After the drop it falls, and the first thing it hits marks it as landed.
/// A hit on the bike crashes it through the bike's TriggerCatcher, which catches the Bomb tag.
/// </summary>
public class Bomb : MonoBehaviour
{
	public bool m_hasHitTheGround;

	public void Drop()
	{
		m_hasHitTheGround = false;
	}

	void OnTriggerEnter(Collider other)
	{
		m_hasHitTheGround = true;
	}
}
