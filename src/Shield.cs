/*
 * Holds a trigger 2.8 units ahead of the player bike, matching its rotation. Obstacles with one of
 * the listed tags that enter it lose gravity and their collider for 0.5 s. Both are then restored,
 * and the hit is reported to the control system with the environment layer, the obstacle's tag and
 * false.
 */
using UnityEngine;
using System.Collections;

public class Shield : MonoBehaviour {
	
	public Transform m_bikeTransform;

	private Transform m_transform;

	private ControlSystem m_controlSystem;

	private int m_environmentLayer;

	private float m_shieldOffset = 2.8f;
	
	// Use this for initialization
	void Start () 
	{
		m_transform = transform;

		m_bikeTransform = GameObject.FindGameObjectWithTag("Player").transform;

		m_transform.position = m_bikeTransform.position + m_bikeTransform.forward * m_shieldOffset;
		
		m_transform.rotation = m_bikeTransform.rotation;

		m_controlSystem = ControlSystem.SharedInstance();

		// NameToLayer returns -1 when no layer has exactly this name.
		m_environmentLayer = LayerMask.NameToLayer("Enviroment");
	}

	/// <summary>
	/// LateUpdate runs after every Update, so the shield uses the bike's pose for the current
	/// frame.
	/// </summary>
	void LateUpdate()
	{
		m_transform.position = m_bikeTransform.position + m_bikeTransform.forward * m_shieldOffset;
		
		m_transform.rotation = m_bikeTransform.rotation;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Stumble" || other.gameObject.tag == "Finish" ||other.gameObject.tag == "AICar" || other.gameObject.tag == "Pole" || other.gameObject.tag == "PoliceCar")
		{
			StartCoroutine(HandleObstacle(other.gameObject));
		}
	}

	IEnumerator HandleObstacle(GameObject obstacle)
	{
		if (obstacle.rigidbody)
		{
			// Gravity is switched off while the collider is disabled, so the obstacle's rigidbody
			// does not fall in that window.
			obstacle.rigidbody.useGravity = false;
		}

		// While its collider is off, the obstacle neither blocks the bike nor raises further
		// trigger events.
		obstacle.GetComponent<Collider>().enabled = false;

		yield return new WaitForSeconds(0.5f);

		obstacle.GetComponent<Collider>().enabled = true;
		if (obstacle.rigidbody)
		{
			obstacle.rigidbody.useGravity = true;
		}

		m_controlSystem.onColliding(m_environmentLayer, obstacle.tag, false);
	}
}
