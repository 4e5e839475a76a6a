/*
 * Serializable bundle of the media attached to one target: an audio clip, a video clip, an image
 * and a text block. Each has its own title and description strings, and the audio and video have
 * autoplay and loop options. This class itself does not check which of these are filled in.
 */
using System;
using UnityEngine;
using UnityEngine.Video;

[Serializable]
public class InteractiveAttachment
{
    public GameObject target;

    public AudioClip audioClip;
    public string audioTitleText;
    public string audioDescription;
    [Tooltip("This allows the audio to play the moment that the attachment is opened.")]
    public bool autoPlayAudio;
    [Tooltip("This allows the audio to be looped if checked.")]
    public bool loopAudio;
    public VideoClip videoClip;
    public string videoTitleText;
    public string videoDescription;
    [Tooltip("This allows the video to play the moment that the attachment is opened.")]
    public bool autoPlayVideo;
    [Tooltip("This allows the video to be looped if checked.")]
    public bool loopVideo;
    public Texture2D image;
    public string imageTitleText;
    public string imageDescription;
    public string textTitleText;
    public string textString;
}
