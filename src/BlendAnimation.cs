/*
 * Settings for a blend-shape animation; the hidden use flag is set by
 * AnimationAttachment.AnimationTypeChanged and not in the Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class BlendAnimation
{
    [HideInInspector]public bool useBlendAnimation;
    [Tooltip("Include children in animation")]public bool includeChildren = true;
    [Tooltip("The duration for animation to play.")]public float duration = 1f;
}
