/*
 * When m_disableRenderer is set, Awake strips rendering from this object and all its descendants
 * and then removes this component. Otherwise the component stays and does nothing.
 */
using UnityEngine;

public class DiasableRenderers : MonoBehaviour {

    public bool m_disableRenderer; 

	// Use this for initialization
	void Awake () 
    {
        if (m_disableRenderer)
        {
            Transform[] children = gameObject.GetComponentsInChildren<Transform>(true);
            foreach (Transform child in children)
            {
                if (child.gameObject.renderer)
                {
                    // Only objects that have a renderer also lose their MeshFilter. Destroy takes
                    // effect after the current update loop, before rendering.
                    Destroy(child.gameObject.GetComponent<Renderer>());   
                    Destroy(child.gameObject.GetComponent<MeshFilter>());   
                }
            }
            Destroy(gameObject.GetComponent<DiasableRenderers>());
        }  
	}
}
