/*
 * Shows a camera through a sub-rectangle of the screen without rescaling its picture: setting
 * windowRect clips the viewport and reworks the projection so content stays where a full-screen
 * view would draw it.
 */
using UnityEngine;

public class UIScrollViewCameraBehaviour : MonoBehaviour {
	Rect _windowRect;
	public Rect windowRect
	{
		get
		{
			return this._windowRect;
		}
		set
		{
			this._windowRect = value;
			// Edges
			if (_windowRect.x < 0f)
			{
				_windowRect.width += _windowRect.x;
				_windowRect.x = 0f;
			}
			if (_windowRect.y < 0f)
			{
				_windowRect.height += _windowRect.y;
				_windowRect.y = 0f;
			}
			_windowRect.width = Mathf.Min (1f - _windowRect.x, _windowRect.width);
			_windowRect.height = Mathf.Min (1f - _windowRect.y, _windowRect.height);
			
			// Clip
			camera.rect = new Rect (0,0, 1,1);
			camera.ResetProjectionMatrix ();
			Matrix4x4 clipMatrix = camera.projectionMatrix;
			
			// Zoom
			camera.rect = _windowRect;
			// Matrices apply right to left; for x = 0.25 and width 0.5, sx = 2 maps the window's
			// NDC -0.5..0.5 to 0..2, and the offset of -1 shifts that to -1..1.
			float sy = 1f / (_windowRect.height );
			float sx = 1f / _windowRect.width;
			Matrix4x4 zoomMatrix = Matrix4x4.TRS(new Vector3 (sx-1f, sy-1f, 0f), Quaternion.identity, new Vector3 (sx, sy, 1));
			
			// Offset
			Matrix4x4 offsetMatrix = Matrix4x4.TRS( new Vector3(-_windowRect.x *2f / _windowRect.width, -_windowRect.y *2f /  _windowRect.height, 0f), Quaternion.identity, Vector3.one);
			
			// Set projection
			
			camera.projectionMatrix = offsetMatrix * zoomMatrix * clipMatrix;
		}
	}

}
