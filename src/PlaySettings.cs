/*
 * Holds the launch mode chosen before the course scene and keeps it across scene loads, so
 * PlatformSwitch can read it. Awake keeps one instance: a newer one destroys the older one's
 * object and takes its place.
 */
using TMPro;
using UnityEngine;
using UnityEngine.XR;
using UnityEngine.XR.Management;

public class PlaySettings : MonoBehaviour
{
    static PlaySettings instance;
    public enum Mode
    {
        Desktop,
        VR,
        Mobile
    }
    public Mode mode;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            if (instance != this)
            {
                Destroy(instance.gameObject);
                instance = this;
                DontDestroyOnLoad(gameObject);
            }
        }
    }

    public void SetDesktopMode()
    {
        mode = Mode.Desktop;

        // Choosing desktop also stops any running XR subsystems at once.
        XRGeneralSettings.Instance.Manager.StopSubsystems();
    }

    public void SetVRMode()
    {
        mode = Mode.VR;
    }

    public void SetMobileMode()
    {
        mode = Mode.Mobile;
    }
}
