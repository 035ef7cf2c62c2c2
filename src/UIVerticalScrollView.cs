using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// A list of rows going down a slant: each row sits m_subViewHeight lower and
/// m_subViewHeight * m_horizontalShiftPerUnitHeightShift further left than the one before.
/// </summary>
public class UIVerticalScrollView : MonoBehaviour {
	public GameObject m_subviewGO;
	public GameObject subviewsParentGO;
	public float m_subViewHeight = 100;
	public float m_horizontalShiftPerUnitHeightShift;
	public Vector2 contentSize;
	// The camera that shows the rows only inside the list's window (viewport units).
	public Camera m_clipCamera;
	public Rect m_windowRect;

	private Vector3 m_rowsStartPosition;
	private float m_scrolled;

	// Use this for initialization
	public virtual void Start () {
		// Flick scrolling: a touch moving over the list's collider moves the rows.
		m_rowsStartPosition = subviewsParentGO.transform.localPosition;
		TouchInputManager.OnTouchDetection += onTouchDetection;
		// The clip camera carries one of the two scroll-view camera behaviours; a list without one is not clipped.
		if (m_clipCamera == null)
			return;
		ScrollViewCameraBehaviour view = m_clipCamera.GetComponent<ScrollViewCameraBehaviour>();
		if (view != null)
			view.windowRect = m_windowRect;
		else
			m_clipCamera.GetComponent<UIScrollViewCameraBehaviour>().windowRect = m_windowRect;
	}

	void OnDestroy () {
		TouchInputManager.OnTouchDetection -= onTouchDetection;
	}

	void onTouchDetection (GameObject touchedObject, TouchPrint[] touchDecription) {
		if (touchedObject != gameObject || touchDecription[0].phase != TouchPhase.Moved)
			return;
		// One screen pixel is one unit of the 960 by 640 UI space. The rows follow their slant and
		// scroll no further than the content height.
		m_scrolled = Mathf.Clamp(m_scrolled + touchDecription[0].deltaPosition.y, 0, contentSize.y);
		subviewsParentGO.transform.localPosition = m_rowsStartPosition + new Vector3(m_scrolled * m_horizontalShiftPerUnitHeightShift, m_scrolled, 0);
	}

	// One row per item, its property the item; kept rows stay above the new ones.
	public virtual void addSubviews(Array datalist = null, bool removeSubviews = true) {
		int firstRow = subviewsParentGO.transform.childCount;
		if (removeSubviews) {
			for (int i = 0; i < firstRow; ++i)
				Destroy(subviewsParentGO.transform.GetChild(i).gameObject);
			firstRow = 0;
		}

		for (int i = 0; i < datalist.Length; ++i) {
			GameObject subView = Instantiate(m_subviewGO, Vector3.zero, Quaternion.identity) as GameObject;

			subView.transform.parent = subviewsParentGO.transform;
			float down = (firstRow + i) * m_subViewHeight;
			subView.transform.localPosition = new Vector3(-down * m_horizontalShiftPerUnitHeightShift, -down, 0);

			subView.GetComponent<UIScrollViewSubView>().property = datalist.GetValue(i) as Dictionary<string, object>;
		}

		float height = (firstRow + datalist.Length) * m_subViewHeight;
		contentSize = new Vector2(Mathf.Abs(height * m_horizontalShiftPerUnitHeightShift), height);
	}
}
