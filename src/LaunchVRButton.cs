/*
 * Turns XR on when the object starts: it initializes the XR loader and starts its subsystems, then
 * makes the attached Button interactable only if an XR display is actually running. Start drives
 * this sequence and ends with the static isPresent check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR;
using UnityEngine.XR.Management;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class LaunchVRButton : MonoBehaviour
{
    IEnumerator Start()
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

        // This runs even when loader initialization failed; in that case the button stays
        // non-interactable unless some display subsystem is already running.
        GetComponent<Button>().interactable = isPresent();
    }

    /// <summary>
    /// Returns true as soon as one running XRDisplaySubsystem is found. With no instances, or none
    /// running, it returns false.
    /// </summary>
    public static bool isPresent()
    {
        bool isPresent = false;

        List<XRDisplaySubsystem> displaySubsystems = new List<XRDisplaySubsystem>();
        SubsystemManager.GetInstances<XRDisplaySubsystem>(displaySubsystems);

        foreach (var subsystem in displaySubsystems)
        {
            if (subsystem.running)
            {
                isPresent = true;
                break;
            }
        }
        return isPresent;
    }
}
