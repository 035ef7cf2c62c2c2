using UnityEngine;
using System.Collections;

/// <summary>
/// The bike's ride and state that the camera, sound, police, helicopter and sensors read, and its
/// crash. It speeds up toward m_maxSpeed along the track, and the player steers it by tilt or
/// touch.
/// </summary>
public class BikeController : MonoBehaviour
{
	public float m_currentSpeed;
	public float m_maxSpeed = 60.0f;
	// The speeds are in km/h, as the speedometer shows them, and the speed-up in km/h each second;
	// the body moves along the track at m_currentSpeed / 3.6 m/s. It moves sideways at full tilt
	// or touch at m_sidewaysSpeed m/s.
	public float m_acceleration = 5.0f;
	public float m_sidewaysSpeed = 8.0f;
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

	private ChunkSensor m_chunkSensor;
	private bool m_useTouch;
	private float m_sensitivity;
	private bool m_wasBikeCollidingWithWall;
	// The bike's distance from the left-most lane, which only the steering changes, so that it
	// keeps its place across the road through bends.
	private float m_fromLeft;
	private Vector3 m_startPosition;
	private Quaternion m_startRotation;

	void Awake()
	{
		m_transform = transform;
		m_startPosition = m_transform.position;
		m_startRotation = m_transform.rotation;
		m_chunkSensor = GetComponent<ChunkSensor>();
	}

	void Start()
	{
		m_useTouch = PlayerPrefs.GetInt(Constants.kPreference_UseTouch) == 1;
		m_sensitivity = PlayerPrefs.GetFloat(Constants.kPreference_Sensitivity, 1.0f);
		float width;
		m_fromLeft = FromLeft(CChunkManager.Instance.GetChunkAtIndex(0), out width);
	}

	void FixedUpdate()
	{
		// Speeds up and heads along the chunk it is on; off the chunk's lane points it keeps its
		// heading.
		m_currentSpeed = Mathf.MoveTowards(m_currentSpeed, m_maxSpeed, m_acceleration * Time.deltaTime);
		CChunk chunk = m_chunkSensor.m_currentChunk;
		Vector3 direction = chunk.GetDirectionAt(m_transform.position);
		if (direction != Vector3.zero)
		{
			m_transform.forward = direction;
		}

		// The player moves it sideways, no further out than the chunk's outer lanes.
		float width;
		float fromLeft = FromLeft(chunk, out width);
		m_fromLeft = Mathf.Clamp(m_fromLeft + Steering() * m_sidewaysSpeed * Time.deltaTime, 0.0f, width);
		rigidbody.velocity = m_transform.forward * m_currentSpeed / 3.6f + m_transform.right * (m_fromLeft - fromLeft) / Time.deltaTime + Vector3.up * rigidbody.velocity.y;

		// WallSensor sets the flag; the scrape sounds as the bike meets a wall.
		if (m_isBikeCollidingWithWall && !m_wasBikeCollidingWithWall)
		{
			m_bikesound.PlaySidewallCollisionSound();
		}
		m_wasBikeCollidingWithWall = m_isBikeCollidingWithWall;
	}

	// The bike's distance from the chunk's left-most lane across its heading, and the width to the
	// right-most lane, at the lane points of its segment; off them, at the chunk's nearer end.
	float FromLeft(CChunk chunk, out float width)
	{
		ArrayList leftLane = chunk.GetLanePoints(CChunk.eLaneType.eLaneLeftMost);
		Vector3 position = m_transform.position;
		int lanePoint = chunk.GetLanePoint(position);
		if (lanePoint == -1)
		{
			Vector3 first = ((Transform)leftLane[0]).position;
			Vector3 last = ((Transform)leftLane[leftLane.Count - 1]).position;
			lanePoint = (position - first).sqrMagnitude < (position - last).sqrMagnitude ? 0 : leftLane.Count - 1;
		}
		Vector3 leftMost = ((Transform)leftLane[lanePoint]).position;
		Vector3 rightMost = ((Transform)chunk.GetLanePoints(CChunk.eLaneType.eLaneRightMost)[lanePoint]).position;
		width = Vector3.Dot(rightMost - leftMost, m_transform.right);
		return Vector3.Dot(position - leftMost, m_transform.right);
	}

	// From -1 (left) to 1 (right): a touch on the left or right half of the screen when the player
	// steers by touch, else the tilt times the sensitivity.
	float Steering()
	{
		if (m_useTouch)
		{
			Touch[] touches = Input.touches;
			if (touches.Length == 0)
				return 0.0f;
			return touches[0].position.x < Screen.width * 0.5f ? -1.0f : 1.0f;
		}
		return Input.acceleration.x * m_sensitivity;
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
		float width;
		m_fromLeft = FromLeft(CChunkManager.Instance.GetChunkAtIndex(0), out width);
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
