using UnityEngine;

public class WallSensor : MonoBehaviour
{
	public BikeController bc;

	void OnTriggerEnter(Collider other)
	{
		// Exit clears the flag on any wall, so touching two walls that overlap reads as clear once
		// either is left.
		if ("Wall" == other.gameObject.tag)
		{
			bc.m_isBikeCollidingWithWall = true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if ("Wall" == other.gameObject.tag)
		{
			bc.m_isBikeCollidingWithWall = false;
		}
	}
}
