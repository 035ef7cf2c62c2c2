/*
 * Turns raw touches into object-level events each frame. Update copies the current touches into
 * TouchPrint records and raycasts each non-cancelled one from the camera against the allowed
 * layers. On the first hit, it raises the static OnTouchDetection event for that object with just
 * that touch. If nothing is hit, it raises the event with all touches and a null object. Before
 * each notification, the last touched object gets a cancel-phase event whenever it differs from
 * the current one.
 */
using UnityEngine;

public struct TouchPrint
{
    public int fingerId;
    public Vector2 position;
    public int tapCount;
    public Vector2 deltaPosition;
    public float deltaTime;
    public TouchPhase phase;

    public TouchPrint(TouchPhase newPhase)
    {
        // Chained assignments zero both ints and both vectors; only the phase comes from the
        // argument.
        tapCount = fingerId = 0;
        deltaPosition = position = Vector2.zero;
        deltaTime = 0;
        phase = newPhase;
    }
}

public class TouchInputManager : MonoBehaviour 
{
    private const int MAX_TOUCH_COUNT_ALLOWED_IN_EDITOR = 3;


    public Camera mainCamera;
    public LayerMask layersAllowedToTouch;
    private TouchPrint[] _touches;
    private bool[] _mouseBtnState;
    private float _mouseWasLastClickedAtTime;
    private float _mouseWasFirstClickedAtTime;
    private float _mouseWasLastTappedAtTime;
    private int _mouseTapCount;
    private Vector2 _mouseWasLastClickedAtPosition = Vector2.zero;
    private GameObject _previouslyTouchedObject;

    public delegate void TouchEventHandler(GameObject touchedObject, TouchPrint[] touchDecription);
    /// <summary>
    /// Static, so listeners receive touches from every instance of this manager.
    /// </summary>
    public static event TouchEventHandler OnTouchDetection;

    public TouchPrint[] touches
    {
        get { return _touches; }
        set {_touches = value;}
    }

	// Use this for initialization
	void Start () 
    {
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }
        _mouseBtnState = new bool[MAX_TOUCH_COUNT_ALLOWED_IN_EDITOR];
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Cleared first so the touches property reads null on frames without touches. Such frames
        // raise no event at all.
        _touches = null;

        int indx = 0;
        int noOfTouches = Input.touches.Length; 
        if (noOfTouches <= 0)   
            return;

        _touches = new TouchPrint[noOfTouches];
        foreach (Touch theTouch in Input.touches)
        {
            TouchPrint t;
            t = new TouchPrint();
            t.fingerId = theTouch.fingerId;
            t.position = theTouch.position;
            t.tapCount = theTouch.tapCount;
            t.deltaPosition = theTouch.deltaPosition;
            t.deltaTime = theTouch.deltaTime;
            t.phase = theTouch.phase;

            _touches[indx++] = t;

            
        }
        foreach (var touch in _touches)
        {
            if (touch.phase != TouchPhase.Canceled)
            {
                Ray ray = mainCamera.ScreenPointToRay(touch.position);
                RaycastHit hitInfo;
                if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, layersAllowedToTouch.value))
                {
                    notifyThatTouchWasMade(new TouchPrint[] { touch }, hitInfo.collider.gameObject);
                    _previouslyTouchedObject = hitInfo.collider.gameObject;
					// Returning here means later touches in the same frame are neither raycast nor
					// reported.
					return;
                }
            }
        }

		// With no hit, the object argument is null, so a recorded previous object also receives a
		// cancel, and the record is left unchanged.
		notifyThatTouchWasMade (_touches, null);
		return;
	}


    void notifyThatTouchWasMade(TouchPrint[] touchDescription, GameObject objectTouchedNow)
    {
        // The implicit bool test on a GameObject is false both for null and for destroyed objects.
        if (_previouslyTouchedObject && _previouslyTouchedObject != objectTouchedNow)
        {
            TouchPrint noTouchDescription = new TouchPrint(TouchPhase.Canceled);
            if (OnTouchDetection!=null)
            {
                OnTouchDetection(_previouslyTouchedObject, new TouchPrint[]{noTouchDescription});
            }
        }

        if (OnTouchDetection != null)
        {
            OnTouchDetection(objectTouchedNow, touchDescription);
        }
    }

}
