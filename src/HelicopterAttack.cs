/*
 * Spawns a single scene helicopter on request, subject to a cooldown. Awake subscribes to bike
 * selection to cache the bike's components, hides the helicopter and sets the first delay.
 * TriggerHeli waits one second, then spawns if the cooldown has run out, the helicopter is hidden
 * and the bike is not in a tunnel, under head start or crashed. Update runs the cooldown down.
 */
using UnityEngine;

public class HelicopterAttack : MonoBehaviour 
{
	public             GameObject               		m_helicopter;

	private            BikeController           		m_bikeController;
	private            CHeli                    		m_heli;
	private            TriggerCatcher           		m_triggerCatcher;
	private            ChunkSensor              		m_chunkSensor;
						    
    private            float					  		m_triggerTime = 0.0f;
	public             float					  		m_spawnTimeDelaySinceLastSpawn	= 30.0f;
	public             float					  		m_intialspawnTimeDelay			= 3.0f;
	
	
	private void Awake()
	{ 
        GameController.OnNewBikeSelected += new GameController.NewBikeSelected(OnNewBikeSelected);
		
		m_helicopter.SetActive(false);
		m_triggerTime	= m_intialspawnTimeDelay;

		m_heli			= m_helicopter.GetComponent<CHeli>();
	}
	//=============================================================
	public bool IsLive()
	{
		return m_helicopter.activeSelf;
	}
	//=============================================================
	public void TriggerHeli()
	{
		Invoke("TriggerDelay", 1.0f);
	}
	//=============================================================
	private void TriggerDelay()
	{   
		// Relies on OnNewBikeSelected having already cached the bike components.
		if (m_triggerTime <= 0.0f && !m_helicopter.activeSelf)
		{
			if (!m_bikeController.m_isInTunnel &&  !m_bikeController.m_headStartActive && !m_triggerCatcher.IsPlayerCrashed())
			{
				m_helicopter.SetActive(true);
				// Random.Range(0, AT_COUNT) gives 0 or 1, one attack type each.
				m_heli.Init((CHeli.eAttackType)Random.Range(0, (int)CHeli.eAttackType.AT_COUNT), this);
			}
			// The cooldown restarts even when bike conditions blocked the spawn, so a blocked
			// attempt still waits a full cycle.
			m_triggerTime = m_spawnTimeDelaySinceLastSpawn;
		}
	}
	//=============================================================
	public void HeliKilled()
	{
		// Only hides the object; KillHelicopter instead goes through the helicopter's own Deinit.
		m_helicopter.SetActive(false);
	}
	//=============================================================
	public void KillHelicopter()
	{
		if(m_heli != null)
		{
			m_heli.Deinit();
		}
	}
	//=============================================================
	private void Update()
	{   
		if (m_triggerTime > 0.0f)
		{
			// Counts at ten times game time, so the 30-unit delay lasts 3 seconds and the initial
			// 3 lasts 0.3.
			m_triggerTime -= Time.deltaTime*10;
		}
	}
	//=============================================================
	public void ResetComponent()
	{
		KillHelicopter();
	}
	//=============================================================
    void OnDestroy()
	{
        // Unsubscribing keeps the static event from calling into a destroyed component.
        GameController.OnNewBikeSelected -= OnNewBikeSelected;
	}
	//====================================================================================
    private void OnNewBikeSelected(BikeEssentialComponents selectedBike) 
    { 
        m_bikeController        = selectedBike.m_BikeControllerRef;       
        m_triggerCatcher        = m_bikeController.gameObject.GetComponent<TriggerCatcher>();
		m_chunkSensor			= selectedBike.m_ChunckSensorRef;
	}
}
