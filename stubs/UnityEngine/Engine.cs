// Stand-in for the Unity engine: the frame loop that the host drives, the messages sent to behaviours
// by name, end-of-frame destroys, instantiation and scene loading; with Time, Application, Screen,
// Input, Event and Debug.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool loading, quit;
        internal static string scene, pendingScene;
        // The host's scenes: the builder of a scene by name, null when there is none.
        internal static Func<string, Action> scenes = name => null;

        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Reset()
        {
            Time.time = 0;
            Time.timeScale = 1;
            Screen.fullScreen = false;
            AudioListener.pause = false;
            Input.axes.Clear();
            PlayerPrefs.Reload();
            // Every Reset reseeds Random with the same seed, so each run draws the same numbers;
            // Unity's seed differs from one launch to the next.
            Random.source = new System.Random(1);
            quit = false;
            pendingScene = null;
        }

        // Calls a message by name, private or public, as the engine does; a script's exception is
        // printed and the frame goes on.
        internal static void Send(Component target, string message, object argument = null)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
                methods[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return;
            ParameterInfo[] parameters = method.GetParameters();
            // An animation event hands a method that takes a string (GameAPI.PlaySound) an empty one.
            if (argument is AnimationEvent && parameters.Length == 1 && parameters[0].ParameterType == typeof(string))
                argument = "";
            try
            {
                method.Invoke(target, parameters.Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        internal static void SendToObject(GameObject target, string message, object argument)
        {
            foreach (var c in target.components.ToArray())
                if (c is MonoBehaviour)
                    Send(c, message, argument);
        }

        internal static List<T> All<T>()
        {
            var found = new List<T>();
            foreach (var go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is T t)
                            found.Add(t);
            return found;
        }

        static void Each(string message)
        {
            foreach (var b in All<MonoBehaviour>())
                if (b.started && b.enabled && !b.destroyed)
                    Send(b, message);
        }

        static void StartNew()
        {
            foreach (var b in All<MonoBehaviour>())
                if (!b.started && b.awoken && b.enabled && !b.destroyed)
                {
                    b.started = true;
                    Send(b, "Start");
                }
        }

        internal static void Wake(Component c)
        {
            if (c.awoken || c.destroyed)
                return;
            c.awoken = true;
            if (c is MonoBehaviour)
                Send(c, "Awake");
            else if (c is AudioSource source && source.playOnAwake)
                source.Play();
        }

        // Wakes what is new in an active hierarchy of the scene, once all of it exists.
        internal static void AwakeAll(GameObject go)
        {
            if (loading || !go.inScene || !go.activeInHierarchy)
                return;
            foreach (var c in go.components.ToArray())
                Wake(c);
            foreach (Transform child in go.transform)
                AwakeAll(child.gameObject);
        }

        internal static void Frame()
        {
            // Each frame lasts a fixed 0.02 s, scaled by timeScale, and FixedUpdate runs exactly
            // once per frame with that same step. Unity's frame time varies, and it may run
            // FixedUpdate zero or several times in one frame.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            StartNew();
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            StartNew();
            Each("Update");
            RunCoroutines();
            foreach (var animator in All<Animator>())
                if (animator.enabled)
                    animator.Tick(Time.deltaTime);
            Each("LateUpdate");
            EndFrame();
        }

        // An input event from the host goes to every OnGUI.
        internal static void Gui(Event e)
        {
            Event.current = e;
            Each("OnGUI");
        }

        // A yielded WWW is waited for; anything else waits one frame. Routines end with their behaviour.
        static void RunCoroutines()
        {
            foreach (var b in All<MonoBehaviour>())
                foreach (var routine in b.routines.ToArray())
                {
                    if (b.destroyed)
                        break;
                    (routine.Current as WWW)?.Wait();
                    if (!routine.MoveNext())
                        b.routines.Remove(routine);
                }
        }

        internal static void Destroy(Object obj)
        {
            if (obj)
                doomed.Add(obj);
        }

        internal static void EndFrame()
        {
            while (doomed.Count > 0 || pendingScene != null)
            {
                while (doomed.Count > 0)
                {
                    Object obj = doomed[0];
                    doomed.RemoveAt(0);
                    Remove(obj);
                }
                if (pendingScene != null)
                    Load();
            }
        }

        static void Remove(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform)
                    Remove(child.gameObject);
                foreach (var c in go.components.ToArray())
                    Remove(c);
                go.transform.SetParent(null, false);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                if (c is MonoBehaviour && c.awoken)
                    Send(c, "OnDestroy");
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        // The old scene goes, with its OnDestroy calls, then the new one is built and woken.
        static void Load()
        {
            string name = pendingScene;
            pendingScene = null;
            Action build = scenes(name);
            if (build == null)
            {
                Console.WriteLine("Level '" + name + "' couldn't be loaded: the host has no such scene");
                return;
            }
            foreach (var go in objects.ToArray())
                if (go.transform.parent is null)
                    Remove(go);
            Physics.touching.Clear();
            scene = name;
            loading = true;
            build();
            loading = false;
            foreach (var go in objects.ToArray())
                if (go.transform.parent is null)
                    AwakeAll(go);
        }

        // Copies a game object's hierarchy (or a component's, returning the copied component), with
        // each component's fields and the references inside the hierarchy pointed at the copies.
        internal static Object Clone(Object original, (Vector3 position, Quaternion rotation)? pose)
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is Component component)
            {
                var copy = (GameObject)Clone(component.gameObject, pose);
                return copy.components[component.gameObject.components.IndexOf(component)];
            }
            if (!(original is GameObject template))
            {
                Object copy = original.Copy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(template, null, map);
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            root.name = template.name + "(Clone)";
            if (pose.HasValue)
            {
                root.transform.position = pose.Value.position;
                root.transform.rotation = pose.Value.rotation;
            }
            AwakeAll(root);
            return root;
        }

        static GameObject CopyTree(GameObject from, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(from.name) { tag = from.tag, activeSelf = from.activeSelf };
            copy.transform.localPosition = from.transform.localPosition;
            copy.transform.localRotation = from.transform.localRotation;
            copy.transform.SetParent(parent, false);
            map[from] = copy;
            map[from.transform] = copy.transform;
            foreach (var c in from.components)
                if (!(c is Transform))
                {
                    var made = (Component)Activator.CreateInstance(c.GetType(), true);
                    made.gameObject = copy;
                    copy.components.Add(made);
                    map[c] = made;
                }
            foreach (Transform child in from.transform)
                CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field is copied, private ones included, unless it is readonly
                    // or marked NonSerialized. Unity's Instantiate copies only serialized fields,
                    // so private fields without SerializeField start fresh in its copies.
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false))
                        continue;
                    object value = field.GetValue(from);
                    if (value is Object obj && map.TryGetValue(obj, out Object mapped))
                        value = mapped;
                    else if (value is Object[] array)
                    {
                        var copied = (Object[])array.Clone();
                        for (int i = 0; i < copied.Length; i++)
                            if (!(copied[i] is null) && map.TryGetValue(copied[i], out mapped))
                                copied[i] = mapped;
                        value = copied;
                    }
                    // A reference value that is neither an Object nor an Object array, such as a
                    // list, ends up shared by the original and the copy, whereas Unity deep-copies
                    // the fields it serializes.
                    field.SetValue(to, value);
                }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Application
    {
        // The host loads the scene at the end of the frame.
        public static void LoadLevel(string name) => Engine.pendingScene = name;

        /// <summary>
        /// Only prints the URL; Unity opens it in the default browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

        /// <summary>
        /// Only sets the flag that the host's command and wait loops check; Unity's Quit closes the
        /// player.
        /// </summary>
        public static void Quit() => Engine.quit = true;
    }

    public static class Screen
    {
        public static bool fullScreen;
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// An axis the host never set reads 0, and values come back exactly as typed, with no
        /// smoothing. Unity throws an ArgumentException for an axis not set up in its input
        /// manager.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    }

    public enum EventType { MouseDown, KeyDown }

    public class Event
    {
        public static Event current;

        public EventType type;
        public char character;
        public int button;

        public bool isKey => type == EventType.KeyDown;
        public bool isMouse => type == EventType.MouseDown;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        // Nothing is drawn in this stand-in.
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
