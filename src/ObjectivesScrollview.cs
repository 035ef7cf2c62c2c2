/*
 * Fills a vertical scroll view with a fixed number of sample objective rows when it starts. Each
 * row is a copy of the prefab placed under a shared parent, and the rows run diagonally. The
 * scrollable content size is then set from where the last row ends.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ObjectivesScrollview : UIVerticalScrollView {
    public int m_subviewcount = 3;
    
    public override void Start () {
        base.Start(); //init flickable instance
        addSubviews(null); //add subviews
    }
    
    public override void addSubviews(Array datalist=null, bool removeSubviews = true) {
        Vector3 sp = Vector3.zero;

        for (int i = 0; i < m_subviewcount; ++i) {
            GameObject subView = Instantiate(m_subviewGO, Vector3.zero, Quaternion.identity) as GameObject;

            subView.transform.parent = subviewsParentGO.transform;
            subView.transform.localPosition = sp;

            UIScrollViewSubView scrollViewSubView = subView.GetComponent<UIScrollViewSubView>();
            
            Dictionary<string, object> hash = new Dictionary<string, object>();
            hash["title"] = "Dhoom machale dhoom" + '\n' + "Dhoom3";
            // The integer overload of Random.Range excludes the upper bound, so each row gets 1, 2
            // or 3 stars.
            hash["starcount"] = UnityEngine.Random.Range (1,4);
            scrollViewSubView.property = hash;
            
            // Each row moves down one row height and left by height times the shift factor; with
            // height 100 and factor 0.2, that is 20 units left per row.
            sp.x -= m_subViewHeight*m_horizontalShiftPerUnitHeightShift;
            sp.y -= m_subViewHeight;
        }
        
        // After the loop, sp sits one row past the last, so three rows of height 100 give a
        // content height of 300.
        contentSize = new Vector2(Mathf.Abs(sp.x), Mathf.Abs(sp.y));
    }
}
