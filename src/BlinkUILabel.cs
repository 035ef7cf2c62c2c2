/*
 * Blinks the object's UILabel on a repeating timer started in OnEnable and stopped in OnDisable,
 * deactivating the object when it has no UILabel.
 */
using UnityEngine;


public class BlinkUILabel : MonoBehaviour {
		
	private UILabel m_labelRef = null;

	private int m_visibleToggleCount = 0;

	public float m_Delay = 1.0f;

	// Use this for initialization
	void Start ()
	{
		
		m_labelRef = gameObject.GetComponent<UILabel>();
		
		if (m_labelRef == null)
		{
			gameObject.SetActive(false);
		}
		
		m_visibleToggleCount = 0;
	}
	
	void OnEnable()
	{
		// m_Delay is read only here, so a new delay takes effect on the next enable.
		InvokeRepeating("toggle", 0.0f, m_Delay);
	}

	void OnDisable()
	{
		CancelInvoke("toggle");
	}
	
	// <summary>
	// Toggle label visible
	// </summary>
	private void toggle()
	{
		if (m_labelRef == null)
			return;
		
		bool lIsBeingVisible = m_labelRef.isVisible();

		// Shown for two ticks, hidden for one: with m_Delay 1.0 the label is visible two seconds,
		// then hidden one.
		if (lIsBeingVisible == true)
		{
			m_visibleToggleCount++;
			
			if (m_visibleToggleCount == 2)
			{
				lIsBeingVisible = false;
				m_visibleToggleCount = 0;
			}
			else
			{
				lIsBeingVisible = true;
			}
		}
		else
		{
			lIsBeingVisible = true;
		}
		m_labelRef.setVisiblity( lIsBeingVisible );
	}
}
