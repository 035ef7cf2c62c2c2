/*
 * Drives a pooled helicopter enemy that follows the bike along a chunk's lane points, gets ahead
 * of it, descends and attacks with either a dropped bomb or a rocket aimed at a ground marker,
 * then climbs away and returns itself to the pool. Awake caches the children's local poses and the
 * player's components, and Init must run before FixedUpdate does anything. FixedUpdate advances
 * lane points, rolling into the next chunk, steers the copter and steps the state machine.
 * DropBomb and FireRocket hand off through timed Invoke calls to ExitCopter and DestroyCopter, and
 * a tunnel shortcuts straight to destruction.
 */
using UnityEngine;
using System.Collections;

public class Helicopter : MonoBehaviour
{
	//====================================================================================
	// Public Memebrs
	//====================================================================================

	public enum e_AttackType
	{
		/// <summary>
		/// Init picks between these two with a roughly even split.
		/// </summary>
		e_BombAttack,
		e_RocketAttack,
	}
	//====================================================================================
	public enum e_CopterDirection
	{
		/// <summary>
		/// Recomputed every FixedUpdate from where the copter sits relative to the bike's heading.
		/// </summary>
		e_CopterDirection_None=0,
		e_CopterDirection_FrontOfBike,
		e_CopterDirection_BehindTheBike,
	}
	//====================================================================================
	public enum e_CopterState
	{
		/// <summary>
		/// The shown transitions run FollowBike, PrepareToDropBomb, StayBeforeExit, Exit, and
		/// TunnelEnter can be entered from any of them when a tunnel is reached.
		/// </summary>
		eCopterState_None,
		eCopterState_FollowBike,
		eCopterState_StayWhileBeforeDrop,
		eCopterState_PrepareToDropBomb,
		eCopterState_DropBomb,
		eCopterState_StayBeforeExit,
		eCopterState_Exit,
		eCopterState_TunnelEnter,
	}

	//====================================================================================
	// Variables
	//====================================================================================
	
	public float						m_speed 	= 10;
	/// <summary>
	/// Height above the lane point the copter aims for; lowered while preparing to attack, raised
	/// while leaving, and restored from m_initYOffsetToLanepoint by each Init.
	/// </summary>
	public float 						m_yOffsetToLanepoint = 5.0f;
	public CChunk.eLaneType				m_laneType 	= CChunk.eLaneType.eLaneMiddle;
	/// <summary>
	/// Seconds of countdown after descent before the attack fires; Init copies it into
	/// m_triggerTime.
	/// </summary>
	public float 						m_delayToDrop = 30.0f;
	/// <summary>
	/// Distance ahead of the bike for the rocket marker; re-rolled to a whole number from 6 to 11
	/// by SwitchRocketTargetPos.
	/// </summary>
	private float 						m_rocketTragetFwdOffset = 10.0f;
	/// <summary>
	/// Minimum copter-to-bike distance for arming the countdown; plus 15, it is also the 50-unit
	/// threshold for matching the bike's speed.
	/// </summary>
	private float 						m_distanceToStartAttack = 35;
	/// <summary>
	/// Compared against the copter's world y, not a height above the terrain.
	/// </summary>
	private float 						m_minDistFromGrndToAttack = 12.0f;

	private Transform 					m_transform         = null;
	private ArrayList                   m_lanePoints		= null;
	/// <summary>
	/// Captured in Awake and restored by Reset, because attacks detach the bomb and rocket from the
	/// copter.
	/// </summary>
	private Vector3						m_bombInitPos;
	private Quaternion					m_bombInitRot;
	private Vector3						m_rocketInitPos;
	private Quaternion					m_rocketInitRot;
	private Vector3						m_rocketTargetInitPos;
	private Quaternion					m_rocketTargetInitRot;
	
	public e_CopterState				m_copterState   = e_CopterState.eCopterState_None;
	public e_CopterDirection			m_copterDirection   = e_CopterDirection.e_CopterDirection_None;

	public CChunk						m_placedChunk   = null;

	public bool							m_isInitialized	= false;
	private float						m_initSpeed		= 0;
	/// <summary>
	/// Index into m_lanePoints of the point the copter is currently flying toward.
	/// </summary>
	public int							m_currentLanepoint  = 0;
	private float 						m_initYOffsetToLanepoint = 0.0f;

	//====================================================================================
	//	State Variables
	//====================================================================================

	public GameObject					m_bomb;
	public GameObject					m_rocket;
	public GameObject					m_rocketTarget;
	private BikeController				m_bikeController;
	private ChunkSensor					m_bikeChunkSensor;
	private float						m_triggerTime		= 0.0f;
	private bool						m_canStartCountDown = false;
	public e_AttackType					m_AttckType         = e_AttackType.e_BombAttack;
	/// <summary>
	/// Cast to CChunk.eLaneType in UpdateRocketTarget to pick the lane the marker follows;
	/// re-rolled to 0–4.
	/// </summary>
	private int m_rocketTragetRightOffset = 0;
	/// <summary>
	/// Fallback marker position used when no lane point can be found.
	/// </summary>
	private Vector3                     m_rocketTragetPreviousPos;
	private float 						m_distanceToBike = 0.0f;
	private AudioSource					m_audioSource;



	//====================================================================================
	// Unity's Virtual Functions
	//====================================================================================
	
	private void Awake()
	{
		// Requires an object tagged Player with BikeController and ChunkSensor components, plus
		// bomb, rocket and marker references assigned in the inspector.
		m_transform				= transform;
		m_bombInitPos			= m_bomb.transform.localPosition;
		m_bombInitRot			= m_bomb.transform.localRotation;
		m_rocketInitPos			= m_rocket.transform.localPosition;
		m_rocketInitRot			= m_rocket.transform.localRotation;
		m_rocketTargetInitPos   = m_rocketTarget.transform.localPosition;
		m_rocketTargetInitRot   = m_rocketTarget.transform.localRotation;
		m_bikeController		= GameObject.FindGameObjectWithTag("Player").GetComponent<BikeController>();
		m_bikeChunkSensor		= m_bikeController.gameObject.GetComponent<ChunkSensor>();
		
		// Inspector values are kept so every Init can undo the speed and height changes of the
		// previous run.
		m_initYOffsetToLanepoint = m_yOffsetToLanepoint;
		m_initSpeed             = m_speed;

		m_audioSource			= gameObject.GetComponent<AudioSource>();
	}
	//====================================================================================
	public void Init(CChunk inChunk, CChunk.eLaneType inLaneType)
	{
		//Reset
		m_triggerTime				= m_delayToDrop;
		// Cleared so a reused pooled copter waits a full descent before counting down.
		m_canStartCountDown			= false;
		m_isInitialized             = false;
		m_laneType					= inLaneType;
		// The chunk comes from the bike's sensor; only the lane comes from the argument.
		m_placedChunk               = m_bikeChunkSensor.m_currentChunk;

		//Attack type is chosen randomly
		int AttackRand				= Random.Range(0, 50);
		// Random.Range(0, 50) yields 0–49, so 25 even values give a bomb and 25 odd values a
		// rocket.
		if (AttackRand % 2 == 0)
		{
			m_AttckType				= e_AttackType.e_BombAttack;
		}
		else
		{
			m_AttckType				= e_AttackType.e_RocketAttack;
		}

		//Enable or disable bomb
		if (m_AttckType == e_AttackType.e_BombAttack)
		{
			m_bomb.SetActive(true);
			m_rocket.SetActive(false);
		}
		else
		{
			m_rocket.SetActive(true);
			m_bomb.SetActive(false);
		}
		// The marker stays hidden until the copter has descended in FixedUpdate.
		m_rocketTarget.renderer.material.color			= Color.red;
		m_rocketTarget.SetActive(false);

		m_yOffsetToLanepoint						= m_initYOffsetToLanepoint;
		m_speed										= m_initSpeed;

		//Chunk is initialized lanepositions
		m_lanePoints								= m_placedChunk.GetLanePoints(m_laneType);
		int   NearestPointtoBike					= m_bikeChunkSensor.m_currentChunk.GetLanePoint(m_bikeController.transform.position);
		// Clamped to at least 1 so the point before it exists; a bike nearest point 0 puts the
		// copter on point 0, heading to point 1.
		if (NearestPointtoBike <= 0)
		{
			NearestPointtoBike = 1;
		}

		m_currentLanepoint							= NearestPointtoBike;

		//Initial heli pos is at the lane point just before the bike's nearest lane point
		Vector3   p1								= (m_lanePoints[m_currentLanepoint-1] as Transform).position;
		Vector3   p2								= (m_lanePoints[m_currentLanepoint] as Transform).position;
		// The copter starts on the previous lane point, raised by the height offset, and faces
		// along the lane.
		m_transform.position						= new Vector3(p1.x, p1.y+ m_yOffsetToLanepoint, p1.z);
		Vector3 direction							= p2-p1;
		m_transform.rotation						= Quaternion.LookRotation(direction);

		m_copterState								= e_CopterState.eCopterState_FollowBike;
		m_copterDirection							= e_CopterDirection.e_CopterDirection_BehindTheBike;
		m_isInitialized								= true;
	}
	//====================================================================================
	private void Reset()
	{
		// FixedUpdate idles until the next Init.
		m_isInitialized							= false;
		//Bomb
		m_bomb.SetActive(true);
		m_bomb.transform.parent					= m_transform;
		m_bomb.transform.localPosition			= m_bombInitPos;
		m_bomb.transform.localRotation			= m_bombInitRot;
		// Kinematic so physics leaves the bomb alone while it rides under the copter; its ground
		// flag is cleared for reuse.
		m_bomb.rigidbody.isKinematic			= true;
		m_bomb.GetComponent<Bomb>().m_hasHitTheGround	= false;

		//Rocket
		m_rocket.SetActive(true);
		m_rocket.transform.parent				= m_transform;
		TrailRenderer trailRenderer				= m_rocket.gameObject.GetComponent<TrailRenderer>();
		// FireRocket adds a fresh trail on every launch, so the old one is removed here.
		if(trailRenderer)
		{
			Destroy(trailRenderer);
		}
		m_rocket.transform.localPosition		= m_rocketInitPos;
		m_rocket.transform.localRotation		= m_rocketInitRot;
		m_rocket.rigidbody.isKinematic			= true;
		
		//RocketTarget
		m_rocketTarget.transform.localPosition	= m_rocketTargetInitPos;
		m_rocketTarget.transform.localRotation	= m_rocketTargetInitRot;
	}

	//====================================================================================
	private void FixedUpdate()
	{
		if (!m_isInitialized)
		{
			return;
		}

		// Guards the list index before any lane point is read.
		if (m_currentLanepoint < 0 || m_currentLanepoint > (m_lanePoints.Count-1))
		{
			return;
		}

		//Find distance between Copter and Bike
		Vector3 copterPosAtBikeHeight				= m_transform.position;
		// Distance is measured at the bike's height so the copter's altitude does not count.
		copterPosAtBikeHeight.y						= m_bikeController.transform.position.y;

		Vector3 vectorToBike						= (m_bikeController.transform.position-copterPosAtBikeHeight);
		m_distanceToBike							= vectorToBike.magnitude;
		float forwardDot							= Vector3.Dot(vectorToBike, m_bikeController.transform.forward);

		// The dot product is the copter's offset along the bike's heading, negated; a copter 5
		// units ahead gives −5 and counts as in front, and within 1 unit it still counts as
		// behind.
		if (forwardDot < -1.0f)
		{
			m_copterDirection						= e_CopterDirection.e_CopterDirection_FrontOfBike;
		}
		else
		{
			m_copterDirection						= e_CopterDirection.e_CopterDirection_BehindTheBike;
		}

		//Speed Up the heli when to close to the bike
		if(m_copterState == e_CopterState.eCopterState_PrepareToDropBomb || 
		   m_copterState == e_CopterState.eCopterState_StayBeforeExit)
		{
			// Far off (over 50 units) the speed is set to a fifth of the bike's, so 100 gives 20;
			// closer, it creeps up by 0.05 each physics step.
			if (m_distanceToBike > (m_distanceToStartAttack+15))
			{
				m_speed									= m_bikeController.m_currentSpeed/5.0f;
			}
			else
			{
				m_speed									+= 0.05f;
			}
		}
		else
		{
			// In the other states speed grows by 1 every physics step, with no cap in this method.
			m_speed++;
		}

		Transform nextNavpoint						= m_lanePoints[m_currentLanepoint] as Transform;
		Vector3 direction							= nextNavpoint.position-m_transform.position;
		Vector3 copterPosIgnoringYAxix				= new Vector3(m_transform.position.x, nextNavpoint.position.y, m_transform.position.z);
		float distToNextNavPoint					= (nextNavpoint.position-copterPosIgnoringYAxix).magnitude;

		// Only horizontal distance counts, since the copter flies above the points; within 6 units
		// it targets the next point, moving into the following chunk's same lane at index 0 once
		// the list runs out. The point fetched above still steers this step.
		if (distToNextNavPoint < 6)
		{
			m_currentLanepoint++;

			if(m_currentLanepoint > (m_lanePoints.Count-1))
			{
				//End of Chunk
				m_placedChunk						= m_placedChunk.nextChunk;

				//Get next chunk
				m_lanePoints						= m_placedChunk.GetLanePoints(m_laneType);
				m_currentLanepoint					= 0;
			}
		}
		
		// Called on every step while the bike is in a tunnel; DestroyOnTunnelEnter acts only on
		// the first call.
		if (m_bikeController.m_isInTunnel)
		{
			DestroyOnTunnelEnter(2.0f);
		}
		
		Vector3 destination								= nextNavpoint.position;

		// Above attack height, or while leaving, the copter aims at the lane point plus the
		// offset; otherwise it holds its current height.
		if (m_transform.position.y > m_minDistFromGrndToAttack || m_copterState == e_CopterState.eCopterState_TunnelEnter || m_copterState == e_CopterState.eCopterState_Exit)
		{
			destination.y                               = nextNavpoint.position.y + m_yOffsetToLanepoint;
			direction.y                                 = direction.y + m_yOffsetToLanepoint;
		}
		else
		{
			destination.y                               = m_transform.position.y;
			direction.y                                 = m_transform.position.y;
		}
		
		if (m_copterState == e_CopterState.eCopterState_Exit || m_copterState == e_CopterState.eCopterState_TunnelEnter)
		{
			// While leaving, x and z are held so the copter only climbs.
			destination.x							= m_transform.position.x;
			destination.z							= m_transform.position.z;
		}

		//Update preview
		if (m_AttckType == e_AttackType.e_RocketAttack && m_rocketTarget.activeSelf)
		{
			UpdateRocketTarget();
		}

		//move to destination

		if (m_copterState != e_CopterState.eCopterState_StayBeforeExit)
		{
			m_transform.position					= Vector3.MoveTowards(m_transform.position, destination, Time.fixedDeltaTime * m_speed);

			Vector3 RelativeVectorPosition			= m_bikeController.transform.position - 	m_transform.position;
			Quaternion newRotation					= Quaternion.LookRotation(RelativeVectorPosition);
			m_transform.rotation					= newRotation;
		}

		//check when to start attack
		if (m_copterState == e_CopterState.eCopterState_FollowBike)
		{
			// The attack run starts only once the copter is ahead and at least 70 units away; the
			// attached audio source starts with it.
			if (m_copterDirection == e_CopterDirection.e_CopterDirection_FrontOfBike && m_distanceToBike >= 70.0f)
			{
				m_copterState					= e_CopterState.eCopterState_PrepareToDropBomb;

				m_audioSource.Play();
			}
		}
		else if (m_copterState == e_CopterState.eCopterState_PrepareToDropBomb)
		{
			//Descend slowly 
			if (m_transform.position.y > m_minDistFromGrndToAttack)
			{
				// Lowering the offset by 5 units per second drops the destination until the copter
				// reaches attack height.
				m_yOffsetToLanepoint			-= Time.fixedDeltaTime * 5;
			}
			
			//Set rocket target
			if (m_transform.position.y <= m_minDistFromGrndToAttack && m_distanceToBike >= 20 && 
			    m_AttckType == e_AttackType.e_RocketAttack && !m_rocketTarget.activeSelf)
			{
				m_rocketTarget.SetActive(true);

				// The marker goes on the copter's forward line, which points at the bike: 40 units
				// away with a 10 offset puts it 30 units ahead, on the ground at y 0.1.
				Vector3 targetPos				= m_transform.position + m_transform.forward*(m_distanceToBike-m_rocketTragetFwdOffset);
				targetPos.y						= 0.1f;
				m_rocketTarget.transform.position				= targetPos;
			}

			//IF it has decended to minimum distance then start countdown
			if (m_transform.position.y <= m_minDistFromGrndToAttack && m_distanceToBike >= m_distanceToStartAttack && !m_canStartCountDown)
			{
				// Once armed, the countdown stays armed until the next Init.
				m_canStartCountDown                     = true;
			}

			//Trigger the attack
			if (m_triggerTime > 0.0f && m_canStartCountDown)
			{
				// Inside FixedUpdate, Time.deltaTime is the fixed step, so the default 30 counts
				// down in 30 seconds of game time.
				m_triggerTime -= Time.deltaTime;
			}

			// Fires only while in front of the bike; both attack methods leave this state, so it
			// happens once.
			if (m_copterDirection == e_CopterDirection.e_CopterDirection_FrontOfBike && m_triggerTime <= 0.0f)
			{
				if (m_AttckType == e_AttackType.e_BombAttack && m_bomb != null)
				{
					DropBomb();
				}
				else if (m_AttckType == e_AttackType.e_RocketAttack && m_rocket != null)
				{
					FireRocket();
				}
			}
		}
		else if (m_copterState == e_CopterState.eCopterState_TunnelEnter || m_copterState == e_CopterState.eCopterState_Exit)
		{
			// Climbs at 5 units per second until DestroyCopter runs.
			m_yOffsetToLanepoint += Time.fixedDeltaTime * 5;
		}
	}
	//====================================================================================
	void UpdateRocketTarget()
	{
		Vector3 targetPos									= Vector3.zero;
		CChunk.eLaneType lane								= (CChunk.eLaneType)m_rocketTragetRightOffset;
		// Finds how far along the chosen lane the bike is and places the marker a further forward
		// offset along that lane; a zero distance or zero point counts as not found and reuses the
		// last position.
		float RightOffsetDistance							= m_bikeChunkSensor.m_currentChunk.GetDistanceToPoint(m_bikeController.transform.position, lane);

		if (RightOffsetDistance != 0.0f)
		{
			targetPos                                       = m_bikeChunkSensor.m_currentChunk.GetPointAtDistance(RightOffsetDistance+m_rocketTragetFwdOffset, lane);

			if (targetPos == Vector3.zero)
			{
				targetPos                                   = m_rocketTragetPreviousPos;
			}
		}
		else
		{
			targetPos                                       = m_rocketTragetPreviousPos;
		}

		// Lerping by fixedDeltaTime × 5 (0.1 at a 0.02 s step) slides the marker gradually instead
		// of snapping it, and it is kept flat on the ground.
		targetPos                                           = Vector3.Lerp(m_rocketTarget.transform.position, targetPos, Time.fixedDeltaTime*5);
		targetPos.y                                         = 0.1f;
		m_rocketTarget.transform.position					= targetPos;
		m_rocketTarget.transform.rotation					= Quaternion.identity;
		m_rocketTragetPreviousPos							= targetPos;

		// The check keeps exactly one re-roll pending, so lane and offset change about once a
		// second while the marker is tracked.
		if (!IsInvoking("SwitchRocketTargetPos"))
		{
			Invoke("SwitchRocketTargetPos", 1.0f);
		}
	}
	//====================================================================================
	void SwitchRocketTargetPos()
	{
		m_rocketTragetFwdOffset							= Random.Range(6, 12);
		// Integer Random.Range excludes its maximum: the offset is 6–11, the lane index 0–4.
		m_rocketTragetRightOffset						= Random.Range(0, 5);
	}
	//====================================================================================
	public void DroppedBomb(bool hasDroppedBomb)
	{
		// Schedules removal 3 seconds later.
		Invoke("DestroyCopter", 3.0f);
	}
	//====================================================================================
	private void DropBomb()
	{
		m_bomb.rigidbody.isKinematic					= false;
		m_bomb.transform.parent							= null;
		// The bomb falls free with a starting downward speed of a fifth of the bike's, 20 at a
		// bike speed of 100.
		m_bomb.rigidbody.velocity						= new Vector3(0.0f, -m_bikeController.m_currentSpeed/5.0f, 0.0f);

		// The copter hovers for 2 seconds before leaving.
		m_copterState									= e_CopterState.eCopterState_StayBeforeExit;
		Invoke("ExitCopter", 2.0f);
	}
	//====================================================================================
	void FireRocket()
	{
		// Reset destroys this trail so launches do not pile up components.
		m_rocket.AddComponent<TrailRenderer>();

		TrailRenderer trail 							= m_rocket.GetComponent<TrailRenderer>();
		trail.startWidth 								= 0.1f;
		trail.endWidth 									= 0.1f;
		trail.time 										= 0.05f;
		trail.enabled 									= true;

		m_rocket.rigidbody.isKinematic					= false;
		m_rocket.transform.parent						= null;
		Vector3 vTowards								= m_rocketTarget.transform.position - m_rocket.transform.position; 
		// Aims the rocket's forward axis at the marker and clears leftover motion before the push.
		Quaternion q 									= Quaternion.FromToRotation (Vector3.forward, vTowards);
		m_rocket.transform.rotation						= q;
		m_rocket.rigidbody.velocity						= Vector3.zero;
		m_rocket.rigidbody.angularVelocity				= Vector3.zero;

		// The push scales with both the distance to the marker and the bike's speed; at speed 120
		// the factor is 10, at 12 it is 1.
		float forceFactor = m_bikeController.m_currentSpeed * 10 / 120;
		m_rocket.rigidbody.AddForce(vTowards*forceFactor, ForceMode.Acceleration);
		
		m_copterState									= e_CopterState.eCopterState_StayBeforeExit;
		m_rocketTarget.SetActive(false);
		Invoke("ExitCopter", 1.5f);
	}
	//====================================================================================
	void ExitCopter()
	{
		// Climbs for 3 seconds, then returns to the pool.
		m_copterState									= e_CopterState.eCopterState_Exit;
		Invoke("DestroyCopter", 3.0f);
	}
	//====================================================================================
	void DestroyCopter()
	{
		// Any other pending exit or removal is dropped, so the copter goes back to the pool once.
		CancelInvoke();
		// The children are restored before the object goes back to the pool, ready for the next
		// Init.
		m_audioSource.Stop();
		Reset();
		ObjectPoolManager.DestroyPooled(gameObject);
	}
	//====================================================================================
	void DestroyOnTunnelEnter(float delay)
	{
		// The state check stops per-step calls from scheduling repeat removals, and the pending
		// exit is cancelled because removal is already scheduled.
		if (m_copterState != e_CopterState.eCopterState_TunnelEnter)
		{
			m_copterState								= e_CopterState.eCopterState_TunnelEnter;
			CancelInvoke("ExitCopter");
			Invoke("DestroyCopter", delay);
		}
	}

	//====================================================================================
	private void OnTriggerEnter(Collider other)
	{
		// A tunnel trigger gives 3 seconds before removal, against 2 when the bike reports being
		// in a tunnel.
		if ( other.gameObject.tag == "TunnelEnterTrigger" )
		{
			DestroyOnTunnelEnter(3.0f);
		}
	}
}
