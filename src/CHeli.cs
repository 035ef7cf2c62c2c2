/*
 * Drives an enemy helicopter that flies ahead of the player's bike along the middle-lane points of
 * the track chunks. It drops to a low height, attacks, then climbs away and reports to its
 * HelicopterAttack owner. The attack is either a bomb or a rocket that homes on a ground marker
 * travelling ahead of the bike in a random lane. FixedUpdate runs the handler for the current
 * state, and the handlers only call RequestState; the pending state is applied by SetState at the
 * end of the step, so entry actions run once. OnNewBikeSelected must supply the bike and sensor
 * references before Init or FixedUpdate run.
 */
using UnityEngine;
using System.Collections;

public class CHeli : MonoBehaviour 
{
    /// <summary>
    /// AT_COUNT comes after the real attack types, so its value equals how many attack types there
    /// are.
    /// </summary>
    public enum eAttackType
    {
        AT_DROP_BOMB,
        AT_ROCKET,

        AT_COUNT
    }
    /// <summary>
    /// Vertical speeds in units per second, applied to m_currentHeight during descent and climb.
    /// </summary>
    public float m_dropDownSpeed = 1;
    public float m_goUpSpeed = 1;
    /// <summary>
    /// Each of these Vector2 fields is a (min, max) range in seconds, passed to Random.Range.
    /// </summary>
    public Vector2 m_attackWaitTimeBomb;
    public Vector2 m_attackWaitTimeRocket;
    public Vector2 m_postAttackWaitTime;
    public float  m_distanceFromBike = 10;
    public float m_RocketDistance = 10;
    /// <summary>
    /// x is the low flying height reached by the descent; y is the spawn and exit height.
    /// </summary>
    public Vector2 m_heightRange;
    public GameObject m_topRotar;
    public float m_topRotarSpeed = 10;
    public GameObject m_bomb;
    private Bomb m_bombScropt;
    public GameObject m_bombGlow;
    public GameObject m_rocket;
    public GameObject m_rocketTarget;
    public GameObject m_rocketGlow;
    public GameObject m_rocketFire;
    public float m_rocketSpeed = 1;
    public float m_heliSound = 1;
    /// <summary>
    /// A (min, max) range in seconds between random lane changes of the rocket target.
    /// </summary>
    public Vector2 m_rockectTargetLaneChangeInterval;
    public GameObject m_explosion;
    public float m_rocketExplosionDistance = 3;
    public eAttackType m_attackType;
    /// <summary>
    /// Time.time when the current state was entered; GetStateTime measures from here.
    /// </summary>
    public float m_stateTime = 0;
    public enum eHeliStates
    {
        HS_NONE,
        HS_DROP_DOWN,
        HS_FOLLOW_BIKE,
        HS_ATTACK,

        HS_GO_UP
    }
    

    public eHeliStates m_state;
    /// <summary>
    /// Written by RequestState and applied at the end of FixedUpdate; if several requests happen in
    /// one step, the last one wins.
    /// </summary>
    public eHeliStates m_requestedState;
    /// <summary>
    /// Index in m_lanePoints of the point the helicopter is currently flying toward.
    /// </summary>
    int m_currentLanePoint;
    CChunk m_currentChunk;
    ChunkSensor m_sensor;
    BikeController m_bikeController;
    ArrayList m_lanePoints;
    Transform m_transform;
    float m_speed = 0;
    float m_currentHeight = 0;

    float m_waitTime;
    /// <summary>
    /// The rocket target's movement in the last step, reused to extrapolate its position when the
    /// chunk gives no point.
    /// </summary>
    private Vector3 m_rocketTragetPreviousDir;
    private bool m_rocketTargetSpawned;
    float m_rocketTargetLaneChangeWait;
    CChunk.eLaneType m_rocketLane;
    private bool m_rocketFired;
    private bool m_attacked;
    private HelicopterAttack m_helicopterAttack;

    
    void Awake()
    {
        // The bike and sensor references are set only from this event, and OnDestroy removes the
        // handler.
        GameController.OnNewBikeSelected += OnNewBikeSelected;
        m_transform = transform;
        m_bombScropt = m_bomb.GetComponent<Bomb>();
        m_explosion.SetActive(false);
    }

    public void RequestState(eHeliStates state)
    {
        m_requestedState = state;
    }

    float GetStateTime()
    {
        return Time.time - m_stateTime;
    }

    /// <summary>
    /// Runs the entry action for the new state. Setting m_requestedState too keeps FixedUpdate from
    /// applying the same state again.
    /// </summary>
    void SetState(eHeliStates state)
    {
        m_stateTime = Time.time;

        m_requestedState = state;
        m_state = state;

        if (m_state == eHeliStates.HS_FOLLOW_BIKE)
        {
            if (m_attackType == eAttackType.AT_DROP_BOMB)
            {
                m_waitTime = Random.Range(m_attackWaitTimeBomb.x, m_attackWaitTimeBomb.y);
            }
            else
            {
                m_waitTime = Random.Range(m_attackWaitTimeRocket.x, m_attackWaitTimeRocket.y);
                m_rocketTargetSpawned = false;
                m_rocketTarget.SetActive(true);

                m_rocketTargetLaneChangeWait = Random.Range(
                    m_rockectTargetLaneChangeInterval.x,
                    m_rockectTargetLaneChangeInterval.y
                    );

                // The int overload of Random.Range excludes its upper bound, so this picks 0 to 4
                // and casts it to a lane.
                m_rocketLane = (CChunk.eLaneType)Random.Range(0, 5);
                MoveRocketTarget();
            }
        }
        else if (m_state == eHeliStates.HS_DROP_DOWN)
        {
            // A descent always starts from the top of the height range.
            m_currentHeight = m_heightRange.y;
        }
        else if (m_state == eHeliStates.HS_GO_UP)
        {
        }
        else if (m_state == eHeliStates.HS_ATTACK)
        {
            // The bomb or rocket is released once, on entering the state; m_waitTime then becomes
            // the post-attack delay.
            Attack();
            m_waitTime = Random.Range(m_postAttackWaitTime.x, m_postAttackWaitTime.y);
        }
        else
        {
            // HS_NONE, or any other value, hides the helicopter.
            this.gameObject.SetActive(false);
        }
    }
    void Reset()
    {
    }

    /// <summary>
    /// Only notifies the owner; the helicopter's own state is left unchanged.
    /// </summary>
    public void Deinit()
    {
        if (m_helicopterAttack != null)
        {
            m_helicopterAttack.HeliKilled();
        }
    }

    /// <summary>
    /// Places the helicopter ahead of the bike along the middle lane and starts the descent.
    /// Example: if the bike is 3 units from lane point p and m_distanceFromBike is 10, the
    /// helicopter goes 13 units past p along the segment, at the top height.
    /// </summary>
    public void Init(eAttackType type, HelicopterAttack heliAttack)
    {
        m_helicopterAttack = heliAttack;
        m_currentHeight = m_heightRange.y;
        m_attackType = type;
        m_currentChunk = m_sensor.m_currentChunk;
        m_rocketFired = false;
        m_attacked = false;
        m_rocketFire.SetActive(false);
        m_explosion.SetActive(false);
        if (m_currentChunk == null)
        {
            Debug.LogWarning("Helicopter: no chunk found, not spawning");
            return;
        }
        // No helicopter is spawned over a tunnel chunk; the owner is told at once and no state is
        // set.
        if (m_currentChunk.m_hasTunnel)
        {
            Deinit();
            return;
        }
        m_currentLanePoint = m_currentChunk.GetLanePoint(m_bikeController.transform.position);

        // Clamped so that the index minus one below stays valid.
        if (m_currentLanePoint <= 0)
            m_currentLanePoint = 1;

        m_lanePoints = m_currentChunk.GetLanePoints(CChunk.eLaneType.eLaneMiddle);
        Transform p0 = m_lanePoints[m_currentLanePoint - 1] as Transform;
        Vector3 p = (m_lanePoints[m_currentLanePoint - 1] as Transform).position;
        Vector3 p1 = (m_lanePoints[m_currentLanePoint] as Transform).position;

        Vector3 pos = p1 - p;
        pos.Normalize();
        pos = p + pos * (m_distanceFromBike + (p - m_bikeController.m_transform.position).magnitude);
        pos.y = m_currentHeight;
        m_transform.position = pos;
        m_transform.rotation = Quaternion.LookRotation(m_bikeController.m_transform.position - pos);

        // Plus one so the helicopter heads for the next point ahead, then clamped into [1, Count -
        // 1].
        m_currentLanePoint = m_currentChunk.GetLanePoint(m_transform.position) + 1;
        if (m_currentLanePoint <= 0)
        {
            m_currentLanePoint = 1;
        }
        else if (m_currentLanePoint >= m_lanePoints.Count)
        {
            m_currentLanePoint = m_lanePoints.Count - 1;
        }
        // The marker stays hidden until SetState enters HS_FOLLOW_BIKE for a rocket attack.
        m_rocketTarget.SetActive(false);

        if (m_attackType == eAttackType.AT_DROP_BOMB)
        {
            m_bomb.gameObject.SetActive(true);
            m_rocket.gameObject.SetActive(false);
        }
        else
        {
            m_bomb.gameObject.SetActive(false);
            m_rocket.gameObject.SetActive(true);
        }

        SetState(eHeliStates.HS_DROP_DOWN);
    }

    /// <summary>
    /// Steps the helicopter horizontally toward the current lane point by bike speed × 0.29 ×
    /// fixedDeltaTime, holds it at m_currentHeight and turns it to face the bike. Example: speed 20
    /// and a 0.02 step give 0.116 units.
    /// </summary>
    void MaintainDistance()
    {
        Transform p0 = m_lanePoints[m_currentLanePoint] as Transform;
        Vector3 p = p0.position - m_transform.position;
        p.y = 0;
        // The lane point is compared at its own height, so the helicopter's altitude does not
        // affect the reach test.
        Vector3 helicopterFakePos = new Vector3(m_transform.position.x, p0.position.y, m_transform.position.z);
        float fakeDistance = (p0.position - helicopterFakePos).magnitude;
        p.Normalize();
       
        float dist = m_speed * 0.29f * Time.fixedDeltaTime;
        Vector3 newPos = m_transform.position + p * dist;      

        newPos.y = m_currentHeight;
        m_transform.position = newPos;

        Vector3 pos = m_bikeController.transform.position - m_transform.position;;

        m_transform.rotation = Quaternion.LookRotation(pos);

        // When the point is within one step, the next point is targeted; after the last one the
        // next chunk starts at index 0, and a tunnel chunk sends the helicopter up.
        if (fakeDistance <= dist)
        {
            m_currentLanePoint ++;
            if (m_currentLanePoint > m_lanePoints.Count - 1)
            {
                m_currentChunk = m_currentChunk.nextChunk;
                m_lanePoints = m_currentChunk.GetLanePoints(CChunk.eLaneType.eLaneMiddle);
                m_currentLanePoint = 0;
                if (m_currentChunk.m_hasTunnel)
                {
                    RequestState(eHeliStates.HS_GO_UP);
                    
                }
            }
        }
        // Called in every flying state, so the rocket target and rocket keep updating.
        MoveRocketTarget();
    }
    void MoveRocketTarget()
    {
        // Places the marker m_RocketDistance ahead of the bike in m_rocketLane of the sensor's
        // chunk. A distance of 0 or a zero-vector point is treated as no result, and the last
        // step's motion is repeated instead.
        if (m_rocketTarget.activeSelf)
        {
            bool setPreviousDist = true;
            Vector3 rocketTargetPos;
            CChunk.eLaneType lane = m_rocketLane;
            float currentDist = m_sensor.m_currentChunk.GetDistanceToPoint(m_bikeController.m_transform.position, lane);
            if (currentDist != 0)
            {
                rocketTargetPos = m_sensor.m_currentChunk.GetPointAtDistance(currentDist + m_RocketDistance, lane);
                if (rocketTargetPos == Vector3.zero)
                {
                    rocketTargetPos = m_rocketTarget.transform.position + m_rocketTragetPreviousDir;
                    setPreviousDist = false;
                }
            }
            else
            {
                rocketTargetPos = m_rocketTarget.transform.position + m_rocketTragetPreviousDir;
                setPreviousDist = false;
            }

           // Once the rocket is fired, the lane is frozen so the marker does not jump lanes under
           // the rocket; the timer still restarts.
           m_rocketTargetLaneChangeWait -= Time.fixedDeltaTime;
            if (m_rocketTargetLaneChangeWait <= 0)
            {
                if (!m_rocketFired)
                {
                    m_rocketLane = (CChunk.eLaneType)Random.Range(0, 5);
                }

                m_rocketTargetLaneChangeWait = Random.Range(
                    m_rockectTargetLaneChangeInterval.x,
                    m_rockectTargetLaneChangeInterval.y
                    );
            }

            // On the first placement the marker snaps into position and is unparented, so it moves
            // in world space apart from the helicopter.
            if (!m_rocketTargetSpawned)
            {
                m_rocketTargetSpawned = true;
                m_rocketTarget.transform.position = rocketTargetPos;
                m_rocketTarget.transform.parent = null;
            }
            if (setPreviousDist)
            {
                // Stores the full distance to the raw target, before smoothing.
                m_rocketTragetPreviousDir = rocketTargetPos - m_rocketTarget.transform.position;
            }
            // Moves a fraction of the gap each step: with 0.02 s steps the factor is 0.1, so 10%
            // of the gap. The height is pinned just above the ground.
            rocketTargetPos = Vector3.Lerp(m_rocketTarget.transform.position, rocketTargetPos, Time.fixedDeltaTime * 5);
            rocketTargetPos.y = 0.1f;
            m_rocketTarget.transform.position = rocketTargetPos;
            m_rocketTarget.transform.rotation = Quaternion.identity;
        }

        UpdateRocket();
    }
    void Start()
    {
        AudioSource autoSource = gameObject.GetComponent<AudioSource>();
        // Scales the helicopter's volume by the global sound-effects setting.
        autoSource.volume = m_heliSound * AudioManager.SharedInstance.m_Settings.m_SoundEffectsVolume;
    }


    void UpdateFollowBike()
    {

        MaintainDistance();
        if (GetStateTime() > m_waitTime)
        {
            RequestState(eHeliStates.HS_ATTACK);
        }
    }
    void UpdateDropDown()
    {
        // At the bottom, the height is clamped and a follow is requested; horizontal movement
        // continues this step either way.
        m_currentHeight -= Time.fixedDeltaTime * m_dropDownSpeed;
        if (m_currentHeight < m_heightRange.x)
        {
            m_currentHeight = m_heightRange.x;
            RequestState(eHeliStates.HS_FOLLOW_BIKE);
        }
        
        MaintainDistance();
        
    }

    /// <summary>
    /// A bomb is unparented and handed to physics, with a downward velocity of one fifth of the
    /// bike's speed (speed 30 gives -6). A rocket is parented to the marker, so its local position
    /// becomes its offset from the marker.
    /// </summary>
    void Attack()
    {
        m_attacked = true;

        if (m_attackType == eAttackType.AT_DROP_BOMB)
        {
            m_bombScropt.Drop();
            m_bomb.rigidbody.isKinematic = false;
            m_bomb.transform.parent = null;
            m_bomb.rigidbody.velocity = new Vector3(0, -m_bikeController.m_currentSpeed / 5,0);
        }
        else
        {
            m_rocketFired = true;
            m_rocket.transform.parent = m_rocketTarget.transform;
            m_rocketFire.SetActive(true);
        }
    }

    /// <summary>
    /// Runs 2 s after an explosion and puts the marker and rocket back under the helicopter, so a
    /// later attack starts from the helicopter again.
    /// </summary>
    void RemoveRocketTarget()
    {
        m_rocketTarget.SetActive(false);
        m_rocketTarget.transform.parent = this.transform;
        m_rocket.transform.parent = this.transform;
        m_transform.localRotation = Quaternion.identity;
        // The target goes back to the helicopter's centre; the helicopter stays where it is.
        m_rocketTarget.transform.localPosition = Vector3.zero;
        m_rocket.transform.localPosition = new Vector3(0, 0.5f, 0);
        m_rocketTarget.transform.parent = this.transform;
        RequestState(eHeliStates.HS_GO_UP);
    }
    void UpdateRocket()
    {
        // The rocket shortens its offset from the marker by m_rocketSpeed × fixedDeltaTime each
        // step. Within 1 unit it explodes at the marker. Hiding the rocket makes the activeSelf
        // check stop a second explosion.
        if (m_rocketTarget.activeSelf && m_rocketFired)
        {
            m_rocket.transform.localRotation = Quaternion.LookRotation(m_rocketTarget.transform.position - m_rocket.transform.position);
            Vector3 dir = m_rocket.transform.localPosition;
            dir.Normalize();
            m_rocket.transform.localPosition -= dir * m_rocketSpeed * Time.fixedDeltaTime;

            if (m_rocket.transform.localPosition.magnitude < 1 && m_rocket.activeSelf)
            {
                m_rocket.SetActive(false);
                m_explosion.SetActive(true);
                m_explosion.transform.position = m_rocketTarget.transform.position;
                m_explosion.particleSystem.Stop();
                m_explosion.particleSystem.Play();
                m_explosion.audio.Play();
                float distToBike = (m_bikeController.m_transform.position - m_rocketTarget.transform.position).magnitude;
                // The bike crashes only if it is within m_rocketExplosionDistance of the marker
                // and has no active shield.
                if (distToBike < m_rocketExplosionDistance && !m_bikeController.IsShieldActivate())
                {
                    m_bikeController.GetComponent<SaveMe>().ShowSaveMeController();
                    m_bikeController.OnAccident();
                }
                RequestState(eHeliStates.HS_GO_UP);
                Invoke("RemoveRocketTarget", 2);

            }
        }
    }
    /// <summary>
    /// While the rocket marker is active, this waits and UpdateRocket requests the climb; a bomb
    /// attack climbs once the post-attack delay has passed.
    /// </summary>
    void UpdateAttack()
    {
        MaintainDistance();

        if (m_rocketTarget.activeSelf)
            return;

        if (GetStateTime() > m_waitTime)
        {
            
            RequestState(eHeliStates.HS_GO_UP);
        }

        
    }
    /// <summary>
    /// Climbs until the top height, then requests HS_NONE and notifies the owner. If no attack has
    /// happened yet, as when rising for a tunnel, it requests a new descent once the current chunk
    /// has no tunnel.
    /// </summary>
    void UpdateGoUp()
    {
        m_currentHeight += Time.fixedDeltaTime * m_goUpSpeed;
        if (m_currentHeight > m_heightRange.y)
        {
            m_currentHeight = m_heightRange.y;
            RequestState(eHeliStates.HS_NONE);
            Deinit();
        }
        if (!m_attacked)
        {
            if (!m_currentChunk.m_hasTunnel)
            {
                RequestState(eHeliStates.HS_DROP_DOWN);
            }
        }
        
        MaintainDistance();

    }

    void FixedUpdate()
    {
        // Copied before the state handlers run, so MaintainDistance uses this step's bike speed.
        m_speed = m_bikeController.m_currentSpeed;

        if (m_state == eHeliStates.HS_FOLLOW_BIKE)
        {
            UpdateFollowBike();
        }
        else if (m_state == eHeliStates.HS_DROP_DOWN)
        {
            UpdateDropDown();
        }
        else if (m_state == eHeliStates.HS_GO_UP)
        {
            UpdateGoUp();
        }
        else if (m_state == eHeliStates.HS_ATTACK)
        {
            UpdateAttack();
        }
        else
        {

        }

        // Time × 4, truncated, changes every 0.25 s, so the glows blink on and off at that rate.
        int time = (int)(Time.time * 4);
        if (time % 2 == 0)
        {
            m_rocketGlow.SetActive(true);
            m_bombGlow.SetActive(true);
        }
        else
        {
            m_rocketGlow.SetActive(false);
            m_bombGlow.SetActive(false);
        }

        // The rotor angle comes from total time in degrees: a speed of 10 turns it 10 degrees per
        // second.
        m_topRotar.transform.localRotation = Quaternion.AngleAxis(Time.time * m_topRotarSpeed, Vector3.up);

        // Pending requests are applied only here, after this step's movement.
        if (m_state != m_requestedState)
            SetState(m_requestedState);
    }

    void OnDestroy()
    {
        GameController.OnNewBikeSelected -= OnNewBikeSelected;
    }

    /// <summary>
    /// Called for each newly selected bike, so the helicopter always follows the current one.
    /// </summary>
    void OnNewBikeSelected(BikeEssentialComponents selectedBike)
    {
        m_bikeController = selectedBike.m_BikeControllerRef;
        m_sensor = selectedBike.m_ChunckSensorRef;
    }
}
