/*
 * Manages one set of track elements: vehicles, obstacles and collectables grouped under three
 * container objects. Awake caches their components, hides every direct child and initialises
 * sponsors with m_tesIndex. Init later records the owning chunk and re-enables each group on a
 * staggered timer, resetting its elements as it goes. Vehicles also receive the chunk data and
 * start moving, and StopAllVehiclesFollowing can halt them afterwards.
 */
using UnityEngine;

public class CTrackElementSet : MonoBehaviour
{
    private string m_trackElemSetId;
	private string m_chunkId;
	
    public GameObject m_vehiclesContainer;
    public GameObject m_obstacleContainer;
    public GameObject m_collectableContainer;
	
	public Sponsor[] m_Sponsors;
	public int m_tesIndex;
	
	private CVehicle[] m_vehicles;
    private CTrackElement[] m_obstacles;
    private CTrackElement[] m_collectables;
	
	private CChunk m_inChunk;
	private int m_inNumChunks;

    public string trackElemSetId
    {
        get { return m_trackElemSetId; }
        set { m_trackElemSetId = value; }
    }

    public string chunkId
    {
        get { return m_chunkId; }
        set {m_chunkId = value; }
    }

    void Awake()
    {                           
        
        if (m_vehiclesContainer != null)
        {
            // Passing true includes inactive children, so the cached arrays stay complete even
            // though Deinit hides everything right after.
            m_vehicles = m_vehiclesContainer.transform.GetComponentsInChildren<CVehicle>(true);
        }
		
        if (m_obstacleContainer != null)
        {            
            m_obstacles = m_obstacleContainer.transform.GetComponentsInChildren<CTrackElement>(true);
        }
		
        if (m_collectableContainer != null)
        {
            m_collectables = m_collectableContainer.transform.GetComponentsInChildren<CTrackElement>(true);
        }
		
		// Deinit runs before any Init, so nothing in the set shows until the staggered enabling
		// brings each group back.
		Deinit();
		InitSponsors();
		
    }
	
	void InitSponsors()
	{
		if (m_Sponsors!=null)
		{
			for(int i=0;i<m_Sponsors.Length;++i)
			{
				m_Sponsors[i].Init(m_tesIndex);
			}
		}
	}
	
    void EnableVehicles()
    {
		if (m_vehicles!=null)
        {
            m_vehiclesContainer.SetActive(true);
            // Three separate passes keep a strict order: every vehicle is reset before any is
            // initialised, and every one is initialised before any starts moving.
            for (int i = 0; i < m_vehicles.Length; i++)
            {
                m_vehicles[i].Reset();                
            }
			
			for (int i = 0; i < m_vehicles.Length; i++)
            {
                m_vehicles[i].Init(m_inChunk, m_inNumChunks);                
            }
			
            for (int i = 0; i < m_vehicles.Length; i++)
            {
                m_vehicles[i].ActivateMovement();
            }
			
        }        
    }
	
	public void Deinit()
	{
        // Only direct children are switched off. Deeper objects keep their own active flag but
        // stay hidden while an ancestor is inactive.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            this.transform.GetChild(i).gameObject.SetActive(false);
        }
	}
	
    void EnableObstacles()
    {
        if (m_obstacles != null)
        {
            m_obstacleContainer.SetActive(true);
            for (int i = 0; i < m_obstacles.Length; i++)
            {                
                m_obstacles[i].Reset();
            }
        }
    }

    void EnableCollectables()
    {
        if (m_collectables != null)
        {
            m_collectableContainer.SetActive(true);
            for (int i = 0; i < m_collectables.Length; i++)
            {                
                m_collectables[i].Reset();
            }
        }
    }

    /// <summary>
    /// Init
    /// </summary>
    public void Init(CChunk inChunk, int inNoChunks)
    {
		m_inChunk = inChunk;
		m_inNumChunks = inNoChunks;
        // Invoke finds methods by name, so renaming EnableVehicles, EnableObstacles or
        // EnableCollectables breaks these calls without a compile error. The delays enable the
        // groups 0.1 s apart, in that order.
        Invoke("EnableVehicles", 0.1f);        
        Invoke("EnableObstacles", 0.2f);        
        Invoke("EnableCollectables", 0.3f);        
    }
	
    public void ActivateVehicles()
    {
        
    }
	
	public void Reset()
    {
    }
	
	public void StopAllVehiclesFollowing(GameObject inGameObject)  
	{
		if (m_vehicles != null)
        {
			for(int i = 0; i<m_vehicles.Length; i++)
			{
				CVehicle vehicle = m_vehicles[i];
				Vector3 direction = inGameObject.transform.position - vehicle.transform.position;
				float dotDir = Vector3.Dot(direction, inGameObject.transform.forward);
				// With the target at z=10 facing +z and a vehicle at z=4, the offset is (0,0,6)
				// and the dot product is 6, which passes the test, so that vehicle's speed becomes
				// 0.
				if(dotDir >= -1f)
				{
					vehicle.m_speed = 0f;
				}
			}
		}
	}
	
}
