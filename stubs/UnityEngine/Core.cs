// Stand-in for the Unity engine: objects, components, the scene and the frame loop, plainly, with
// only the members that the game's scripts and the example call. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = Engine.CloneHierarchy(original, null, map);
            // Every field declared below Component is copied here, private and unserialized ones
            // included, while Unity's Instantiate copies only serialized fields and leaves the
            // rest at their defaults.
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                Engine.CopyFields(pair.Key, pair.Value, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Awaken(copy);
            return copy;
        }

        // Destroyed at the end of the frame, as Unity does.
        public static void Destroy(Object obj)
        {
            if (obj != null) Engine.destroyQueue.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Turning an object off sends no OnDisable in this stub, unlike Unity; only a change from
        /// inactive to active sends messages, Awake and then OnEnable.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy && !Engine.loading) Engine.Awaken(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.gameObject = this;
            components.Add(c);
            if (transform != null && !Engine.loading && activeInHierarchy) Engine.Awaken(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        /// <summary>Like the engine, looks on active objects only unless told to include inactive ones.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T found = includeInactive || activeInHierarchy ? GetComponent<T>() : default(T);
            foreach (Transform child in transform.children)
            {
                if (found != null) break;
                found = child.gameObject.GetComponentInChildren<T>(includeInactive);
            }
            return found;
        }

        /// <summary>The active object at a path of names from a root, such as "Canvas/MainScreen/Play".</summary>
        public static GameObject Find(string path)
        {
            string[] names = path.Split(new[] { '/' }, 2);
            // A single name is looked for among root objects only, while Unity's GameObject.Find,
            // given a name without a slash, searches the whole hierarchy.
            GameObject root = Engine.objects.FirstOrDefault(o => o.transform.parent == null && o.name == names[0] && o.activeInHierarchy);
            Transform found = root == null || names.Length == 1 ? root?.transform : root.transform.Find(names[1]);
            return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }

        public void SendMessage(string methodName)
        {
            // A method that no component has is passed over silently, while Unity's SendMessage by
            // default reports an error when nothing receives it.
            foreach (var c in components.ToArray()) Engine.Send(c, methodName);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub: setting it sends neither OnEnable nor OnDisable, unlike
        /// Unity's enabled property, which sends them.
        /// </summary>
        public bool enabled = true;
        internal bool awake, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }

        public void StartCoroutine(string methodName)
        {
            var routine = (IEnumerator)GetType().GetMethod(methodName, Engine.Flags, null, Type.EmptyTypes, null).Invoke(this, null);
            Engine.coroutines.Add(new Engine.Coroutine { owner = this, routine = routine });
            Engine.Advance(Engine.coroutines.Last());
        }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : Quaternion.Euler(0, 0, parent.rotation.angle + localRotation.angle); }
            set { localRotation = parent == null ? value : Quaternion.Euler(0, 0, value.angle - parent.rotation.angle); }
        }

        public Vector3 position
        {
            // The parent's scale plays no part in the world position here, whereas Unity scales
            // the local position by the parent's scale.
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Euler(0, 0, -parent.rotation.angle) * (value - parent.position); }
        }

        /// <summary>
        /// Only the z angle is used and x and y are ignored, while Unity's Rotate turns about all
        /// three axes.
        /// </summary>
        public void Rotate(float x, float y, float z) { localRotation = Quaternion.Euler(0, 0, localRotation.angle + z); }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Write("log: " + message); }
    }
}

/// <summary>
/// The host's side of the engine stand-in: the loaded objects, the registered scenes, the frame
/// step, the input fed for one frame and the output that the device's stand-ins write to.
/// </summary>
public static class Engine
{
    internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    internal static readonly List<UnityEngine.GameObject> objects = new List<UnityEngine.GameObject>();
    internal static readonly List<UnityEngine.Object> destroyQueue = new List<UnityEngine.Object>();
    internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
    internal static readonly List<Action> nextFrame = new List<Action>();
    internal static readonly HashSet<UnityEngine.KeyCode> keysDown = new HashSet<UnityEngine.KeyCode>();
    internal static bool loading;
    private static int? sceneToLoad;

    public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
    public static TextWriter Out = Console.Out;
    public static bool quit;

    internal class Coroutine
    {
        public UnityEngine.MonoBehaviour owner;
        public IEnumerator routine;
        public float wait;
        public bool done;
    }

    public static void Write(string line) { Out.WriteLine(line); }

    internal static int launches;

    public static void LoadScene(int index) { sceneToLoad = index; }

    /// <summary>Starts the program afresh: an empty world, and the scene at that build index on the next frame.</summary>
    public static void Launch(int scene)
    {
        launches++;
        foreach (var o in objects.ToArray()) Remove(o);
        destroyQueue.Clear();
        coroutines.Clear();
        nextFrame.Clear();
        keysDown.Clear();
        quit = false;
        LoadScene(scene);
    }

    /// <summary>Takes a scene's object out of the world, to be used as a prefab by Instantiate.</summary>
    public static UnityEngine.GameObject Prefab(UnityEngine.GameObject prefab)
    {
        foreach (var o in Tree(prefab)) objects.Remove(o);
        return prefab;
    }

    public static void KeyDown(UnityEngine.KeyCode key) { keysDown.Add(key); }

    /// <summary>One frame of the given length: scene load, Start, physics, Update, coroutines, then the frame's destroys.</summary>
    public static void Step(float deltaTime)
    {
        if (sceneToLoad.HasValue)
        {
            int index = sceneToLoad.Value;
            sceneToLoad = null;
            foreach (var o in objects.ToArray()) Remove(o);
            coroutines.Clear();
            nextFrame.Clear();
            loading = true;
            scenes[index]();
            loading = false;
            foreach (var o in objects.Where(o => o.transform.parent == null).ToArray()) Awaken(o);
        }
        UnityEngine.Time.deltaTime = deltaTime;
        var pending = nextFrame.ToArray();
        nextFrame.Clear();
        foreach (var action in pending) action();
        foreach (var b in Running()) if (!b.started) { b.started = true; Send(b, "Start"); }
        // Physics runs once per frame with that frame's length, while Unity steps it at a fixed
        // timestep, which can be several times or not at all in one frame.
        UnityEngine.Physics2D.Step(deltaTime);
        foreach (var b in Running()) if (b.started) Send(b, "Update");
        foreach (var c in coroutines.ToArray())
        {
            if (c.owner == null || !c.owner.gameObject.activeInHierarchy) c.done = true;
            else if ((c.wait -= deltaTime) <= 0) Advance(c);
        }
        coroutines.RemoveAll(c => c.done);
        keysDown.Clear();
        EndFrame();
    }

    /// <summary>Carries out the destroys asked for since the last frame.</summary>
    public static void EndFrame()
    {
        var queue = destroyQueue.ToArray();
        destroyQueue.Clear();
        foreach (var o in queue)
        {
            if (o is UnityEngine.GameObject go) Remove(go);
            else if (o is UnityEngine.Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
        }
    }

    internal static void Advance(Coroutine c)
    {
        if (c.routine.MoveNext()) c.wait = c.routine.Current is UnityEngine.WaitForSeconds w ? w.seconds : 0;
        else c.done = true;
    }

    private static IEnumerable<UnityEngine.Behaviour> Running()
    {
        return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<UnityEngine.Behaviour>()
            .Where(b => b.enabled).ToArray().Where(b => !b.destroyed && b.gameObject.activeInHierarchy);
    }

    internal static IEnumerable<UnityEngine.GameObject> Tree(UnityEngine.GameObject root)
    {
        yield return root;
        foreach (var child in root.transform.children.ToArray())
            foreach (var o in Tree(child.gameObject)) yield return o;
    }

    /// <summary>
    /// Neither here nor for a component destroyed in EndFrame is OnDisable or OnDestroy sent,
    /// unlike Unity, which sends both before the object goes.
    /// </summary>
    private static void Remove(UnityEngine.GameObject root)
    {
        if (root.transform.parent != null && !root.transform.parent.destroyed) root.transform.parent.children.Remove(root.transform);
        foreach (var o in Tree(root).ToArray())
        {
            o.destroyed = true;
            foreach (var c in o.components) c.destroyed = true;
            objects.Remove(o);
        }
    }

    /// <summary>Awake, then OnEnable, for the active behaviours of an object that has just become active.</summary>
    internal static void Awaken(UnityEngine.GameObject root)
    {
        foreach (var o in Tree(root).Where(o => o.activeInHierarchy).ToArray())
            foreach (var c in o.components.ToArray()) Awaken(c);
    }

    internal static void Awaken(UnityEngine.Component c)
    {
        if (!(c is UnityEngine.Behaviour b)) return;
        if (!b.awake) { b.awake = true; Send(b, "Awake"); }
        if (b.enabled) Send(b, "OnEnable");
    }

    /// <summary>Calls a message method, private ones too, with the argument where it takes one.</summary>
    internal static void Send(UnityEngine.Component target, string method, object argument = null)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethods(Flags | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
            if (m == null) continue;
            m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { argument });
            return;
        }
    }

    internal static UnityEngine.GameObject CloneHierarchy(UnityEngine.GameObject original, UnityEngine.Transform parent, Dictionary<object, object> map)
    {
        var copy = new UnityEngine.GameObject(original.name + (parent == null ? "(Clone)" : "")) { tag = original.tag, active = original.active };
        map[original] = copy;
        map[original.transform] = copy.transform;
        copy.transform.parent = parent;
        copy.transform.localPosition = original.transform.localPosition;
        copy.transform.localRotation = original.transform.localRotation;
        copy.transform.localScale = original.transform.localScale;
        foreach (var c in original.components.Where(c => !(c is UnityEngine.Transform)))
        {
            var added = (UnityEngine.Component)Activator.CreateInstance(c.GetType());
            added.gameObject = copy;
            copy.components.Add(added);
            map[c] = added;
        }
        foreach (UnityEngine.Transform child in original.transform) CloneHierarchy(child.gameObject, copy.transform, map);
        return copy;
    }

    /// <summary>Copies a component's fields; lists and arrays get their own copy, and references into the prefab point at the copy.</summary>
    internal static void CopyFields(object from, object to, Dictionary<object, object> map)
    {
        Func<object, object> remap = v => v != null && map.TryGetValue(v, out object m) ? m : v;
        for (Type t = from.GetType(); t != typeof(UnityEngine.Component); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(Flags | BindingFlags.DeclaredOnly))
            {
                object value = f.GetValue(from);
                if (value is Array array)
                {
                    var copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(remap(copy.GetValue(i)), i);
                    value = copy;
                }
                else if (value is IList list && value.GetType().IsGenericType)
                {
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copy.Add(remap(item));
                    value = copy;
                }
                f.SetValue(to, remap(value));
            }
    }
}
