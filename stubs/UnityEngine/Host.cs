// Stand-in for the Unity engine's player: messages in Unity's order, serialized-field defaults,
// coroutines, the player loop with a fixed frame time, scenes by name, input and the pointer.
// Host's public members are the stand-in's own, for the program that plays the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> built = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Func<bool>> tickers = new List<Func<bool>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static bool loading;
        static string pendingScene;
        static GameObject hovered;
        internal static string activeScene = "";
        internal static double time;
        internal static int frame;

        /// <summary>Seconds that one frame lasts.</summary>
        public const float frameTime = 1f / 60f;

        // Input as the host sets it for the coming frame.
        public static Vector3 mousePosition;
        public static bool mouseHeld, mouseDown;
        public static Vector2 scrollDelta;
        public static Touch[] touches = new Touch[0];
        /// <summary>The object under the pointer, or null.</summary>
        public static GameObject pointer;
        /// <summary>Whether a headset is attached for the XR loader to find.</summary>
        public static bool headsetAttached;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static bool HasScene(string name) { return name != null && scenes.ContainsKey(name); }

        /// <summary>Destroys everything, kept objects too, and forgets the time and input.</summary>
        public static void Reset()
        {
            foreach (var go in objects.Where(g => g.transform.parent == null).ToList())
            {
                Destroy(go);
            }
            coroutines.Clear();
            tickers.Clear();
            pendingScene = null;
            hovered = pointer = null;
            mouseHeld = mouseDown = false;
            time = 0;
        }

        /// <summary>Takes a prefab out of the scene: it is found by nothing and gets no messages.</summary>
        public static GameObject HoldAside(GameObject go)
        {
            foreach (var t in go.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.prefab = true;
                objects.Remove(t.gameObject);
            }
            return go;
        }

        /// <summary>Loads a scene at once, the way the engine opens the first one.</summary>
        public static void LoadScene(string name)
        {
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.kept).ToList())
            {
                Destroy(go);
            }
            activeScene = name;
            Application.isPlaying = true;
            loading = true;
            built.Clear();
            try
            {
                scenes[name]();
            }
            finally
            {
                loading = false;
            }
            foreach (var component in built.SelectMany(g => g.components))
            {
                Fill(component, 0);
            }
            foreach (var go in built.ToList())
            {
                if (!go.prefab && go.activeInHierarchy)
                {
                    Wake(go);
                }
            }
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        /// <summary>Runs one frame: pointer messages, Start, Update, coroutines, tweens and downloads, scene loads.</summary>
        public static void RunFrame()
        {
            frame++;
            // Game time grows by exactly frameTime each frame, so WaitForSeconds counts frames: a
            // 0.5 second wait resumes 30 frames later, however long the frames really take, unlike
            // Unity.
            time += frameTime;
            var over = pointer && pointer.activeInHierarchy && pointer.GetComponent<Collider>() is Collider c && c.enabled ? pointer : null;
            if (hovered != over)
            {
                if (hovered)
                {
                    SendToEnabled(hovered, "OnMouseExit");
                }
                hovered = over;
                if (over)
                {
                    SendToEnabled(over, "OnMouseEnter");
                }
            }
            // Only OnMouseEnter, OnMouseExit and OnMouseDown are sent; Unity also sends
            // OnMouseOver, OnMouseDrag and OnMouseUp, which never reach behaviours here.
            if (mouseDown && over)
            {
                SendToEnabled(over, "OnMouseDown");
            }
            foreach (var b in LiveBehaviours().Where(b => b.awoken && !b.started).ToList())
            {
                if (b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            // Only Update runs each frame; FixedUpdate and LateUpdate, which Unity also calls, are
            // never sent.
            foreach (var b in LiveBehaviours().Where(b => b.started).ToList())
            {
                if (b.isActiveAndEnabled)
                {
                    Send(b, "Update");
                }
            }
            foreach (var routine in coroutines.ToList())
            {
                if (routine.lastFrame != frame && time >= routine.resumeAt - 1e-6)
                {
                    Step(routine);
                }
            }
            foreach (var tick in tickers.ToList())
            {
                if (!tick())
                {
                    tickers.Remove(tick);
                }
            }
            coroutines.RemoveAll(r => r.done);
            mouseDown = false;
            scrollDelta = Vector2.zero;
            touches = new Touch[0];
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        public static void RunSeconds(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / frameTime); i++)
            {
                RunFrame();
            }
        }

        /// <summary>Runs an action as the engine runs a message: an exception is logged, not thrown.</summary>
        public static bool Guard(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                // Only the exception's type name and message are logged, with no stack trace,
                // where Unity logs the whole exception.
                var inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Debug.LogError($"{inner.GetType().Name}: {inner.Message}");
                return false;
            }
        }

        static IEnumerable<Behaviour> LiveBehaviours()
        {
            return objects.ToList().SelectMany(g => g.components.ToList()).OfType<Behaviour>();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (loading)
            {
                built.Add(go);
            }
        }

        internal static void Added(Component component)
        {
            if (loading || component.gameObject.prefab)
            {
                return;
            }
            Fill(component, 0);
            if (component.gameObject.activeInHierarchy)
            {
                Awake(component);
            }
        }

        static void Awake(Component component)
        {
            if (component.awoken || component.destroyed)
            {
                return;
            }
            component.awoken = true;
            Send(component, "Awake");
            if (component is Behaviour b && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                Send(b, "OnEnable");
            }
        }

        static void Wake(GameObject go)
        {
            foreach (var component in go.components.ToList())
            {
                if (!component.awoken)
                {
                    Awake(component);
                }
                else if (component is Behaviour b && b.enabled && !b.destroyed)
                {
                    Send(b, "OnEnable");
                }
            }
        }

        /// <summary>Called when an object has just become active in the hierarchy.</summary>
        internal static void Activate(GameObject go)
        {
            if (loading || go.prefab)
            {
                return;
            }
            Wake(go);
            foreach (var child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    Activate(child.gameObject);
                }
            }
        }

        /// <summary>Called while an object is still active, just before it stops being so.</summary>
        internal static void Deactivate(GameObject go)
        {
            if (go.prefab)
            {
                return;
            }
            foreach (var component in go.components.ToList())
            {
                if (component is Behaviour b && b.awoken && b.enabled && !loading)
                {
                    Send(b, "OnDisable");
                }
                StopCoroutines(component, null);
            }
            foreach (var child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!obj)
            {
                return;
            }
            // Destruction happens within this call, children and single components alike; Unity's
            // Object.Destroy waits until the end of the current frame.
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                foreach (var t in go.GetComponentsInChildren<Transform>(true))
                {
                    t.gameObject.components.Where(c => c.awoken).ToList().ForEach(c => Send(c, "OnDestroy"));
                    t.gameObject.destroyed = true;
                    t.gameObject.components.ForEach(c => c.destroyed = true);
                    objects.Remove(t.gameObject);
                }
                go.transform.SetParent(null);
                return;
            }
            var component = (Component)obj;
            if (component is Behaviour b && b.awoken && b.isActiveAndEnabled)
            {
                Send(b, "OnDisable");
            }
            if (component.awoken)
            {
                Send(component, "OnDestroy");
            }
            StopCoroutines(component, null);
            component.gameObject.components.Remove(component);
            component.destroyed = true;
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var copy = Copy(original, parent, original.name + "(Clone)");
            if (copy.activeInHierarchy)
            {
                Activate(copy);
            }
            return copy;
        }

        /// <summary>Copies an object, its children and their components, field values and all.</summary>
        static GameObject Copy(GameObject original, Transform parent, string name)
        {
            var copy = new GameObject(name);
            copy.active = original.active;
            copy.layer = original.layer;
            if (original.transform is RectTransform)
            {
                copy.AddComponent<RectTransform>();
            }
            var t = copy.transform;
            t.localPosition = original.transform.localPosition;
            t.localRotation = original.transform.localRotation;
            t.localScale = original.transform.localScale;
            t.SetParent(parent);
            copy.components.AddRange(original.components.Skip(1).Select(c => c.CloneFor(copy)));
            foreach (var child in original.transform.children.ToList())
            {
                Copy(child.gameObject, t, child.gameObject.name);
            }
            return copy;
        }

        static void SendToEnabled(GameObject go, string message)
        {
            foreach (var b in go.components.OfType<Behaviour>().Where(b => b.enabled).ToList())
            {
                Send(b, message);
            }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, name)] = method;
            }
            return method;
        }

        /// <summary>Calls a message by name whatever its access; an IEnumerator Start runs as a coroutine.</summary>
        internal static void Send(Component component, string message)
        {
            var method = FindMethod(component.GetType(), message);
            if (method == null)
            {
                return;
            }
            Guard(() =>
            {
                var result = method.Invoke(component, null);
                if (result is IEnumerator routine && component is MonoBehaviour mb)
                {
                    StartCoroutine(mb, routine, message);
                }
            });
        }

        // Serialized fields as Unity's loader leaves them: empty arrays and lists, new events and
        // new [Serializable] values, and so on into [Serializable] elements.
        static void Fill(object target, int depth)
        {
            if (depth > 7)
            {
                return;
            }
            for (var t = target.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Readonly fields pass this check and get filled too, unlike Unity, which
                    // never serializes readonly fields.
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField)) || field.IsNotSerialized)
                    {
                        continue;
                    }
                    var type = field.FieldType;
                    var value = field.GetValue(target);
                    if (value == null)
                    {
                        if (type.IsArray)
                        {
                            value = Array.CreateInstance(type.GetElementType(), 0);
                        }
                        else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) || typeof(Events.UnityEventBase).IsAssignableFrom(type) || IsSerializable(type))
                        {
                            value = Activator.CreateInstance(type);
                        }
                        field.SetValue(target, value);
                    }
                    if (value is IList list && !(value is Object))
                    {
                        foreach (var item in list)
                        {
                            if (item != null && IsSerializable(item.GetType()))
                            {
                                Fill(item, depth + 1);
                            }
                        }
                    }
                    else if (value != null && IsSerializable(type))
                    {
                        Fill(value, depth + 1);
                    }
                }
            }
        }

        static bool IsSerializable(Type type)
        {
            // Structs are left out, so a null list or array inside a [Serializable] struct stays
            // null, though Unity would give it an empty one.
            return type.IsClass && type.IsSerializable && type != typeof(string) && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var coroutine = new Coroutine { owner = owner, name = name };
            coroutine.stack.Push(routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(Component owner, string name)
        {
            foreach (var routine in coroutines.Where(r => r.owner == (object)owner && (name == null || r.name == name)))
            {
                routine.done = true;
            }
        }

        /// <summary>
        /// Runs a coroutine to its next yield: null or any other value waits a frame, WaitForSeconds
        /// its time, and a nested IEnumerator (an Addressables handle too) runs until it ends.
        /// </summary>
        static void Step(Coroutine routine)
        {
            routine.lastFrame = frame;
            while (!routine.done)
            {
                if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy)
                {
                    routine.done = true;
                    return;
                }
                var top = routine.stack.Peek();
                bool more = false;
                if (!Guard(() => more = top.MoveNext()))
                {
                    routine.done = true;
                }
                if (routine.done)
                {
                    return;
                }
                if (!more)
                {
                    routine.stack.Pop();
                    routine.done = routine.stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    routine.stack.Push(nested);
                    continue;
                }
                // A yielded Coroutine is not an IEnumerator, so it resumes the next frame here,
                // where Unity waits until that coroutine has finished.
                routine.resumeAt = top.Current is WaitForSeconds wait ? time + wait.seconds : 0;
                return;
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double resumeAt;
        internal int lastFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
