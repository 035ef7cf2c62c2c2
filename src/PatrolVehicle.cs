/*
 * Sways a vehicle sideways around its starting local position while m_isShaking is set.
 * PolicePatrol switches the flag off while it moves the vehicle and back on when the move is done.
 * ResetComponent restores the start position.
 */
using UnityEngine;

public class PatrolVehicle : MonoBehaviour {

    Transform m_transform;

    public bool m_isShaking;
    Vector3 m_originalLocalPos;
    public float m_shakeSpeed = 1.0f;
    public float m_shakeAmount = 0.1f;
	
    void Start()
    {
        m_transform = transform;
        m_originalLocalPos = m_transform.localPosition;
        m_isShaking = true;
    }
	// Update is called once per frame
	void Update () 
	{
        if (!m_isShaking)
            return;

        Vector3 newLocalPosition = transform.localPosition;
        // x follows a sine of time, so it ranges over the original x ± m_shakeAmount. With
        // m_shakeSpeed 1, one full sway takes about 6.28 seconds.
        newLocalPosition.x = m_originalLocalPos.x + Mathf.Sin(Time.time * m_shakeSpeed) * m_shakeAmount;
        transform.localPosition = newLocalPosition;
	}
 
    public void ResetComponent()
    {
        transform.localPosition = m_originalLocalPos;
        enabled = true;
        m_isShaking = true;
    }
}
