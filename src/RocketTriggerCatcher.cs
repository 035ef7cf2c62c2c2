/*
 * Hides its own game object as soon as it collides with anything.
 */
using UnityEngine;

public class RocketTriggerCatcher : MonoBehaviour
{
	private void OnCollisionEnter(Collision collision)
	{
		gameObject.SetActive(false);
	}
}
