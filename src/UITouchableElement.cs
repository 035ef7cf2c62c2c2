/*
 * Adds nothing to UIElement except requiring a BoxCollider on the same GameObject.
 */
using UnityEngine;

[RequireComponent (typeof(BoxCollider))]
public class UITouchableElement : UIElement 
{

}
