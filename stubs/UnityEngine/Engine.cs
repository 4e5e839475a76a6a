// Stand-in for the rest of the Unity engine that src/ calls: time, application, input, console,
// scenes, cameras, canvases, colliders, renderers, assets as plain named values, the animator,
// sound (printed: there is no sound device) and the inspector attributes (declarations only).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Always the fixed frame time of one sixtieth of a second, unlike Unity, where it is the
        /// measured, time-scaled length of the last frame.
        /// </summary>
        public static float deltaTime { get { return Host.frameTime; } }
        public static float realtimeSinceStartup { get { return (float)(DateTime.Now - Process.GetCurrentProcess().StartTime).TotalSeconds; } }
    }

    public static class Application
    {
        public static bool isPlaying { get; internal set; }
        /// <summary>Set by the host, as the build settings would.</summary>
        public static string version = "";
        public static int targetFrameRate = -1;
    }

    public enum OperatingSystemFamily { Other, MacOSX, Windows, Linux }

    public static class SystemInfo
    {
        public static OperatingSystemFamily operatingSystemFamily
        {
            get
            {
                return RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? OperatingSystemFamily.Windows
                    : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? OperatingSystemFamily.MacOSX
                    : RuntimeInformation.IsOSPlatform(OSPlatform.Linux) ? OperatingSystemFamily.Linux : OperatingSystemFamily.Other;
            }
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Reads what the host set for the current frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get { return Host.mousePosition; } }
        public static Vector2 mouseScrollDelta { get { return Host.scrollDelta; } }
        public static int touchCount { get { return Host.touches.Length; } }
        public static Touch GetTouch(int index) { return Host.touches[index]; }
        /// <summary>
        /// Only the left button (0) can read as held here; Unity also reports the right (1) and
        /// middle (2) buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && Host.mouseHeld; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public enum StereoTargetEyeMask { None, Left, Right, Both }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public StereoTargetEyeMask stereoTargetEye = StereoTargetEyeMask.Both;
        public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
    }

    public class Collider : Behaviour
    {
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Renderer : Behaviour
    {
        /// <summary>
        /// A plain field, so reading it makes no copies, unlike Unity, whose getter gives this
        /// renderer its own instances of the materials.
        /// </summary>
        public Material[] materials = new Material[0];
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Mesh : Object { }
    public class Material : Object { public Material(string name) { this.name = name; } }
    public class Texture2D : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class ScriptableObject : Object { }

    public class AnimationClip : Object
    {
        public float length;
        public bool isLooping;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    /// <summary>Holds its clips; the current one is the first until Play names another.</summary>
    public class Animator : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        AnimationClip current;

        /// <summary>
        /// Matches a clip name rather than an animator state name as Unity does, and an unknown
        /// name keeps the current clip.
        /// </summary>
        public void Play(string stateName) { current = clips.FirstOrDefault(c => c.name == stateName) ?? current; }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            var clip = current ?? clips.FirstOrDefault();
            return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = clip } };
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out var value) ? value : 0; }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Only prints the clip name and position; Unity creates a temporary object with an
        /// AudioSource that plays the clip there.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Console.WriteLine($"Sound: {clip.name} at {position}"); }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    public class ExecuteInEditMode : Attribute { }
    public class ExecuteAlways : Attribute { }
    public class CreateAssetMenuAttribute : Attribute { public string menuName; }
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>The scene opens at the end of the frame, after every object before it is destroyed.</summary>
        public static void LoadScene(string sceneName) { Host.RequestScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Host.activeScene }; }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object { }
}
