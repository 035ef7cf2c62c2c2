using UnityEngine;

/// <summary>
/// Catches what the bike runs into: vehicles, poles and bombs crash it unless the shield is
/// active, a stumble lets the police close in, and a power-up is picked up.
/// </summary>
public class TriggerCatcher : MonoBehaviour
{
	/// <summary>
	/// Set by BikeController.OnAccident, cleared for a new run.
	/// </summary>
	public bool m_isPlayerCrashed;

	/// <summary>
	/// Plays where a power-up is picked up.
	/// </summary>
	public CollectEffect m_collectEffect;

	private BikeController m_bikeController;
	private InGameUIController m_inGameUIController;
	private SaveMe m_saveMe;
	private PolicePatrol m_policePatrol;

	void Awake()
	{
		m_bikeController = GetComponent<BikeController>();
		m_saveMe = GetComponent<SaveMe>();
	}

	void Start()
	{
		GameObject policePatrol = GameObject.Find("PolicePatrol");

		if (policePatrol)
		{
			m_policePatrol = policePatrol.GetComponent<PolicePatrol>();
		}
		m_inGameUIController = GameObject.Find("UICentralisedProcessor").GetComponent<UICentralisedProcessor>().m_ingameScreenUIController as InGameUIController;
	}

	void OnTriggerEnter(Collider other)
	{
		// Nothing more is caught once the bike lies crashed.
		if (m_isPlayerCrashed)
			return;

		string otherTag = other.gameObject.tag;

		if (otherTag == Tags.c_aiCar || otherTag == Tags.c_policeCar || otherTag == Tags.c_pole || otherTag == Tags.c_bomb)
		{
			if (!m_bikeController.IsShieldActivate())
			{
				m_saveMe.ShowSaveMeController();
				m_bikeController.OnAccident();
			}
		}
		else if (otherTag == Tags.c_Stumble)
		{
			m_policePatrol.OnStumbling();
		}
		else if (other.gameObject.GetComponent<CPowerUp>())
		{
			// The pickup hides until CPowerUp.Reset shows it again.
			CPowerUp.ePowerUpType powerUpType = other.gameObject.GetComponent<CPowerUp>().m_powerUpType;
			other.gameObject.SetActive(false);
			m_collectEffect.PlayCollectEffect();
			m_inGameUIController.onPowerUp(powerUpType);
			m_bikeController.StartPowerUp(powerUpType);
		}
	}

	public bool IsPlayerCrashed()
	{
		return m_isPlayerCrashed;
	}

	public void ResetComponent()
	{
		m_isPlayerCrashed = false;
	}
}
