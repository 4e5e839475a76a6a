using UnityEngine;

/// <summary>
/// Turns its object while the left mouse button is held and calculate is on: horizontal movement
/// about the up axis, vertical movement about the right axis, a degree for each pixel.
/// </summary>
public class RotationSystem : MonoBehaviour
{
    public bool calculate = true;

    Vector3 delta;
    Vector3 previousMousePosition;
    [Tooltip("Mouse movements shorter than this, in pixels, are ignored.")]
    float minDelta = 1f;
    Quaternion startRotation;

    void Start()
    {
        startRotation = transform.rotation;
        previousMousePosition = Input.mousePosition;
    }

    void Update()
    {
        if (calculate && Input.GetMouseButton(0))
        {
            delta = Input.mousePosition - previousMousePosition;
            if (delta.magnitude >= minDelta)
            {
                transform.rotation = Quaternion.AngleAxis(-delta.x, Vector3.up) * Quaternion.AngleAxis(delta.y, Vector3.right) * transform.rotation;
            }
        }
        previousMousePosition = Input.mousePosition;
    }

    /// <summary>
    /// Puts back the rotation the object had at Start.
    /// </summary>
    public void ResetStage()
    {
        transform.rotation = startRotation;
    }
}
