/*
 * Holds one distance value on a Unity object, exposed through a property.
 */
using UnityEngine;

public class CPlacementElement : MonoBehaviour {
	public float m_placedDistance;

	public float placedDistance
	{
		get { return m_placedDistance; }
		set { m_placedDistance = value; }
	}
}
