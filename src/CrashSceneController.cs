/*
 * Turns a bike crash into a slow-motion scene. OnCrash, handled once until the crash flag is
 * cleared, disables bike sound and patrol scripts, drops a marker at the bike, and uses wall
 * raycasts to pick which patrol vehicle moves and which way the camera orbits. It then slows time,
 * ragdolls the rider and spins the bike. Each FixedUpdate afterwards eases the time scale down,
 * orbits the main camera around the marker as it tracks the ragdoll root, and slides the patrol
 * group toward the crash point. Awake and Start must find the named scene objects first.
 */
using UnityEngine;


public class CrashSceneController : MonoBehaviour {

	public Biped m_biped;		

	public BikeFollower m_bikeFollower;		

	public Camera m_mianCamera;		

	public GameObject m_PolicePatrolGaObj;		

	public GameObject m_BikeSound;

	[Range(0.0f, 1.0f)] public float m_slowBeginTimeScaleValue = 0.8f;	// Control the intensity of the slow-moment time scale when begin to Show-up.
	public float m_slowMotionSpeed = 5.0f;
	public Transform m_Ali;

	public Transform m_Jai;

	public Transform m_rider;
	private GameObject m_crashPositionGaObj;

	private Vector3 m_crashPosition;

	private BikeController m_bikeController;

	/// <summary>
	/// Guards OnCrash against a second crash and gates the FixedUpdate camera work; ResetComponent
	/// and goingToResultScreen clear it.
	/// </summary>
	private bool m_enableCrash;

	private float m_crashTime;

	private float m_cameraSpeed = 2.0f;

	/// <summary>
	/// Either -1 or 1, set by OnCrash; it gives the sign of the 30 degrees-per-second orbit around
	/// the marker.
	/// </summary>
	private int m_camreRotationDirection;

	private InGameUIController m_inGameUIController;

	private UIController m_saveMeUiController;

	void Awake()
	{
		UICentralisedProcessor l_UIcentralisedProcessor = GameObject.Find("UICentralisedProcessor").GetComponent<UICentralisedProcessor>();

		m_inGameUIController = l_UIcentralisedProcessor.m_ingameScreenUIController as InGameUIController;

 	}

	void Start () 
	{
		m_bikeController = gameObject.GetComponent<BikeController>();

		if (m_bikeController)
		{
			BikeSoundController l_soundController = m_bikeController.m_bikesound;

			if (l_soundController)
            {
				m_BikeSound = l_soundController.gameObject;
            }
		}

		GameObject bikeGameObj = GameObject.Find("Aamir");

		if (bikeGameObj)
		{
			m_rider = bikeGameObj.transform;
			m_biped = bikeGameObj.GetComponent <Biped>();
		}

		m_mianCamera = Camera.main;

		if (m_mianCamera)
		{
			m_bikeFollower = m_mianCamera.GetComponent <BikeFollower>();
		}

		m_PolicePatrolGaObj	=	GameObject.Find("PolicePatrol");	
		if(m_PolicePatrolGaObj)
		{	
			m_Ali = GameObject.Find("/PolicePatrol/Ali").transform;
			m_Jai = GameObject.Find("/PolicePatrol/Jai").transform;

		}



	}

	void FixedUpdate () 
	{
		if (m_enableCrash)
		{
			// Worked: with m_slowMotionSpeed 5 and a 0.02 s fixed step, each step closes 10% of
			// the gap to 0.15, so 0.8 becomes 0.735.
			if (Time.timeScale > 0.1f)
			{
				Time.timeScale = Mathf.Lerp(Time.timeScale, 0.15f, Time.fixedDeltaTime * m_slowMotionSpeed);
			}

			// Real time, so the 5 s and 0.4 s windows are not stretched by the slowed time scale.
			float timeElapsed = Time.realtimeSinceStartup - m_crashTime;


			if (timeElapsed < 5.0f && Vector3.Distance(m_crashPositionGaObj.transform.position, m_mianCamera.transform.position) > 4.0f)
			{
				// toCrash is measured before the marker moves to the ragdoll root, so the camera
				// turns toward the marker's position from the previous step.
				Vector3 toCrash = m_crashPositionGaObj.transform.position - m_mianCamera.transform.position;
				m_crashPositionGaObj.transform.position = m_biped.m_ragdollHierarchy[0].position;

				// For the first 0.4 s the camera only orbits; after that it also eases its facing
				// toward the marker and its height toward 1 unit above it.
				if (timeElapsed > 0.4f)
				{
					m_mianCamera.transform.forward = Vector3.Lerp(m_mianCamera.transform.forward, toCrash, Time.fixedDeltaTime*0.5f);

					Vector3 l_camPosLerped = new Vector3(m_mianCamera.transform.position.x, m_crashPositionGaObj.transform.position.y + 1f, m_mianCamera.transform.position.z);

					m_mianCamera.transform.position = Vector3.Lerp(m_mianCamera.transform.position, l_camPosLerped, Time.fixedDeltaTime*0.5f);
				}

				m_mianCamera.transform.RotateAround(m_crashPositionGaObj.transform.position, Vector3.up , 30 * m_camreRotationDirection * Time.fixedDeltaTime);
			}
			MovePatrollingVehicles ();
		}

	}

	public void OnCrash(Collision collison)
	{
		if(m_enableCrash)
			return;

		m_inGameUIController.onCrash();

		AudioManager.SharedInstance.OnCrash();

		m_BikeSound.SetActive(false);

		m_PolicePatrolGaObj.GetComponent<PolicePatrol>().enabled=false;

		// One marker is created and then reused by later crashes.
		if (m_crashPositionGaObj == null)
		{
			m_crashPositionGaObj = new GameObject("CrashPlace");
		}

		m_crashPositionGaObj.transform.position = m_bikeController.transform.position;
		m_crashPositionGaObj.transform.rotation = m_bikeController.transform.rotation;

		m_crashPosition = m_crashPositionGaObj.transform.position;
		m_crashPosition = new Vector3(m_crashPosition.x,m_crashPosition.y-0.6f ,m_crashPosition.z); //0.6 is the k3dot03 height;

		m_Jai.GetComponent<PatrolVehicle>().enabled=false;
		m_Ali.GetComponent<PatrolVehicle>().enabled=false;

		// DistanceFromWall reads the marker, so the marker must be placed above before these
		// calls.
		float leftDistance = DistanceFromWall(-Vector3.right) ;
		float rightDistance = DistanceFromWall(Vector3.right);

		// A miss returns 100, so a side with no wall within 100 units counts as farther.
		if (leftDistance < rightDistance)
		{	
			// m_Jai:stays with player; m_Ali moves towards the crash position 
			m_Ali.localPosition = new Vector3 (-3.0f,0,2);
			m_camreRotationDirection = -1;
		}
		else
		{
			m_Jai.localPosition = new Vector3 (3.0f,0,2);
			m_camreRotationDirection = 1;
		}

		// Start of the real-time windows that FixedUpdate measures.
		m_crashTime = Time.realtimeSinceStartup;

		m_enableCrash = true;

		Time.timeScale = m_slowBeginTimeScaleValue;

		ControlSystem.SharedInstance().onSessionPause();

		// The rider is unparented before the ragdoll is enabled and launched upward at 70 units/s.
		m_biped.transform.parent = null;	

		m_bikeController.enabled = false;

		m_bikeFollower.enabled = false;


		// The bike's velocity is zeroed, then it gets a 5 units/s sideways push and torque about
		// its local right and up axes.
		Rigidbody bikeRigidbody = m_bikeController.rigidbody;

		bikeRigidbody.velocity = new Vector3(0, 0, 0);

		bikeRigidbody.centerOfMass = new Vector3(0, 0, 0);

		bikeRigidbody.AddRelativeForce(Vector3.right * 5.0f , ForceMode.VelocityChange);

		bikeRigidbody.AddRelativeTorque(Vector3.right * 900.0f);

		bikeRigidbody.AddRelativeTorque(Vector3.up * 900.0f);
		
		m_biped.EnableRagdoll();
		m_biped.m_ragdollHierarchy[0].rigidbody.AddRelativeForce(Vector3.up * 70.0f , ForceMode.VelocityChange);

	}

	public float DistanceFromWall(Vector3 direction)
	{

		// Rays start 5 units above the marker and follow the marker's own right axis, not world
		// right.
		Vector3 distancePoint = new Vector3(m_crashPositionGaObj.transform.position.x, m_crashPositionGaObj.transform.position.y + 5.0f, m_crashPositionGaObj.transform.position.z);

		// Any argument other than exactly Vector3.right is treated as left.
		if(direction == Vector3.right)
		{
			direction = m_crashPositionGaObj.transform.right;
		}
		else
		{
			direction = -m_crashPositionGaObj.transform.right;
		}

		// A miss counts as the full 100 units of open road.
		float distance = 100.0f;

		int layer = 1 << 13;					// Road Layer.

		RaycastHit rayHit;

		if (Physics.Raycast(distancePoint, direction, out rayHit, 100.0f, layer))
		{
			distance = Vector3.Distance(distancePoint, rayHit.point);//Distance till road end;
		}

		return distance;
	}

	public void MovePatrollingVehicles()
	{
		// The group moves at 3 units per second of scaled time and stops within 0.5 units of the
		// point 0.6 below the marker.
		float distance = Vector3.Distance (m_crashPosition, m_PolicePatrolGaObj.transform.position);
		if (distance > 0.5) {
			Vector3 difference= m_crashPosition - m_PolicePatrolGaObj.transform.position;
			m_PolicePatrolGaObj.transform.position += difference.normalized * Time.fixedDeltaTime * 3.0f;
		}
	}

	public void ResetComponent()
	{
		defaultComponentProperties();
	}

	private void defaultComponentProperties()
	{
		enabled = true;

		m_enableCrash = false;
	}

	public void goingToResultScreen()
	{
		m_enableCrash = false;
	}
}
