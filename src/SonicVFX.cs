using UnityEngine;

public class SonicVFX : MonoBehaviour
{
	public float m_rotateSpeed = 1f;
	public Vector3 m_rotateAxis = Vector3.forward;
	public bool m_scale = true;
	Transform m_transform;
	// Use this for initialization
	void Start ( )
	{
		m_transform = transform;
	}
	
	// Update is called once per frame
	void Update ( )
	{
		// The angle comes from absolute time, not added per frame, so the spin stays steady
		// whatever the frame rate.
		m_transform.localRotation = Quaternion.AngleAxis(m_rotateSpeed * Time.time, m_rotateAxis);

		if(m_scale)
		{
			// Adding 1 gives a scale between 1.95 and 2.05 that changes every frame for a shimmer.
			float s = Random.Range(0.95f, 1.05f) + 1;
			m_transform.localScale = new Vector3(s, s, s);
		}
	}
}
