/*
 * Spins its object every frame about whichever local axes were flagged, at m_animateSpeed degrees
 * per second.
 */
using UnityEngine;

public class AnimateUIItem : MonoBehaviour
{

	public float m_animateSpeed = 0f;
	public bool m_animateInXAxis = false;
	public bool m_animateInYAxis = false;
	public bool m_animateInZAxis = false;

	/// <summary>
	/// Built once in Start, so axis flags changed later have no effect.
	/// </summary>
	private Vector3 m_animatableVec = Vector3.zero;

	// Use this for initialization
	void Start ()
	{
		if (m_animateInXAxis)
		{
			m_animatableVec.x = 1.0f;
		}

		if (m_animateInYAxis)
		{
			m_animatableVec.y = 1.0f;
		}

		if (m_animateInZAxis)
		{
			m_animatableVec.z = 1.0f;
		}

	}

	// Update is called once per frame
	void Update ()
	{
	    transform.Rotate(m_animatableVec * m_animateSpeed * Time.deltaTime);
	}
}
