/*
 * Sets up the course scene for the launch mode. It takes the mode from a PlaySettings object if
 * one exists and otherwise keeps the serialized value, then rearranges the same UI panels for
 * desktop or VR. Desktop mode shuts XR down, makes each panel a screen-space overlay and switches
 * to the desktop camera. VR mode starts XR in a coroutine, waits half a second, then turns each
 * panel into a world-space canvas placed from a template RectTransform and switches to the VR
 * camera rig. Mobile matches no case, so nothing is set up for it.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.XR;
using UnityEngine.XR.Management;
using TMPro;

public class PlatformSwitch : MonoBehaviour
{
    HCoursePlayer coursePlayer;

    /// <summary>
    /// The values are declared in the same order as PlaySettings.Mode, which Awake relies on when
    /// it casts one to the other by number.
    /// </summary>
    public enum Mode { Desktop, VR, Mobile }
    public Mode mode;

    [Header("Desktop Settings")]
    [SerializeField]
    GameObject desktopCamera;
    [SerializeField]
    RectTransform desktopLeftUISettings;
    [SerializeField]
    RectTransform desktopRightUISettings;
    [SerializeField]
    GameObject desktopLabelObject;
    [SerializeField]
    TMP_Text desktopLabelText;

    [Header("VR Settings")]
    [SerializeField]
    GameObject vrCameraRig;
    [SerializeField]
    RectTransform vrLeftUISettings;
    [SerializeField]
    RectTransform vrRightUISettings;
    [SerializeField]
    GameObject vrLabelObject;
    [SerializeField]
    TMP_Text vrLabelText;

    [Space(5)]
    [Header("Panels")]
    [SerializeField]
    RectTransform[] leftPanels;
    [SerializeField]
    RectTransform[] rightPanels;

    /// <summary>
    /// Outside play mode, each inspector change reruns Awake, so the scene follows the chosen mode
    /// while editing.
    /// </summary>
    void OnValidate()
    {
        if (!Application.isPlaying)
        {
            Awake();
        }
    }

    void Awake()
    {
        coursePlayer = GetComponent<HCoursePlayer>();

        var play = FindObjectOfType<PlaySettings>();
        if (play != null)
        {
            // A PlaySettings object that persists from an earlier scene overrides the inspector
            // value.
            mode = (Mode)play.mode;
        }
        else
        {
            Debug.Log("Course launch did not find launch setting");
        }

        switch (mode)
        {
            case Mode.Desktop:
                Debug.Log("Starting Desktop Mode");
                SetupDesktopUI();
                break;
            case Mode.VR:
                Debug.Log("Starting VR Mode");
                StartCoroutine(StartXR());
                break;
        }
    }

    /// <summary>
    /// Runs the same XR start-up sequence as LaunchVRButton.Start, then waits half a second before
    /// laying out the panels for VR.
    /// </summary>
    public IEnumerator StartXR()
    {
        XRSettings.enabled = true;

        if (Application.isPlaying)
        {
            // Initialize XR Systems
            yield return XRGeneralSettings.Instance.Manager.InitializeLoader();

            // If initialize failed
            if (XRGeneralSettings.Instance.Manager.activeLoader == null)
            {
                Debug.LogError("Initializing XR Failed");
            }
            else
            {
                // Wait until completed
                yield return XRGeneralSettings.Instance.Manager.isInitializationComplete;

                // Start XR
                Debug.Log("Starting XR...");
                XRGeneralSettings.Instance.Manager.automaticLoading = true;
                XRGeneralSettings.Instance.Manager.automaticRunning = true;
                XRGeneralSettings.Instance.Manager.StartSubsystems();
                yield return null;
            }
        }

        yield return new WaitForSeconds(0.5f);
        SetupVRUI();
    }

    /// <summary>
    /// Disables XR and deinitializes its loader, then caps the frame rate at 60. Every non-null
    /// panel is assumed to carry a Canvas.
    /// </summary>
    void SetupDesktopUI()
    {
        XRSettings.enabled = false;
        XRGeneralSettings.Instance.Manager.DeinitializeLoader();

        Application.targetFrameRate = 60;

        #region Panels
        foreach (RectTransform panel in leftPanels)
        {
            if (panel != null)
            {
                panel.gameObject.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
                OVRRaycaster ovr = panel.gameObject.GetComponent<OVRRaycaster>();
                // The raycaster is optional in desktop mode; where one exists it is disabled.
                if (ovr != null)
                {
                    ovr.enabled = false;
                }
            }
        }

        foreach (RectTransform panel in rightPanels)
        {
            if (panel != null)
            {
                panel.gameObject.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
                OVRRaycaster ovr = panel.gameObject.GetComponent<OVRRaycaster>();
                if (ovr != null)
                {
                    ovr.enabled = false;
                }
            }
        }

        #endregion

        vrCameraRig?.SetActive(false);
        desktopCamera?.SetActive(true);
    }

    /// <summary>
    /// Converts panels to world-space canvases placed from the VR template transforms. Every left
    /// panel gets the left template and every right panel the right one, so panels on one side
    /// share a position. Null panel slots are skipped.
    /// </summary>
    void SetupVRUI()
    {
        #region Panels
        foreach (RectTransform panel in leftPanels)
        {
            if (panel == null)
            {
                continue;
            }
            panel.gameObject.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            CopyRectTransform(vrLeftUISettings, panel);
            OVRRaycaster ovr = panel.gameObject.GetComponent<OVRRaycaster>();
            if (ovr == null)
            {
                // A raycaster is added where missing, so every processed panel ends with an
                // enabled OVRRaycaster.
                ovr = panel.gameObject.AddComponent<OVRRaycaster>();
            }
            if (ovr != null)
            {
                ovr.enabled = true;
            }
        }

        foreach (RectTransform panel in rightPanels)
        {
            if (panel == null)
            {
                continue;
            }
            // The panel's active state is flipped here and flipped back at the end of the
            // iteration, so it ends as it started. The canvas, layout and raycaster changes are
            // made while it is in the opposite state.
            panel.gameObject.SetActive(!panel.gameObject.activeSelf);

            panel.gameObject.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            CopyRectTransform(vrRightUISettings, panel);

            OVRRaycaster ovr = panel.gameObject.GetComponent<OVRRaycaster>();

            if (ovr == null)
            {
                ovr = panel.gameObject.AddComponent<OVRRaycaster>();
            }
            if (ovr != null)
            {
                ovr.enabled = true;
            }

            panel.gameObject.SetActive(!panel.gameObject.activeSelf);
        }
        #endregion

        desktopCamera?.SetActive(false);
        vrCameraRig?.SetActive(true);

        // Requires an OVRInputModule in the scene, on an object that also has an EventSystem; that
        // EventSystem becomes the current one.
        EventSystem.current = FindObjectOfType<OVRInputModule>().GetComponent<EventSystem>();
    }

    /// <summary>
    /// Rotation is copied in world space, while position and scale are local. A panel under a
    /// different parent therefore gets the template's world rotation, but its position and scale
    /// are measured in its own parent's frame.
    /// </summary>
    void CopyRectTransform(RectTransform from, RectTransform to)
    {
        to.localPosition = from.localPosition;
        to.anchoredPosition = from.anchoredPosition;
        to.anchoredPosition3D = from.anchoredPosition3D;
        to.anchorMax = from.anchorMax;
        to.anchorMin = from.anchorMin;
        to.offsetMax = from.offsetMax;
        to.offsetMin = from.offsetMin;
        to.pivot = from.pivot;
        to.sizeDelta = from.sizeDelta;
        to.rotation = from.rotation;
        to.localScale = from.localScale;
    }
}
