/*
 * Plays a named clip on an assigned Animation and runs a stored callback when
 * onStoppingAnimationClip is invoked, keeping the component enabled only in between.
 */
using UnityEngine;
using System;

public class AnimationClassExtended : MonoBehaviour
{
    private Animation _animationObject;
    public Animation animationObject { get { return _animationObject; } set { _animationObject = value; } }
    private Action _actionOnFinishingAnimation;

    // Update is called once per frame
    void Update() { }

    public void play(string clipName, Action onFinishingAnimation)
    {
        base.enabled = true;
        // Storing the callback before Play ensures a later stop call finds it; animationObject
        // must already be set.
        _actionOnFinishingAnimation = onFinishingAnimation;
        _animationObject.Play(clipName);
    }

    void onStoppingAnimationClip()
    {
        base.enabled = false;
        // The callback stays stored, so another stop call runs it again.
        if (_actionOnFinishingAnimation != null) { _actionOnFinishingAnimation(); }
    }
}
