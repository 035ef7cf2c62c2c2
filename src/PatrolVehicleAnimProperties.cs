/*
 * Data record for one random move made by PolicePatrol. It holds the transform to move, the speed,
 * the forward and sideways target offsets, the local position to return to, and whether the
 * outward target has been reached.
 */
using UnityEngine;

public class PatrolVehicleAnimProperties
{
    public float m_targetOffset;
    public float m_targetHorizontalOffset;
    public Vector3 m_actualLocalPos;
    public float m_speed;
    public Transform m_objTransform;
    public bool m_reachedTarget;

    public PatrolVehicleAnimProperties(Transform trans, float speedToReach, float targetOffset, Vector3 locPos, float targetHorizontalOffset)
    {
        m_targetOffset = targetOffset;
        m_actualLocalPos = locPos;
        m_speed = speedToReach;
        m_objTransform = trans;
        m_targetHorizontalOffset = targetHorizontalOffset;
        m_reachedTarget = false;
    }

    public void setReachedTarget(bool reached)
    {
        m_reachedTarget = reached;
    }
}
