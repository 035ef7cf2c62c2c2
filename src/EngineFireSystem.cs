/*
 * Drives three particle emitters for an engine flame. Start switches all of them off.
 * StartFireSystem lights the engine flame and, 0.1 s later, pulses the begin flame for 0.01 s.
 * CeaseFireSystem swaps the engine flame for a 0.1 s burst of the end flame.
 */
using UnityEngine;
using System.Collections;

public class EngineFireSystem : MonoBehaviour {

	public ParticleEmitter m_beginFlame;
	public ParticleEmitter m_endFlame;
	public ParticleEmitter m_engineFlame;

	void Start () 
	{
		m_engineFlame.emit = false;
		m_beginFlame.emit = false;
		m_endFlame.emit = false;
	}
	

	private IEnumerator StartFireSystem()
	{
		m_engineFlame.emit = true;
		yield return new WaitForSeconds(0.1f);
		m_beginFlame.emit = true;
		yield return new WaitForSeconds(0.01f);
		m_beginFlame.emit = false;
	}

	private IEnumerator CeaseFireSystem()
	{
		m_engineFlame.emit = false;
		m_endFlame.emit = true;
		yield return new WaitForSeconds(0.1f);
		m_endFlame.emit = false;
	}

}
