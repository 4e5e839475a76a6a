/*
 * Mechanim animation settings: an Animator and the clip it plays, plus a hidden use flag that
 * AnimationAttachment sets.
 */
using System;
using UnityEngine;

[Serializable]
public class MecAnimation
{
    [HideInInspector]public bool useMecAnimation;
    public Animator animator;
    public AnimationClip animation;
}
