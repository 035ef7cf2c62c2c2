/*
 * Plays a collect animation detached from its parent, 20 units ahead of the bike and turned to its
 * heading. OnAnimFinished hides it and restores the parent so it can play again. Start caches that
 * parent, so playing must come after Start.
 */
using UnityEngine;

public class CollectEffect : MonoBehaviour
{
	public Transform m_bikeTransform;
	private Transform m_transform;
	private Transform m_parentTransform;
	private GameObject m_gameObject;

	// Use this for initialization
	void Start ()
	{
		m_transform = transform;
		m_parentTransform = m_transform.parent;
		m_gameObject = gameObject;
		m_gameObject.SetActive(false);
	}

	public void PlayCollectEffect()
	{
		m_transform.parent = null;
		m_transform.position = m_bikeTransform.position + m_bikeTransform.forward * 20.0f;
		m_transform.rotation = Quaternion.Euler(0.0f,m_bikeTransform.eulerAngles.y - 90.0f,90.0f);
		m_gameObject.SetActive(true);
		animation.Play();
	}

	void OnAnimFinished()
	{
		m_gameObject.SetActive(false);
		m_transform.parent = m_parentTransform;
	}
}
