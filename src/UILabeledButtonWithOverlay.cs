/*
 * Extends the labeled button with an image overlay: a child GameObject named Overlay carrying a
 * UIImageView built from the inspector mesh, material and texture. Awake creates it after base
 * setup, and setPositionOfOverlay creates it on demand if it is called first.
 */
using UnityEngine;

public class UILabeledButtonWithOverlay : UILabeledButton {

		public Mesh m_overlayMesh;
		public Texture2D m_overlayTex;
		public Material m_overlaysMat;
		public Vector3 m_overlayOffsetFromCenter;


		private UIImageView m_overlayViewRef;
		public UIImageView m_OverlayViewRef {
				get {
						return m_overlayViewRef;
				}
				set {
						m_overlayViewRef = value;
				}
		}

		public override void Awake ()
		{
				base.Awake ();
				initOverlayView ();
		}

		public void setPositionOfOverlay (Vector3 offset)
		{
				// World-space offset from the pivot to the rendered bounds centre, so the overlay
				// offset is measured from the mesh's visual centre.
				Vector3 centreOffset = buttonMeshRenderer.bounds.center - transform.position;

				if (m_overlayViewRef == null)
						initOverlayView ();
				m_overlayViewRef.setOffsetFromCenter (centreOffset + offset);

		}

		private void initOverlayView ()
		{
				// The guard keeps repeated calls from adding more overlays; the reference is
				// assigned before setPositionOfOverlay runs, so that call does not re-enter here.
				if (m_overlayViewRef != null)
						return;
		
				GameObject overlayView = new GameObject ("Overlay");
				overlayView.transform.parent = transform;
				m_overlayViewRef = overlayView.AddComponent<UIImageView> ();
				m_overlayViewRef.setMesh (m_overlayMesh);
				m_overlayViewRef.setMaterial (m_overlaysMat);
				m_overlayViewRef.setTexture (m_overlayTex);

				setPositionOfOverlay (m_overlayOffsetFromCenter);
		}
}
