/*
 * Holds two string identifiers for a Unity object; Reset detaches it and moves it to the world
 * origin, unrotated.
 */
using UnityEngine;

public class CPropSet : MonoBehaviour
{
	string			m_propSetId;
	string			m_chunkId;

	public string propSetId
	{
		get { return m_propSetId; }
		set { m_propSetId = value; }
	}

	public string chunkId
	{
		get { return m_chunkId; }
		set { m_chunkId = value; }
	}

	public void Reset()
	{
		transform.parent		= null;
		transform.position		= Vector3.zero;
		transform.rotation		= Quaternion.identity;		
	}
}
