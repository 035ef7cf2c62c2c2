using UnityEngine;

public class OrthoCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	Camera cam = camera;
		cam.aspect=1.5f;
	// This is half the view height: 640 units tall, and 960 wide at aspect 1.5.
	cam.orthographicSize=320;
		enabled=false;				// GameController will enable it when some effect is required.
	}
	
	
}
