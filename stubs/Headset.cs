// Stand-in for a headset: UnityEngine.XR, UnityEngine.XR.Management and UnityEngine.SubsystemManager.
// The loader finds a headset only when the host says that one is attached (Host.headsetAttached).
using System.Collections;
using System.Collections.Generic;
using UnityEngine.XR;

namespace UnityEngine
{
    public static class SubsystemManager
    {
        /// <summary>
        /// Only the one display subsystem, if there is one, can be returned, whatever T is; Unity
        /// fills the list with every subsystem instance of type T.
        /// </summary>
        public static void GetInstances<T>(List<T> subsystems)
        {
            subsystems.Clear();
            if (XRDisplaySubsystem.instance is T display)
            {
                subsystems.Add(display);
            }
        }
    }
}

namespace UnityEngine.XR
{
    public static class XRSettings
    {
        public static bool enabled;
    }

    public class XRDisplaySubsystem
    {
        internal static XRDisplaySubsystem instance;
        public bool running { get; internal set; }
    }
}

namespace UnityEngine.XR.Management
{
    public class XRLoader : ScriptableObject
    {
    }

    public class XRGeneralSettings
    {
        public static XRGeneralSettings Instance { get; } = new XRGeneralSettings();
        public XRManagerSettings Manager { get; } = new XRManagerSettings();
    }

    public class XRManagerSettings
    {
        public XRLoader activeLoader { get; private set; }
        public bool isInitializationComplete { get { return activeLoader != null; } }
        public bool automaticLoading, automaticRunning;

        /// <summary>Takes a frame; with a headset attached the loader and its display come up.</summary>
        public IEnumerator InitializeLoader()
        {
            yield return null;
            if (Host.headsetAttached && activeLoader == null)
            {
                activeLoader = new XRLoader { name = "Headset Loader" };
                XRDisplaySubsystem.instance = new XRDisplaySubsystem();
            }
        }

        public void StartSubsystems()
        {
            if (activeLoader != null)
            {
                XRDisplaySubsystem.instance.running = true;
            }
        }

        public void StopSubsystems()
        {
            if (activeLoader != null)
            {
                XRDisplaySubsystem.instance.running = false;
            }
        }

        public void DeinitializeLoader()
        {
            StopSubsystems();
            activeLoader = null;
            XRDisplaySubsystem.instance = null;
        }
    }
}
