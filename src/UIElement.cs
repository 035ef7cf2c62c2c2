/*
 * UI element base: Start copies the parent's layer, so a parent is required.
 */
using UnityEngine;

public class UIElement : UnityEngine.MonoBehaviour 
{
    public virtual void Start () 
    {
		this.gameObject.layer = this.transform.parent.gameObject.layer;
	}
	
	public void setPosition( Vector3 posInOrthoSpace )
	{	
		this.transform.position = posInOrthoSpace;
	}
}
