using UnityEngine;

/// <summary>
/// Builds a horizontal row of star instances and switches their materials to show a rating.
/// SetStars must run first, since it allocates the list that setEnabledStars and CleaallStars walk.
/// </summary>
public class UIStars : MonoBehaviour {

	public GameObject m_Star;
	public float m_StarOffset = 30f;
	public Material m_StarNormal;
	public Material m_StarFilled;
	GameObject[] m_starList;

	public void SetStars(int _maxCount)
	{
		Vector3 pos = transform.position;
		m_starList = new GameObject[_maxCount];
		for(int i =0 ; i < _maxCount ; ++i)
		{
			
			GameObject target = Instantiate(m_Star,pos,Quaternion.identity) as GameObject;
			target.transform.parent = gameObject.transform;
			target.layer = gameObject.layer;
			MeshRenderer mr = target.GetComponent<MeshRenderer>();
			mr.sharedMaterial = m_StarNormal;
			Bounds b = mr.bounds;
			// The next star starts after this one's rendered width plus m_StarOffset, in world
			// units along x.
			pos.x += b.size.x + m_StarOffset;

			m_starList[i] = target;

		}
	}

	public void setEnabledStars(int enableCount)
	{

		for(int i=0; i < m_starList.Length; ++i)
		{
			GameObject star = m_starList[i];
			// The first enableCount stars get the filled material; zero or a negative count leaves
			// all of them unfilled.
			if(i< enableCount)
			{
				star.renderer.material = m_StarFilled;
			}
			else
			{
				star.renderer.material = m_StarNormal;
			}
		}
	}


	public void CleaallStars(int enableCount)
	{
		
		for(int i=0; i < m_starList.Length; ++i)
		{
			Destroy(m_starList[i]);
		}
	}
}
