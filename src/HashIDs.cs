/*
 * Turns Animator parameter and state names into integer hashes once at Awake, so other scripts can
 * read ready-made IDs. Each field holds 0 until Awake has run.
 */
using UnityEngine;

public class HashIDs : MonoBehaviour {

	public int directionFloat;
	public int speedFloat;
	public int isChangingGearBool;
	public int turnBackBool;
	public int isJumpingBool;
	public int gearChangeState;
    
	void Awake () {
	
		directionFloat = Animator.StringToHash("direction");
		speedFloat = Animator.StringToHash("speed");
		isChangingGearBool = Animator.StringToHash("isChangingGear");
		turnBackBool = Animator.StringToHash("turnBack");
	    isJumpingBool = Animator.StringToHash("isJumping");
        // This one uses the Layer.State path form rather than a bare name.
        gearChangeState = Animator.StringToHash("GearChangeLayer.GearChange");
	}
}
