using UnityEngine;
using System.Collections.Generic;

public class UIScrollViewSubView : MonoBehaviour {
	
	//property to decode
    Dictionary<string, object> m_property;
	public Dictionary<string, object> property
	{
		get
		{
			return m_property;
		}
		set
		{
			m_property = value;
		}
	}

	// Use this for initialization
	public virtual void Start () {
        // The property dictionary must be assigned before Start, since decoding happens only here.
        decodeProperties();
	}
	
	//subclass to implement this
	public virtual void decodeProperties()
	{
	}
}
