/*
 * Moves an object along the middle lane ahead of the player's bike and removes every traffic car
 * and obstacle it touches on the way. Each time it is enabled, it collects up to
 * m_clearWaypointCount lane points and jumps to the first one. It also detaches from its parent so
 * the parent's motion no longer drags it. Update then steers through the points in order. After
 * the last one it deactivates and reattaches to its saved parent.
 */
using  UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SonicClear : MonoBehaviour
{   
    public int m_clearWaypointCount=30;
    public GameObject m_bike;
    //player speed
    float m_speed = 120.0f;

    Transform m_transform;           //this transform
    List<Transform> m_waypointList;
    
    //waypoint in target list
    int m_currentWaypoint;
    //original parent transform
    Transform m_parentTransform;
    // Use this for initialization
    void Awake()
    {
        m_transform = transform;
    }
    void OnEnable()
    {
        GetWayPoints();

        //decouple parent
        m_parentTransform = m_transform.parent;
        // Clearing parent keeps the current world position.
        m_transform.parent = null;
    }
    void GetWayPoints()
    {
        m_bike = GameObject.FindGameObjectWithTag("Player");
        m_waypointList = new List<Transform>();
        // Requires the player object to carry a ChunkSensor with a current chunk.
        CChunk currentChunk = m_bike.GetComponent<ChunkSensor>().m_currentChunk;
        ArrayList lanePoints = currentChunk.GetLanePoints(CChunk.eLaneType.eLaneMiddle);
        int bikeIndexPoint = currentChunk.GetLanePoint(m_bike.transform.position);
        int wayPointCount = 0;
        // Example: the count is 30, each chunk has 12 points, and the bike is nearest index 5. The
        // first chunk gives 7 points, the next gives 12, and the third gives 11 before the limit
        // stops both loops. If no next chunk remains, the list ends up shorter.
        while (currentChunk != null && m_clearWaypointCount > wayPointCount)
        {
            while (bikeIndexPoint < lanePoints.Count)
            {
                m_waypointList.Add((Transform)lanePoints[bikeIndexPoint]);
                bikeIndexPoint++;
                wayPointCount++;
                if (m_clearWaypointCount <= wayPointCount)
                    break;
            }
            currentChunk = currentChunk.nextChunk;
            if (currentChunk)
            {
                
                lanePoints = currentChunk.GetLanePoints(CChunk.eLaneType.eLaneMiddle);
                bikeIndexPoint = 0;
               
            }
        }
        // At least one point must have been collected; an empty list throws here.
        m_transform.position = m_waypointList[0].position;
        m_currentWaypoint = 0;
    }
    // Update is called once per frame
    void Update()
    {
        if (m_currentWaypoint < m_waypointList.Count)
        {
            Vector3 target = (m_waypointList[m_currentWaypoint].position - m_transform.position);
            target.Normalize();
            // At 60 fps and speed 120, each step is 2 units, less than the 2.5 arrival radius.
            m_transform.position += target * m_speed * Time.deltaTime;

            Quaternion lookAt = Quaternion.LookRotation(target);
            // The blend factor is deltaTime × 24, about 0.4 per frame at 60 fps.
            m_transform.rotation = Quaternion.Slerp(m_transform.rotation, lookAt, Time.deltaTime * m_speed / 5);

            //current waypoint 
            float dist = Vector3.Distance(m_waypointList[m_currentWaypoint].position, m_transform.position);

            if (dist < 2.5f)
                m_currentWaypoint++;
        }
        else
        {
            // The object deactivates first, then reattaches, so OnEnable gathers fresh points on
            // the next use.
            this.gameObject.SetActive(false);
            m_transform.parent = m_parentTransform;
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.tag == "AICar" || collision.gameObject.tag == "PoliceCar")
        {
            GameObject collidedVehicle = collision.gameObject.transform.parent.parent.gameObject;
            if (collidedVehicle.rigidbody == null)
            {
                collidedVehicle.AddComponent<Rigidbody>();
            }
            Rigidbody vehicleRigidBody = collidedVehicle.rigidbody;
            CVehicle aiscript = collidedVehicle.GetComponent<CVehicle>();

            aiscript.enabled = true;
            aiscript.m_isUnderSonicEffect = true;
            // The car's motion is zeroed and its local pose reset to its parent's origin before it
            // is put to sleep and hidden.
            vehicleRigidBody.velocity = Vector3.zero;
            vehicleRigidBody.angularVelocity = Vector3.zero;
            vehicleRigidBody.transform.localEulerAngles = Vector3.zero;
            vehicleRigidBody.transform.localPosition = Vector3.zero;
            vehicleRigidBody.Sleep();
            vehicleRigidBody.gameObject.SetActive(false);
            
        }
        else if (collision.gameObject.tag == "Finish" || collision.gameObject.tag == "Stumble")
        {
            GameObject obsObject = collision.gameObject;
            obsObject.SetActive(false);
            
        }
    }
}
