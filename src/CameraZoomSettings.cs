using System;
using UnityEngine;

/// <summary>
/// How fast a pinch and the mouse wheel change the field of view, and in which direction.
/// </summary>
[Serializable]
public class CameraZoomSettings
{
    [Tooltip("Degrees of field of view for each pixel the fingers spread.")]
    public float touchZoomSpeed = 0.1f;
    [Tooltip("Degrees of field of view for each step of the wheel.")]
    public float mouseZoomSpeed = 5f;
    public bool invertTouchZoom;
    public bool invertMouseZoom;
}
