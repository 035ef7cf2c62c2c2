using UnityEngine;

public class WallSensor : MonoBehaviour
{
	public BikeController bc;
	int m_wallsTouched;

	void OnTriggerEnter(Collider other)
	{
		// Walls are counted, so touching two walls that overlap reads as clear only once both are
		// left.
		if ("Wall" == other.gameObject.tag)
		{
			m_wallsTouched++;
			bc.m_isBikeCollidingWithWall = true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if ("Wall" == other.gameObject.tag)
		{
			bc.m_isBikeCollidingWithWall = --m_wallsTouched > 0;
		}
	}
}
