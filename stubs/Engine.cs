// Stand-in for the Unity engine's core (not the engine itself): objects, components, scenes, the
// frame loop, time, input and PlayerPrefs, written from the game's scripts' calls. Engine holds the
// few hooks that the start (example/) and the tests use to drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }

        // True only while the object exists: null and destroyed objects test false.
        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copy = source.Copy(parent);
            Engine.Wake(copy);
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
        }

        /// <summary>
        /// The object is removed at once here, whereas Unity delays destruction until after the
        /// current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            (obj as GameObject)?.Remove();
            obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

        public static T FindObjectOfType<T>() where T : Component =>
            Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // A RectTransform among the types makes this a UI object; the other types are added as components.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            Engine.objects.Add(this);
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                Attach((Component)Activator.CreateInstance(type));
            Engine.Wake(this);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = Attach(new T());
            Engine.Wake(this);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal IEnumerable<T> InChildren<T>(bool includeInactive) =>
            (includeInactive || activeInHierarchy ? components.OfType<T>() : Enumerable.Empty<T>())
            .Concat(transform.children.SelectMany(c => c.gameObject.InChildren<T>(includeInactive)));

        internal void Send(string message)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToArray()) b.Send(message);
        }

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name, transform.GetType()) { activeSelf = activeSelf };
            copy.transform.position = transform.position;
            copy.transform.localScale = transform.localScale;
            copy.transform.forward = transform.forward;
            copy.transform.parent = parent;
            foreach (var c in components) copy.Attach(c.Clone());
            foreach (var child in transform.children.ToArray()) child.gameObject.Copy(copy.transform);
            return copy;
        }

        internal void Remove()
        {
            foreach (var child in transform.children.ToArray()) child.gameObject.Remove();
            transform.parent = null;
            destroyed = transform.destroyed = true;
            foreach (var c in components) c.destroyed = true;
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.InChildren<T>(false).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component => gameObject.InChildren<T>(includeInactive).ToArray();
        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    // Positions are world positions: children do not follow their parents in this stand-in.
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 forward = new Vector3(0, 0, 1);
        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 point) => forward = (point - position).normalized;
    }

    public class RectTransform : Transform { }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public static void print(object message) => Console.WriteLine(message);

        // Runs the named method after time scaled seconds.
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Engine.routines.Add((this, routine));
        }

        internal void Send(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(this, null);

        internal override Component Clone()
        {
            var copy = (MonoBehaviour)base.Clone();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    // The host's hooks: scenes in build order, the frame, and whether the program still runs.
    public static class Engine
    {
        /// <summary>
        /// Each frame adds a fixed 0.1 seconds here, where Unity's frame time varies.
        /// </summary>
        public const float step = 0.1f;
        public static bool running = true;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static bool building;
        internal static AsyncOperation loading;
        internal static int loadedLevel;

        // Ends every object, kept ones too, and forgets the scenes: a new run of the program.
        public static void Reset()
        {
            foreach (var g in objects.ToArray()) g.Remove();
            scenes.Clear();
            invokes.Clear();
            routines.Clear();
            loading = null;
            running = true;
            Time.timeScale = 1;
            Input.keysUp.Clear();
        }

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        internal static int IndexOf(string name) => scenes.FindIndex(s => s.name == name);

        internal static void Load(int index)
        {
            foreach (var g in objects.ToArray()) if (!g.kept) g.Remove();
            loadedLevel = index;
            loading = null;
            building = true;
            scenes[index].build();
            building = false;
            foreach (var g in objects.ToArray()) Wake(g);
        }

        // Awake on the components of an active object that have not woken yet, and on its children.
        internal static void Wake(GameObject g)
        {
            if (building || !g.activeInHierarchy) return;
            foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
                if (!b.awoken) { b.awoken = true; b.Send("Awake"); }
            foreach (var child in g.transform.children.ToArray()) Wake(child.gameObject);
        }

        static IEnumerable<MonoBehaviour> Live() =>
            objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()).Where(b => b && b.awoken && b.gameObject.activeInHierarchy);

        public static void Frame()
        {
            Time.unscaledTime += step;
            Time.time += step * Time.timeScale;
            foreach (var b in Live()) if (!b.started) { b.started = true; b.Send("Start"); }
            foreach (var b in Live()) if (b.started) b.Send("Update");
            foreach (var b in Live()) if (b.started) b.Send("LateUpdate");
            foreach (var i in invokes.ToArray())
                if (i.at <= Time.time) { invokes.Remove(i); if (i.owner) i.owner.Send(i.method); }
            // Only a yielded WaitForSecondsRealtime makes a routine wait here; any other yielded
            // value resumes it the next frame. A routine whose owner is inactive but not destroyed
            // keeps running, whereas Unity stops coroutines when their object is deactivated.
            foreach (var r in routines.ToArray())
                if (!r.owner || !(r.routine.Current is WaitForSecondsRealtime w && w.keepWaiting) && !r.routine.MoveNext()) routines.Remove(r);
            loading?.Step();
            Input.keysUp.Clear();
        }
    }

    public class AsyncOperation
    {
        internal int scene;
        public float progress;
        public bool allowSceneActivation = true;

        // Climbs to 0.9, and the scene switches as soon as it is there while activation is allowed.
        internal void Step()
        {
            // Progress climbs a fixed 0.15 a frame here instead of following real loading.
            progress = Math.Min(0.9f, progress + 0.15f);
            if (progress >= 0.9f && allowSceneActivation) { progress = 1; Engine.Load(scene); }
        }
    }

    public class WaitForSecondsRealtime
    {
        readonly float end;
        public WaitForSecondsRealtime(float time) => end = Time.unscaledTime + time;
        public bool keepWaiting => Time.unscaledTime < end;
    }

    public static class Time
    {
        public static float timeScale = 1, time, unscaledTime;
    }

    public static class Application
    {
        public static int loadedLevel => Engine.loadedLevel;
        public static void Quit() { Console.WriteLine("Application quit."); Engine.running = false; }
        /// <summary>
        /// The URL is only printed here; Unity passes it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
        public static void LoadLevel(string name) => Engine.Load(Engine.IndexOf(name));
        public static void LoadLevel(int index) => Engine.Load(index);
        public static AsyncOperation LoadLevelAsync(string name) => Engine.loading = new AsyncOperation { scene = Engine.IndexOf(name) };
    }

    public enum KeyCode { Escape, P, I }

    // The host puts the keys released in the next frame in keysUp, sets mousePosition, and presses
    // or releases the mouse on an object; only an object with a collider takes the press.
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        static GameObject pressed;
        /// <summary>
        /// GetKey is true here only in the frame the key is listed as released, like GetKeyUp; in
        /// Unity it is true on every frame the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => keysUp.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        public static void Press(GameObject target)
        {
            if (!target.GetComponent<BoxCollider>()) return;
            pressed = target;
            target.Send("OnMouseDown");
        }

        public static GameObject Release()
        {
            var released = pressed;
            if (released) released.Send("OnMouseUp");
            pressed = null;
            return released;
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetInt(string key, int value) => values[key] = value;
        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static void SetString(string key, string value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
        public static void Save() { }
    }
}
