/*
 * Keeps a group of patrol vehicles trailing behind the player's bike. Each LateUpdate places the
 * group along the bike's backward direction, at a distance that widens with bike speed, and at the
 * ground height sampled in FixedUpdate. OnStumbling pulls the group close for
 * m_stumbleLastsForSeconds, easing back out during the last m_timeToNormalState seconds. A second
 * stumble during an active one sets a flag that stops further repositioning. While the group is
 * close during a stumble, random moves are queued for individual vehicles, whose PatrolVehicle
 * sway is turned off while they move and back on when they settle. The bike references come from
 * GameController.OnNewBikeSelected, which must fire before Start, because Start already positions
 * the group from the bike transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class PolicePatrol : MonoBehaviour
{
    Transform m_bikeTransform;
    public float m_stumbleLastsForSeconds = 3.0f;
    public float m_timeToNormalState = 1.0f;
    public float m_normalMinDistanceAway = 1.2f;
    public float m_normalMaxDistanceAway = 3.0f;
    public float m_stumblingDistanceAway = 1.0f;
    public float m_dampFactor = 3.0f;
    public Transform[] m_patrolVehicles;
    public LayerMask m_maskLayer;

    public float m_randomPatrolOffset = 0.8f;
    public float m_minRandomPatrolSpeed = 2.0f;
    public float m_maxRandomPatrolSpeed = 4.0f;
    public float m_minRandomPatrolOffsetBy = 0.2f;
    public float m_maxRandomPatrolOffsetBy = 0.7f;
    public float m_RandomPatrolHorizontalOffset = 0.2f;

    Transform m_transform;
    BikeController m_bikeController;
    WheelCollider m_bikeFrontWheelCollider;
    bool m_isAlreadyStumbled;
    bool m_canTerminate;
    float m_aboveGroundBy;
    float m_stumbledAtTime;
    float m_lastFrameMaxDistanceUsed;
    float m_lastFrameMinDistanceUsed;
    bool m_isNitroBeingUsed;

    bool m_startedRandomPatrolForCurrentStumble;
    List<PatrolVehicleAnimProperties> m_randomPatrolAnims;

    PatrolVehicle[] m_patrolVehiclesComponentList;

    //------------------------------------------------------------------------------------------------------
    void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy. The handler supplies m_bikeTransform,
        // m_bikeController and the front wheel collider used by every update.
        GameController.OnNewBikeSelected += OnNewBikeSelected;
    }
    //------------------------------------------------------------------------------------------------------
    void Start()
    {
        m_transform = transform;
        m_patrolVehiclesComponentList = transform.GetComponentsInChildren<PatrolVehicle>();
        defaultComponentProperties();
    }

    //------------------------------------------------------------------------------------------------------
    void LateUpdate()
    {
        m_isNitroBeingUsed = m_bikeController.m_usingNitro;
        // The raw ratio is clamped to 0..1 only in the branches that pass it on as a lerp factor.
        float bikesSpeedFactor = (m_bikeController.m_currentSpeed / m_bikeController.m_maxSpeed);

        // Once this flag is set, the group is no longer repositioned, although it still turns with
        // the bike below and queued random moves keep running.
        if (m_canTerminate)
        {
        }
        else if (m_isNitroBeingUsed)
        {
            // Ignore stumbling actions if nitro is being used
            bikesSpeedFactor = Mathf.Clamp01(bikesSpeedFactor);
            // Nitro shifts both ends of the range 2 units further back. With the defaults,
            // 1.2..3.0 becomes 3.2..5.0.
            MovePatrollingParent(bikesSpeedFactor, m_normalMinDistanceAway + 2.0f, m_normalMaxDistanceAway + 2.0f);
        }
        else if (m_isAlreadyStumbled)
        {
            float deltaDiff = Time.time - m_stumbledAtTime;
            // With the defaults of 3 s and 1 s, the group holds close for 2 s and then eases out
            // over the final 1 s.
            float normalStateTimeOffset = m_stumbleLastsForSeconds - m_timeToNormalState;

            if (deltaDiff > m_stumbleLastsForSeconds)
            {
                // The stumble ends here, and the next frame takes the normal branch.
                m_isAlreadyStumbled = false;
                bikesSpeedFactor = Mathf.Clamp01(bikesSpeedFactor);
                MovePatrollingParent(bikesSpeedFactor, m_normalMinDistanceAway, m_normalMaxDistanceAway);
                
            }
            else if (deltaDiff > normalStateTimeOffset)
            {
                // The factor runs from 0 to 1 across the easing window. With the defaults, at
                // deltaDiff 2.5 it is (2.5 - 2) / 1 = 0.5, halfway between m_stumblingDistanceAway
                // and m_normalMinDistanceAway.
                MovePatrollingParent((deltaDiff - normalStateTimeOffset) / m_timeToNormalState, m_stumblingDistanceAway, m_normalMinDistanceAway);
            }
            else
            {
                // Both limits are equal, so the speed factor has no effect and the group closes to
                // m_stumblingDistanceAway at the damped rate.
                MovePatrollingParent(0.0f, m_stumblingDistanceAway, m_stumblingDistanceAway);

                // play random animations if bikes far
                if (Vector3.Distance(m_transform.position, m_bikeTransform.position) < (m_stumblingDistanceAway + m_randomPatrolOffset))
                {
                    // Reached only when the group is within m_stumblingDistanceAway +
                    // m_randomPatrolOffset of the bike (1.8 with the defaults). A new batch starts
                    // only after the previous batch has emptied and been set to null.
                    if(m_randomPatrolAnims == null)
                    {
                        StartRandomPatrol();                        
                    }
                    m_startedRandomPatrolForCurrentStumble = true;
                }
            }
        }
        else
        {
            bikesSpeedFactor = Mathf.Clamp01(bikesSpeedFactor);
            MovePatrollingParent(bikesSpeedFactor, m_normalMinDistanceAway, m_normalMaxDistanceAway);
        }

        LookAtPlayer();
		
		// copy roll & tilt values from bike
		Vector3 bikeRotation = m_bikeTransform.eulerAngles;
		foreach (Transform child in m_patrolVehicles)
		{
			// Local yaw stays zero, so each vehicle keeps the heading LookAtPlayer gives the
			// parent, while pitch and roll copy the bike's world angles.
			child.localRotation = Quaternion.Euler(new Vector3(bikeRotation.x, 0.0f, bikeRotation.z));
		}
        // Runs every frame, not only during stumbles, so vehicles can finish returning to
        // formation after the stumble ends.
        UpadateRandomPatrol();
    }

    //------------------------------------------------------------------------------------------------------
    void FixedUpdate()
    {
        // Ground height comes from the front wheel's contact point when the wheel is grounded, and
        // from a downward raycast otherwise. MovePatrollingParent uses it as the group's y.
        if (m_bikeFrontWheelCollider.isGrounded)
        {
            WheelHit wheelHit;
            m_bikeFrontWheelCollider.GetGroundHit(out wheelHit);
            m_aboveGroundBy = wheelHit.point.y;
        }
        else
        {
            CheckAboveGroundOffset();
        }
    }

    //------------------------------------------------------------------------------------------------------
    public void OnStumbling()
    {
        // The start time is recorded only on the first call; a call during an active stumble sets
        // m_canTerminate instead.
        if (!m_isAlreadyStumbled)
        {
            m_isAlreadyStumbled = true;
            m_stumbledAtTime = Time.time;
            m_startedRandomPatrolForCurrentStumble = false;
        }
        else
        {
            m_canTerminate = true;
        }
    }
    //------------------------------------------------------------------------------------------------------
    void CheckAboveGroundOffset()
    {
        int mask = m_maskLayer.value;
        RaycastHit hit;

        // ~mask casts against every layer except those in m_maskLayer. On a miss, m_aboveGroundBy
        // keeps its previous value.
        if (Physics.Raycast(m_bikeTransform.position, -m_bikeTransform.up, out hit, Mathf.Infinity, ~mask))
        {

            // The line stays visible in the Scene view for 5 seconds.
            Debug.DrawLine(m_bikeTransform.position, hit.point, Color.green, 5.0f);
            m_aboveGroundBy = hit.point.y;
        }
    }

    //------------------------------------------------------------------------------------------------------
    void LookAtPlayer()
    {
        // The parent takes the bike's heading rather than pointing at the bike, which keeps the
        // group aligned with the bike's direction.
        m_transform.rotation = Quaternion.LookRotation(m_bikeTransform.forward, Vector3.up);
    }

    //------------------------------------------------------------------------------------------------------
    void MovePatrollingParent(float bikesSpeedFactor, float useMinDistance, float useMaxDistance)
    {
        // Both limits move from last frame's values toward the requested ones by deltaTime *
        // m_dampFactor. At 60 fps with a factor of 3, each frame covers 5% of the remaining gap,
        // so a change of range is smoothed instead of jumping.
        float minDistance = Mathf.Lerp(m_lastFrameMinDistanceUsed, useMinDistance, Time.deltaTime * m_dampFactor);
        float maxDistance = Mathf.Lerp(m_lastFrameMaxDistanceUsed, useMaxDistance, Time.deltaTime * m_dampFactor);

        // A speed factor of 0 puts the group at minDistance; a factor of 1 puts it at maxDistance.
        float distanceAway = Mathf.Lerp(minDistance, maxDistance, bikesSpeedFactor);

        Vector3 bikePos = m_bikeTransform.position;
        Vector3 patrolPos = bikePos - (m_bikeTransform.forward * distanceAway);
        // The height from the offset is replaced by the sampled ground height.
        patrolPos.y = m_aboveGroundBy;
        m_transform.position = patrolPos;

        // Stored for next frame's damping; defaultComponentProperties seeds them with the normal
        // range.
        m_lastFrameMaxDistanceUsed = maxDistance;
        m_lastFrameMinDistanceUsed = minDistance;
    }

    //------------------------------------------------------------------------------------------------------
    void StartRandomPatrol()
    {
        if (m_randomPatrolAnims == null)
            m_randomPatrolAnims = new List<PatrolVehicleAnimProperties>();

        // Half the time a single random vehicle moves; otherwise every vehicle moves, each with
        // its own random speed and offsets.
        float animValue = Random.value;
        if (animValue <= 0.5f)
        {
            // The integer overload of Random.Range excludes the upper bound, so the index stays
            // inside the array.
            int index = Random.Range(0, m_patrolVehicles.Length);
            Transform child = m_patrolVehicles[index];
            float speedToReach = Random.Range(m_minRandomPatrolSpeed, m_maxRandomPatrolSpeed);
            float targetOffset = Random.Range(m_minRandomPatrolOffsetBy, m_maxRandomPatrolOffsetBy);

            float horizontalOffset = Random.Range(-m_RandomPatrolHorizontalOffset, m_RandomPatrolHorizontalOffset);

            // child.localPosition is captured here as the formation slot the vehicle returns to
            // later.
            PatrolVehicleAnimProperties anim = new PatrolVehicleAnimProperties(child, speedToReach, targetOffset, child.localPosition, horizontalOffset);
            m_randomPatrolAnims.Add(anim);
        }
        else
        {
            for (int i = 0; i < m_patrolVehicles.Length; i++)
            {
                Transform child = m_patrolVehicles[i];
                float speedToReach = Random.Range(m_minRandomPatrolSpeed, m_maxRandomPatrolSpeed);
                float targetOffset = Random.Range(m_minRandomPatrolOffsetBy, m_maxRandomPatrolOffsetBy);

                float horizontalOffset = Random.Range(-m_RandomPatrolHorizontalOffset, m_RandomPatrolHorizontalOffset);

                PatrolVehicleAnimProperties anim = new PatrolVehicleAnimProperties(child, speedToReach, targetOffset, child.localPosition, horizontalOffset);
                m_randomPatrolAnims.Add(anim);
            }
        }
    }

    //------------------------------------------------------------------------------------------------------
    void UpadateRandomPatrol()
    {
        if (m_randomPatrolAnims != null)
        {
            for (int i = 0; i < m_randomPatrolAnims.Count; i++)
            {
                PatrolVehicleAnimProperties anim = m_randomPatrolAnims[i];
                if (!anim.m_reachedTarget)
                {
                    SetShakingPatrolVehicle(anim.m_objTransform, false);
                    // The sideways target is the vehicle's own slot x plus its random offset,
                    // clamped to ±1. For example, a slot of 0.9 plus 0.2 clamps to 1.0.
                    float horizontalOffset = anim.m_actualLocalPos.x + anim.m_targetHorizontalOffset;
                    horizontalOffset = Mathf.Clamp(horizontalOffset, -1.0f, 1.0f);

                    // The target is built in world space from the parent: m_targetOffset along its
                    // forward axis, toward the bike, plus the sideways offset along its right
                    // axis.
                    Vector3 newPosition = m_transform.position + m_transform.forward * anim.m_targetOffset + m_transform.right * horizontalOffset;
                    Vector3 animPos = Vector3.MoveTowards(anim.m_objTransform.position, newPosition, Time.deltaTime * anim.m_speed);
                    // Height is held so that MoveTowards only supplies horizontal motion on the
                    // way out.
                    animPos.y = anim.m_objTransform.position.y;
                    anim.m_objTransform.position = animPos;

                    // Within 0.15 units, the vehicle snaps to the target, resumes swaying and
                    // stays there until the stumble is over.
                    if (Vector3.Distance(anim.m_objTransform.position, newPosition) < 0.15f)
                    {
                        anim.m_reachedTarget = true;
                        newPosition.y = anim.m_objTransform.position.y;
                        anim.m_objTransform.position = newPosition;
                        SetShakingPatrolVehicle(anim.m_objTransform, true);
                    }
                }
                else
                {
                    // The return trip waits until the stumble has ended.
                    if (m_isAlreadyStumbled)
                        continue;

                    SetShakingPatrolVehicle(anim.m_objTransform, false);
                    // The formation slot is rebuilt from the stored local x and z along the
                    // parent's current axes. Its y is the parent's y, so this move also changes
                    // height.
                    Vector3 actualPosition = m_transform.position + (anim.m_actualLocalPos.x * m_transform.right) + (anim.m_actualLocalPos.z * m_transform.forward);

                    anim.m_objTransform.position = Vector3.MoveTowards(anim.m_objTransform.position, actualPosition, Time.deltaTime * anim.m_speed);

                    if (Vector3.Distance(anim.m_objTransform.position, actualPosition) < 0.15f)
                    {
                        anim.m_objTransform.position = actualPosition;
                        SetShakingPatrolVehicle(anim.m_objTransform, true);
                        // Finished entries are removed and i is stepped back so the entry that
                        // shifts into this index is not skipped.
                        m_randomPatrolAnims.RemoveAt(i);
                        --i;
                    }
                }
            }

            if (m_randomPatrolAnims.Count == 0)
            {
                // Null marks that no batch is in progress, which lets LateUpdate start a new one.
                m_randomPatrolAnims = null;
            }
        }
    }

    //-----------------------------------------------------------------------------------------
    void SetShakingPatrolVehicle(Transform patrolVehicle, bool isShaking)
    {
        PatrolVehicle componentRef = patrolVehicle.GetComponent<PatrolVehicle>();
        // Transforms without a PatrolVehicle component are skipped, and the flag is written only
        // when it changes.
        if (componentRef && (isShaking != componentRef.m_isShaking))
        {
            componentRef.m_isShaking = isShaking;
        }
    }

    //------------------------------------------------------------------------------------------------------    
    public void ResetComponent()
    {
        defaultComponentProperties();
        for (int i = 0; i < m_patrolVehiclesComponentList.Length; i++)
        {
            // The PatrolVehicle list was collected once in Start, so children added later are not
            // reset.
            m_patrolVehiclesComponentList[i].ResetComponent();
        }
    }

    //------------------------------------------------------------------------------------------------------    
    void defaultComponentProperties()
    {
        enabled = true;
        m_isAlreadyStumbled = false;
        m_canTerminate = false;
        m_isNitroBeingUsed = false;
        m_lastFrameMaxDistanceUsed = m_normalMaxDistanceAway;
        m_lastFrameMinDistanceUsed = m_normalMinDistanceAway;
        // The last-frame limits already equal the normal range and the factor is 1, so this places
        // the group exactly m_normalMaxDistanceAway behind the bike, with no damping.
        MovePatrollingParent(1.0f, m_normalMinDistanceAway, m_normalMaxDistanceAway);
        m_stumbledAtTime = 0.0f;
    }
    //------------------------------------------------------------------------------------------------------    
    void OnDestroy()
    {
        GameController.OnNewBikeSelected -= OnNewBikeSelected;
    }
    //------------------------------------------------------------------------------------------------------    
    void OnNewBikeSelected(BikeEssentialComponents selectedBike)
    {
        // Only the references are replaced; the distance and stumble state carry over to the new
        // bike.
        m_bikeTransform = selectedBike.m_TransformRef;
        m_bikeController = selectedBike.m_BikeControllerRef;
        m_bikeFrontWheelCollider = m_bikeController.m_wheelFL;
    }
}
