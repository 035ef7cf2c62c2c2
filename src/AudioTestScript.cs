/*
 * Holds two private slider values, starting at 1.5, and copies each into its matching old-value
 * field when Start runs.
 */
using UnityEngine;

public class AudioTestScript : MonoBehaviour
{
    private float hSliderValue = 1.5F;
    private float oldslider, Soldslider;

    private float SSliderValue = 1.5F;

    private void Start()
    {
        oldslider = hSliderValue;
        Soldslider = SSliderValue;
    }

    private void Update()
    {
        
    }
}
