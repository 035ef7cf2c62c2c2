/*
 * Fills a vertical scroll view at startup with m_subviewcount sample store rows copied from a
 * prefab. Each row gets a property dictionary with a title, description, coin price and level. The
 * rows step diagonally, and the content size comes from the final offset.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StoreScrollview : UIVerticalScrollView {
	
	public string m_title = "powerup name";
	public int m_subviewcount = 5;
    
    public override void Start () {
        base.Start(); //init flickable instance
        addSubviews(null); //add subviews
    }
    
    public override void addSubviews(Array datalist=null, bool removeSubviews = true) {
		Vector3 sp = Vector3.zero;
		// Rows start 40 units to the right, so the diagonal begins offset from the parent's
		// origin.
		sp.x = 40;

        for (int i = 0; i < m_subviewcount; ++i) {
            GameObject subView = Instantiate(m_subviewGO, Vector3.zero, Quaternion.identity) as GameObject;

            subView.transform.parent = subviewsParentGO.transform;
            subView.transform.localPosition = sp;

            UIScrollViewSubView scrollViewSubView = subView.GetComponent<UIScrollViewSubView>();
            
            Dictionary<string, object> hash = new Dictionary<string, object>();
			hash["title"] = m_title;
			hash["description"] = "powerup description";
			// The price grows by 10 per row: 10, 20, 30 and so on.
			hash["coins"] = 10 * (i + 1);
			// The level equals the row index capped at 5, so rows 0 to 5 show 0 to 5 and later
			// rows stay at 5.
			hash["level"] = Mathf.Min(i, 5);
            scrollViewSubView.property = hash;
            
            sp.x -= m_subViewHeight*m_horizontalShiftPerUnitHeightShift;
            sp.y -= m_subViewHeight;
        }
        
        // Height is row count times row height; with 5 rows of height 100, it is 500.
        contentSize = new Vector2(Mathf.Abs(sp.x), Mathf.Abs(sp.y));
    }
}
