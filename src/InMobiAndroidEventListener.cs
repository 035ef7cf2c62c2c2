/*
 * Empty MonoBehaviour that can be attached to a GameObject but adds no behaviour.
 */
using UnityEngine;

public class InMobiAndroidEventListener : MonoBehaviour
{
}
