/*
 * Serializable pair of an image and the text shown with it.
 */
using System;
using UnityEngine;
[Serializable]
public class ImageCompletion
{
    public Texture2D displayImage;
    [TextArea(5,10)]public string displayText;
}
