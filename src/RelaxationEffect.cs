/*
 * Parents the main camera to this object and plays RelaxationTime forward; ReachedEndOfClip
 * replays it backward from 98%. FirstFrameOfAnimation toggles: the first call marks the effect
 * active and notifies the camera follower, and the next call ends it, unparenting the camera and
 * stopping the clip.
 */
using UnityEngine;

public class RelaxationEffect : MonoBehaviour {

	private GameObject m_mainCamera;
	
	private BikeFollower m_followerComponent;

	private bool m_isRelaxing = false;
	
	// Use this for initialization
	public void Start () 
	{
		m_mainCamera = GameObject.FindGameObjectWithTag("MainCamera");

		if (m_mainCamera)
		{
			m_followerComponent = m_mainCamera.GetComponent<BikeFollower>();	
		}
	}

	public void ReachedEndOfClip()
	{
		// A speed of -1 starting at normalized time 0.98 runs the clip in reverse, back toward its
		// start.
		animation["RelaxationTime"].speed = -1.0f;
		
		animation["RelaxationTime"].normalizedTime = 0.98f;
		
		animation.Play("RelaxationTime");
	}
	
	public void StartRelaxationEffect()
	{
		// Further start requests are ignored until FinishedRelaxationEffect clears the flag.
		if (m_isRelaxing)
		{
			return;
		}

		m_mainCamera.transform.parent = transform;
		
		animation["RelaxationTime"].speed = 1.0f;
		
		animation["RelaxationTime"].normalizedTime = 0.0f;
		
		animation.Play("RelaxationTime");
	}

	public void FirstFrameOfAnimation()
	{
		if (m_isRelaxing)
		{
			FinishedRelaxationEffect();
		}
		else
		{
			m_isRelaxing = true;

			m_followerComponent.StartedRelaxationEffect();
		}
	}

	public void FinishedRelaxationEffect()
	{
		m_mainCamera.transform.parent = null;
			
		m_followerComponent.FinshedRelaxationEffect();
		
		animation.Stop("RelaxationTime");

		m_isRelaxing = false;
	}


}
