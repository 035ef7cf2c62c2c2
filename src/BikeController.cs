using UnityEngine;

/// <summary>
/// The bike's state that the camera, sound, police, helicopter and sensors read, and its crash.
/// </summary>
public class BikeController : MonoBehaviour
{
	public float m_currentSpeed;
	public float m_maxSpeed = 60.0f;
	public Transform m_transform;
	public WheelCollider m_wheelFL;
	public BikeSoundController m_bikesound;
	// The coin magnet, kept switched off until it is picked up, and the camera that backs off on nitro.
	public GameObject m_magnet;
	public BikeFollower m_bikeFollower;
	// How long a picked-up magnet or nitro lasts, in seconds.
	public float m_powerUpDuration = 10.0f;

	public bool m_isInTunnel;
	public bool m_usingNitro;
	public bool m_headStartActive;
	public bool m_isBikeCollidingWithWall;

	private bool m_wasBikeCollidingWithWall;
	private Vector3 m_startPosition;
	private Quaternion m_startRotation;

	void Awake()
	{
		m_transform = transform;
		m_startPosition = m_transform.position;
		m_startRotation = m_transform.rotation;
	}

	void FixedUpdate()
	{
		m_currentSpeed = rigidbody.velocity.magnitude;

		// WallSensor sets the flag; the scrape sounds as the bike meets a wall.
		if (m_isBikeCollidingWithWall && !m_wasBikeCollidingWithWall)
		{
			m_bikesound.PlaySidewallCollisionSound();
		}
		m_wasBikeCollidingWithWall = m_isBikeCollidingWithWall;
	}

	public bool IsShieldActivate()
	{
		// A Shield power-up is active while its object is in the scene and active.
		return FindObjectOfType(typeof(Shield)) != null;
	}

	/// <summary>
	/// Starts a picked-up magnet or nitro, or makes a running one last from now; mega coins and the
	/// score multiplier only show their notice.
	/// </summary>
	public void StartPowerUp(CPowerUp.ePowerUpType inType)
	{
		if (inType == CPowerUp.ePowerUpType.ePowerUp_CoinMagnet)
		{
			m_magnet.SetActive(true);
			CancelInvoke("EndMagnet");
			Invoke("EndMagnet", m_powerUpDuration);
		}
		else if (inType == CPowerUp.ePowerUpType.ePowerUp_Nitro || inType == CPowerUp.ePowerUpType.ePowerUp_BririnexNitro)
		{
			m_usingNitro = true;
			m_bikeFollower.currentState = FollowerState.UsingNitro;
			CancelInvoke("EndNitro");
			Invoke("EndNitro", m_powerUpDuration);
		}
	}

	void EndMagnet()
	{
		m_magnet.SetActive(false);
	}

	void EndNitro()
	{
		m_usingNitro = false;
		m_bikeFollower.currentState = FollowerState.Normal;
	}

	/// <summary>
	/// Crashes the bike: the crash scene starts, the trigger catcher reports the crash, and the
	/// vehicles of the current chunk stop following the bike.
	/// </summary>
	public void OnAccident()
	{
		GetComponent<CrashSceneController>().OnCrash(null);
		GetComponent<TriggerCatcher>().m_isPlayerCrashed = true;
		GetComponent<ChunkSensor>().m_currentChunk.OnCrash(gameObject);
	}

	public void ResetComponent()
	{
		enabled = true;
		m_transform.position = m_startPosition;
		m_transform.rotation = m_startRotation;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		m_currentSpeed = 0.0f;
		m_isInTunnel = false;
		// A new run ends the power-ups that were running.
		CancelInvoke();
		EndMagnet();
		EndNitro();
		m_headStartActive = false;
		m_isBikeCollidingWithWall = false;
		// The crash throws the rider off the bike.
		GetComponent<CrashSceneController>().m_biped.ResetComponent();

		// The crash switches the engine sound off.
		if (m_bikesound)
		{
			m_bikesound.gameObject.SetActive(true);
			m_bikesound.ResetComponent();
		}
	}
}
