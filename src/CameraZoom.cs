using UnityEngine;

public class CameraZoom : MonoBehaviour
{
    public static CameraZoom instance;
    public CameraZoomSettings settings;

    // Set the default field of view to whatever the camera is set to
    [Range(0, 179)] public float defaultFOV = 60f;
    
    
    //This allows for more finite adjustments to the zoom on a camera
    public Vector2 FOVRange = new Vector2(18f, 100f);
    // Used when zooming
    public Camera[] cameras;

    // This exists to allow scripted assets the ability to enable and disable zoom functionality on the player and still maintain the settings.
    public bool allowZoom = true;

    /// <summary>
    /// Only the first CameraZoom becomes the static instance; any later one removes just its own
    /// component.
    /// </summary>
    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        } else
        {
            Debug.Log($"<color=#f00>More than one CameraZoom detected.  Destroyed CameraZoom on {gameObject.name} </color>");
            Destroy(this);
        }
    }

    void Start()
    {
        // With no cameras set, it takes every camera enabled at Start, and the first one sets the
        // default FOV.
        if(cameras.Length == 0)
        {
            cameras = Camera.allCameras;
        }
        if(cameras.Length > 0)
        {
            // Reset the zoom amount on start
            defaultFOV = cameras[0].fieldOfView;
        }
        PlaySettings _settings = FindObjectOfType<PlaySettings>();
        if(_settings != null)
        {
            if(_settings.mode == PlaySettings.Mode.Desktop)
            {
                foreach(Camera _cam in cameras)
                {
                    // In desktop mode the cameras stop rendering in stereo, so they work as
                    // ordinary desktop views.
                    _cam.stereoTargetEye = StereoTargetEyeMask.None;
                }
            }
        }
        ResetStage();
    }
    void Update()
    {
        // Zooms only on a two-finger move where both fingers move, or on any mouse wheel movement.
        if ((Input.touchCount == 2 && Input.GetTouch(0).phase == TouchPhase.Moved && Input.GetTouch(1).phase == TouchPhase.Moved) || Input.mouseScrollDelta.y > 0 || Input.mouseScrollDelta.y < 0)
        {
            if (allowZoom)
            {
                DoZoom();
            }
        }
    }

    void DoZoom()
    {
        if (Input.touchCount == 2)
        {
            // Store both touches.
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // Subtracting deltaPosition gives where each finger was last frame; if the fingers
            // spread from 100 to 120 px, the difference is +20.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            float prevMagnitude, currentMagnitude;

            prevMagnitude = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            currentMagnitude = (touchZero.position - touchOne.position).magnitude;

            float difference = currentMagnitude - prevMagnitude;

            foreach (Camera _cam in cameras)
            {
                // Spreading the fingers lowers the FOV, zooming in, unless inverted; the result
                // always stays inside FOVRange.
                _cam.fieldOfView = Mathf.Clamp(_cam.fieldOfView - (difference * settings.touchZoomSpeed * (settings.invertTouchZoom ? -1 : 1)), FOVRange.x, FOVRange.y);
            }
        }
        else
        {
            foreach (Camera _cam in cameras)
            {
                _cam.fieldOfView += Input.mouseScrollDelta.y * settings.mouseZoomSpeed * (settings.invertMouseZoom ? 1 : -1);
                // The clamp runs after the step, so the field of view never leaves FOVRange.
                _cam.fieldOfView = Mathf.Clamp(_cam.fieldOfView, FOVRange.x, FOVRange.y);
            }
        }
    }

    public void ResetStage()
    {
        foreach (Camera _cam in cameras)
        {
            _cam.fieldOfView = defaultFOV;
        }
    }
    /// <summary>
    /// Does nothing if no CameraZoom is alive, the same as SetZoom.
    /// </summary>
    public static void ResetZoom()
    {
        if(instance != null)
        {
            instance.ResetStage();
        }
    }

    public static void SetZoom(bool value)
    {
        if(instance != null)
        {
            instance.allowZoom = value;
        }
    }
}
