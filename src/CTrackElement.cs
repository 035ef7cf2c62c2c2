/*
 * Remembers an object's local pose when it wakes and plays a sound when a Player-tagged collider
 * enters its trigger; Reset removes any rigidbody, restores that pose and reactivates the object.
 */
using UnityEngine;

public class CTrackElement : MonoBehaviour
{
	Vector3	m_initPosition;
	Quaternion	m_initRotation;
	
	public AudioClip	m_CollionSoundClip;
	AudioSource	m_CollisionAudio;
	[Range(0, 1)]
		public float		m_CollisionVolume			= 0.8f;
	[Range(0, 100)]
		public int			m_CollisionAudioMinDistance	= 30;	
	[Range(0, 100)]
		public int			m_CollisionAudioMaxDistance	= 50;	

	public virtual void Awake()
	{
		// Saved only here, so Reset always returns to the pose the object had at wake.
		m_initPosition		= transform.localPosition;
		m_initRotation		= transform.localRotation;	

		m_CollisionAudio								= gameObject.AddComponent<AudioSource>();
		// Inspector values are copied only here, so later edits to these fields do not reach the
		// source.
		m_CollisionAudio.volume							= m_CollisionVolume;
		m_CollisionAudio.clip							= m_CollionSoundClip;
		m_CollisionAudio.playOnAwake					= false;
		m_CollisionAudio.minDistance					= m_CollisionAudioMinDistance;
		m_CollisionAudio.maxDistance					= m_CollisionAudioMaxDistance;
	}
	
	public void Reset()
	{
		if(transform.gameObject.rigidbody	!= null)
		{
			Destroy(transform.gameObject.rigidbody);
		}
	
 		transform.localPosition	= m_initPosition;
		transform.localRotation	= m_initRotation;

		if(transform.gameObject.activeSelf == false)
		{
			transform.gameObject.SetActive(true);
		}
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
		// A clip that is still sounding is not restarted, so repeated overlaps do not cut it off.
		if(other.gameObject.CompareTag("Player") && 
		  (m_CollionSoundClip != null) && 
		  (m_CollisionAudio.isPlaying == false))
		{
			m_CollisionAudio.Play();
		}
	}
}
