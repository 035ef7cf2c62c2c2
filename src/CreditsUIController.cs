/*
 * Scrolls the credits panel up after a start delay, waits that delay again once it reaches
 * m_limitEnd, then pops. onEnter resets both timers and the panel position.
 */
using UnityEngine;

public class CreditsUIController : UIController {

	public GameObject m_textPanel;

	public float m_speed = 10;
	public float m_startWait = 2;
	public float m_limitEnd = 1300f;

	private float m_wait;
	private float m_waitExit;
	
	// Update is called once per frame
	public override void Update () {
	
		if(Input.GetKeyDown(KeyCode.Escape)) {
			popController();
		}

		if(m_textPanel.transform.position.y >= m_limitEnd) {
			m_waitExit -= Time.deltaTime;
			if(m_waitExit <= 0) {
				popController();
			}
		}
		else if(m_wait <= 0) {
			// At speed 10, climbing from 0 to 1300 takes 130 seconds.
			m_textPanel.transform.position += Vector3.up * Time.deltaTime * m_speed;
		}
		else {
			m_wait -= Time.deltaTime;
		}
	}

	public override void onEnter() {
		base.onEnter();
		m_wait = m_startWait;
		m_waitExit = m_startWait;
		m_textPanel.transform.position = new Vector3(0, 0, 0);

	}
}
