/*
 * ScriptableObject asset holding one slide's title, text, audio, shown and hidden objects, labels,
 * animations, material swaps, transform offset, attachments and objectives.
 */
using UnityEngine;
using System.Collections.Generic;
[CreateAssetMenu(menuName = "Jalvatec/Heizenburg Slide")]
public class HSlide : ScriptableObject
{
    public string title;
    [TextArea] public string instruction;
    public AudioClip audioClip;
    public GameObject[] shows;
    public GameObject[] hides;
    public List<CourseLabel> labels;
    public List<CourseAnimation> animations;
    public List<SwapTarget> swapTargets;
    public Vector3 _position, _rotation;
    /// <summary>
    /// Scale defaults to one so that an asset left unedited does not shrink geometry to nothing.
    /// </summary>
    public Vector3 _scale = Vector3.one;

    public bool allowExamination;
    public List<InteractiveAttachment> interactiveAttachments;
    public List<AnimationAttachment> animationAttachments;
    public float _zoomScale = 1;
    public bool _CameraFocus = true;
    public List<Objective> objectives;
}
