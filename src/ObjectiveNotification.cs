/*
 * Shows an objective message by setting a text mesh and playing an animation, and can end a
 * running animation early.
 */
using UnityEngine;
using Prime31;

public class ObjectiveNotification : MonoBehaviour
{
	public TextMesh m_objectiveText = null;	
	public Animation m_Animation = null;

	public void ShowObjectiveNotification(string notificationText)
	{
		m_objectiveText.text = notificationText;
		m_Animation.Play("ObjectiveNotification");
	}

	public void StopNotificationAnim()
	{
		if(m_Animation.isPlaying)
		{
			// Seeks the default clip to its end so playback finishes on its last frame.
			m_Animation[m_Animation.clip.name].time = m_Animation.clip.length;
		}
	}
}
