using UnityEngine;

public class Magnet : MonoBehaviour {

	public Transform m_bikeTransform;

	/// <summary>
	/// Subscribed in Awake and removed in OnDestroy so a destroyed magnet gets no bike-change
	/// calls.
	/// </summary>
	void Awake()
	{
		GameController.OnNewBikeSelected += OnNewBikeSelected;
	}

	// Use this for initialization
	void Start () 
	{
		m_bikeTransform = GameObject.FindGameObjectWithTag("Player").transform;
		// Coins that touch the magnet are pulled toward the bike.
		Movebytransfrom.m_targetTransform = m_bikeTransform;
		// Placed 5 units ahead of the bike once; it does not follow it here.
		transform.position = m_bikeTransform.position + m_bikeTransform.forward * 5.0f;
	}

	/// <summary>
	/// OnTriggerEnter is called when the Collider other enters the trigger.
	/// </summary>
	/// <param name="other">The other Collider involved in this collision.</param>
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "ChildCoin")
		{
			Movebytransfrom script = other.gameObject.GetComponent<Movebytransfrom>();
			if (script != null)
			{
				// Coins are pulled at 1.5 times the bike's speed so they always catch up to a
				// moving bike.
				script.m_speed = m_bikeTransform.rigidbody.velocity.magnitude * 1.5f;
			}
		}
	}

	void OnDestroy()
	{
		GameController.OnNewBikeSelected -= OnNewBikeSelected;
	}

	void OnNewBikeSelected(BikeEssentialComponents selectedBike)
	{
		m_bikeTransform = selectedBike.m_TransformRef;
	}
}
