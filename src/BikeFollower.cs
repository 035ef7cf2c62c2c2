/*
 * Positions and aims a chase camera behind the selected bike on every LateUpdate. GameController's
 * OnNewBikeSelected event supplies the bike controller and transform. That event must fire before
 * Start, because the reset path reads the bike's forward vector. Each frame, the current
 * FollowerState picks a target distance, height and damping; these are eased from the previous
 * frame's values, and followBike turns them into position, field of view and rotation.
 * JumpStuntState drives the jump states, and the relaxation calls pause all following.
 */
using UnityEngine;

public class BikeFollower : MonoBehaviour {
	public FollowerState currentState{
		get{
			return m_CurrentState;
		}set{
			m_CurrentState=value;
		}
	}
	public float m_LookAtOffset=0.76f;
	public float m_MinDistanceAwayFromTargetBy=10;
	public float m_MaxDistanceAwayFromTargetBy=10;
	public float m_FollowerIsAboveFromTargetBy=10;
	public float m_XRotation=8;
	public float m_extraDistanceOnUsingNitro;
	public float m_extraHeightOffsetOnJumping=1;
	public float m_extraDistanceOffsetOnJumping=1;
	
	public float m_minDeductHeightOnLanding = 1;
	public float m_maxDeductHeightOnLanding = 1;
	public float m_timeForRevertingBackToNormalFromLandState=0.5f;
	//damps
	public float m_NormalDampValue=2;
	public float m_UsingNitroDampValue=3;
	public float m_RotationDampValue=1.1f;
	public float m_PositionDampValue=1.5f;
	public float m_MaxFOV=65;
	public float m_MinFOV=40;
	
	//variable to be used from other classes
	
	public Camera m_CameraUsedToFollowBike;
	
	
	
	
	
	
	//Internally used by BikeController
	private BikeController m_BikeController;
	private Transform m_BikeTargetTransform;
	private FollowerState m_CurrentState;
	/// <summary>
	/// The m_LastFrame fields carry the eased values from one LateUpdate to the next;
	/// defaultComponentProperties seeds them so the first frame does not ease up from zero.
	/// </summary>
	private float m_LastFrameMaxDistanceUsed;
	private float m_LastFrameMaxHeightUsed;
	private float m_LastFrameMinDistanceUsed;
	private float m_BikesSpeedFactor ;
	private Vector3 m_LastWayDirectionUsed=Vector3.zero;
	private bool m_isRelaxing;
	private float m_bikeLandedAfterJumpAtTime;
	
	void Awake(){
		GameController.OnNewBikeSelected += OnNewBikeSelected;
	}
	
	void Start () {
	
		defaultComponentProperties();	
		
	}
	
	
	void LateUpdate () {
		// While relaxing, LateUpdate does nothing, leaving the camera's transform to whatever else
		// moves it.
		if(m_isRelaxing) return;			//GameController StartedRelaxationEffect
		
		float heightAboveTarget = m_LookAtOffset + m_FollowerIsAboveFromTargetBy;
		// The speed factor runs from 0 to 1: at currentSpeed 30 and m_maxSpeed 60 it is 0.5, and
		// anything above max speed is clamped to 1.
		m_BikesSpeedFactor = m_BikeController.m_currentSpeed / m_BikeController.m_maxSpeed;
		m_BikesSpeedFactor=Mathf.Clamp01(m_BikesSpeedFactor);		
		
		
		float maxDistance=0;
		float minDistance= m_MinDistanceAwayFromTargetBy;
		float minFOV=m_MinFOV;
		bool canChangeFOV=true;
		float damp=m_NormalDampValue;
		
		
		if(currentState == FollowerState.Normal){
			minDistance=m_MinDistanceAwayFromTargetBy;
	 		maxDistance=m_MaxDistanceAwayFromTargetBy;	
		}else if(	currentState == FollowerState.UsingNitro){
			minDistance= m_MinDistanceAwayFromTargetBy+ m_extraDistanceOnUsingNitro;
			maxDistance = m_MaxDistanceAwayFromTargetBy + m_extraDistanceOnUsingNitro;
			heightAboveTarget-=0.1f;
			damp=m_UsingNitroDampValue;
		}else if(currentState==FollowerState.JumpingStunt){
			heightAboveTarget+= m_extraHeightOffsetOnJumping;
			maxDistance=  m_MaxDistanceAwayFromTargetBy + m_extraDistanceOffsetOnJumping;
		}else if(currentState==FollowerState.JumpingStuntToNormal){
			// The landed state lasts m_timeForRevertingBackToNormalFromLandState seconds after
			// JumpStuntState(false) stamped the landing time; until then the camera drops by a
			// speed-scaled height, and on the first frame past it the state returns to Normal.
			if(Time.time - m_bikeLandedAfterJumpAtTime > m_timeForRevertingBackToNormalFromLandState){
				maxDistance=m_MaxDistanceAwayFromTargetBy;
				currentState = FollowerState.Normal;
			}else{
				//Camera may come down a bit while it focuses away ... may come down below the bike .
				float deductHeightOnLanding =  Mathf.Lerp(m_minDeductHeightOnLanding,m_maxDeductHeightOnLanding,m_BikesSpeedFactor);
				heightAboveTarget-=deductHeightOnLanding;
				maxDistance=m_MaxDistanceAwayFromTargetBy ;
			}
		}
		
		
		// Each frame closes a fraction Time.deltaTime*damp of the gap to the target, e.g. 0.02*2 =
		// 4 percent; Mathf.Lerp clamps that fraction at 1, so a long frame snaps straight to the
		// target.
		heightAboveTarget=Mathf.Lerp(m_LastFrameMaxHeightUsed,heightAboveTarget,Time.deltaTime*damp);
		maxDistance=Mathf.Lerp(m_LastFrameMaxDistanceUsed,maxDistance,Time.deltaTime*damp);
		minDistance=Mathf.Lerp(m_LastFrameMinDistanceUsed,minDistance,Time.deltaTime*damp);
		followBike(m_BikesSpeedFactor,heightAboveTarget,minDistance,maxDistance,canChangeFOV,minFOV);
		
		m_LastFrameMaxHeightUsed=heightAboveTarget;
		m_LastFrameMaxDistanceUsed=maxDistance;
		m_LastFrameMinDistanceUsed=minDistance;
	}
	
	
	
	void followBike(float bikesSpeedFactor,float heightAboveTarget,float minDistance,float maxDistance, bool canChangeFOV, float minFOV ){
		
		
		// Distance shrinks toward minDistance and FOV widens toward m_MaxFOV as the speed factor
		// grows; at factor 0.5 with the 40 and 65 defaults the FOV is 52.5.
		float distance = Mathf.Lerp(maxDistance, minDistance,bikesSpeedFactor);
		if(canChangeFOV){
			m_CameraUsedToFollowBike.fieldOfView =  Mathf.Lerp(minFOV,m_MaxFOV,bikesSpeedFactor);
		}
		// wayDirection trails the bike's forward and is not renormalized, so during a turn its
		// length can dip below 1 and the camera sits closer than distance.
		Vector3 wayDirection = Vector3.Lerp(m_LastWayDirectionUsed,m_BikeTargetTransform.forward,Time.deltaTime*m_PositionDampValue);
		Vector3 positionLookingAtTarget = m_BikeTargetTransform.position;
		
		Vector3 desiredPosition = positionLookingAtTarget - (wayDirection*distance);
		desiredPosition += m_BikeTargetTransform.up*heightAboveTarget;
		// keep the camera focused on that wayDirection rotation
		transform.position=desiredPosition;
		
		
		
		// Yaw follows the bike's forward directly while pitch is forced to m_XRotation, or 0 under
		// nitro; the result is then eased in by m_RotationDampValue.
		Quaternion cameraLookAtRotation = Quaternion.LookRotation(m_BikeTargetTransform.forward,Vector3.up);
		Vector3 angles = cameraLookAtRotation.eulerAngles;
		if(currentState==FollowerState.UsingNitro){
			angles.x =0;
		}else{
			angles.x =m_XRotation;
		}
			
		transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.Euler(angles),Time.deltaTime*m_RotationDampValue);
		
		m_LastWayDirectionUsed = wayDirection;
	}
	
	
	
	/// <summary>
	/// Passing true enters JumpingStunt; passing false starts the timed JumpingStuntToNormal phase
	/// that LateUpdate reads.
	/// </summary>
	public void JumpStuntState(bool enabled){
		if(enabled){
		currentState = FollowerState.JumpingStunt;
		}else{
		currentState =  FollowerState.JumpingStuntToNormal;
			m_bikeLandedAfterJumpAtTime= Time.time;
		}
	}

	
	public void StartedRelaxationEffect(){
		m_isRelaxing=true;
	}
	public void FinshedRelaxationEffect(){
		m_isRelaxing=false;
	}

	public void ResetComponent(){
		defaultComponentProperties();	
	}
	void defaultComponentProperties(){
		
		enabled=true;
		//Follower is placed at a distance and slightly above set by animator, need to change the position to behind the bike.
		transform.position = new Vector3(-5.43f,2.54f,-0f);
		transform.eulerAngles = new Vector3(0,180,0);
		
		currentState = FollowerState.Normal;
		
		// Height is seeded without m_LookAtOffset, so the first frames ease up by that 0.76
		// default.
		m_LastFrameMaxDistanceUsed=m_MaxDistanceAwayFromTargetBy;
		m_LastFrameMaxHeightUsed=m_FollowerIsAboveFromTargetBy;
		m_LastFrameMinDistanceUsed=m_MinDistanceAwayFromTargetBy;
		m_LastWayDirectionUsed = m_BikeTargetTransform.forward;
		// A speed factor of 0 places the camera at the maximum distance with the minimum FOV.
		followBike(0,m_LookAtOffset + m_FollowerIsAboveFromTargetBy, m_MinDistanceAwayFromTargetBy, m_MaxDistanceAwayFromTargetBy, true, m_MinFOV);
	}
	
	/// <summary>
	/// Unsubscribing pairs with Awake so the static event stops calling into a destroyed component.
	/// </summary>
	void OnDestroy(){
		GameController.OnNewBikeSelected -= OnNewBikeSelected;
	}
	
	void OnNewBikeSelected(BikeEssentialComponents selectedBike){
	m_BikeController = selectedBike.m_BikeControllerRef;
		m_BikeTargetTransform = selectedBike.m_TransformRef;
		 
		 
	}
}
