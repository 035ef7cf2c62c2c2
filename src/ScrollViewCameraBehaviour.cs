using UnityEngine;

public class ScrollViewCameraBehaviour : MonoBehaviour {
    private Rect _windowRect;

    /// <summary>
    /// Window rect is in normalized viewport units (0 to 1) and is clamped into the screen before
    /// use.
    /// </summary>
    public Rect windowRect {
        get { return _windowRect; }
        set
        {
            _windowRect = value;

            // sanitize for common bad inputs
            if( _windowRect.x < 0f )
            {
                // Shrinking the width by the negative x keeps the right edge where it was, e.g. x
                // -0.1, width 0.5 becomes x 0, width 0.4.
                _windowRect.width += _windowRect.x;
                _windowRect.x = 0f;
            }
            if( _windowRect.y < 0f )
            {
                _windowRect.height += _windowRect.y;
                _windowRect.y = 0f;
            }
            // Clamps the right and top edges to 1; a rect starting beyond 1 ends up with zero or
            // negative size.
            _windowRect.width = Mathf.Min( 1f - _windowRect.x, _windowRect.width );
            _windowRect.height = Mathf.Min( 1f - _windowRect.y, _windowRect.height );

            Camera camera = GetComponent<Camera>();

            // force a reset of the camera's matrices so we are cached correctly
            camera.rect = new Rect( 0f, 0f, 1f, 1f );
            camera.ResetProjectionMatrix();

            // Full-screen rect and projection reset come first so the new rect is applied to
            // freshly computed matrices.
            camera.rect = _windowRect;

            // save our main camera values as we need to do a little math with them (since we are orthographic)
            Rect r = new Rect( this._windowRect.x * 960f, this._windowRect.y * 640f,
                                this._windowRect.width * 960f, this._windowRect.height * 640f );
            // Maps the rect onto a 960 by 640 design space; orthographic size is half the visible
            // height in those units.
            camera.orthographicSize = r.height / 2;
            camera.aspect = r.width/r.height;

            // finally we need to move our camera to it's new center point
            Vector3 v = Vector3.zero;
            // Centres the camera on the rect, measured from the middle of the 960 by 640 space.
            v.x = r.center.x - ( 960f * 0.5f );
            v.y = r.center.y - ( 640f * 0.5f );
            v.z = transform.position.z;
            transform.position = v;

        }
    }
}
