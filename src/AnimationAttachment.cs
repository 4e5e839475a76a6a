/*
 * Holds one animation attachment's text, its target object and the chosen animation kind.
 * AnimationTypeChanged keeps the use flags on the BlendAnimation and MecAnimation settings in step
 * with that kind.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationAttachment
{
    [TextArea(1,40)]public string textTitleText;
    [TextArea(1,40)]public string textString;
    public GameObject target;
    public Animation_Type type;
    public BlendAnimation blendAnimation;
    public MecAnimation mecAnimation;
    [Tooltip("This allows the animation to play the moment that the attachment is opened.")]
    public bool autoPlayAnimation;
    [Tooltip("Should the animation loop.")]
    public bool loopAnimation;

    bool BlendCheck()
    {
        return blendAnimation.useBlendAnimation;
    }

    bool MecCheck()
    {
        return mecAnimation.useMecAnimation;
    }
    /// <summary>
    /// Resyncs the two use flags after type or target changes, so that at most one of them ends up
    /// true.
    /// </summary>
    public void AnimationTypeChanged()
    {
        // Without a target neither kind of animation has anything to act on, so both flags are
        // cleared whatever type says.
        if (target == null)
        {
            blendAnimation.useBlendAnimation = false;
            mecAnimation.useMecAnimation = false;
            return;
        }
        switch (type)
        {
            case Animation_Type.NONE:
                blendAnimation.useBlendAnimation = false;
                mecAnimation.useMecAnimation = false;
                break;
            case Animation_Type.BLENDSHAPE:
                mecAnimation.useMecAnimation = false;
                blendAnimation.useBlendAnimation = true;
                break;
            case Animation_Type.MECHANIM:
                blendAnimation.useBlendAnimation = false;
                mecAnimation.useMecAnimation = true;
                break;
            default:
                // Reached only when type holds a value outside the three handled cases, such as an
                // integer cast to Animation_Type.
                throw new ArgumentOutOfRangeException();
        }
    }

}
