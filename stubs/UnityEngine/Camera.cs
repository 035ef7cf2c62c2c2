// Stand-in for the engine's Camera: keeps its settings and maps between screen and world with its
// projection (perspective from fieldOfView and aspect, orthographic from orthographicSize) over
// its viewport of the screen. Nothing is drawn.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		// Normalized viewport of the screen.
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		float m_Aspect;
		bool m_AspectSet;
		Matrix4x4 m_Projection;
		bool m_ProjectionSet;

		// The enabled camera tagged "MainCamera" in the scene.
		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		public Rect pixelRect
		{
			get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); }
		}

		// Width over height of the viewport until set.
		public float aspect
		{
			get { Rect p = pixelRect; return m_AspectSet ? m_Aspect : p.height > 0f ? p.width / p.height : 1f; }
			set { m_Aspect = value; m_AspectSet = true; }
		}

		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (m_ProjectionSet) return m_Projection;
				if (!orthographic) return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
				float h = orthographicSize, w = h * aspect;
				return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
			}
			set { m_Projection = value; m_ProjectionSet = true; }
		}
		public void ResetProjectionMatrix() { m_ProjectionSet = false; }

		// View space looks down -z (scale ignored), as the engine's.
		public Matrix4x4 cameraToWorldMatrix { get { return Matrix4x4.TRS(transform.position, transform.rotation, new Vector3(1f, 1f, -1f)); } }
		public Matrix4x4 worldToCameraMatrix { get { return cameraToWorldMatrix.inverse; } }

		// Points in view space on the near and far planes under a screen position.
		void ViewLine(Vector3 screen, out Vector3 near, out Vector3 far)
		{
			Rect p = pixelRect;
			float nx = (screen.x - p.x) / p.width * 2f - 1f, ny = (screen.y - p.y) / p.height * 2f - 1f;
			Matrix4x4 inv = projectionMatrix.inverse;
			near = inv.MultiplyPoint(new Vector3(nx, ny, -1f));
			far = inv.MultiplyPoint(new Vector3(nx, ny, 1f));
		}

		// Screen position in pixels; z is the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = worldToCameraMatrix.MultiplyPoint(position);
			Vector3 c = projectionMatrix.MultiplyPoint(v);
			Rect p = pixelRect;
			return new Vector3(p.x + (c.x + 1f) * 0.5f * p.width, p.y + (c.y + 1f) * 0.5f * p.height, -v.z);
		}

		// From the near plane through the screen position.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 n, f;
			ViewLine(position, out n, out f);
			Matrix4x4 m = cameraToWorldMatrix;
			Vector3 a = m.MultiplyPoint(n);
			return new Ray(a, m.MultiplyPoint(f) - a);
		}
	}
}
