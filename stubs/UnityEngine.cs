// Stand-in for the Unity engine: only the members that src/ calls, plus Engine, the player loop
// that runs the scripts' lifecycle at 50 frames a second. No rendering, physics or assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        // Carried out at the end of the frame.
        public static void Destroy(Object o) { Engine.destroys.Add(o); }

        /// <summary>
        /// Fields are copied shallowly, so a reference in a script of the copy still points at the
        /// original object or its children, unlike Unity, which redirects references inside the
        /// cloned hierarchy to the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = original.Clone();
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (Engine.running) Engine.WakeTree(copy);
            return copy;
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            if (c is Behaviour b) b.awoken = b.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Returns nothing here, while Unity returns a Coroutine that another coroutine can yield
        /// to wait for it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        Transform own;
        // As in Unity, a destroyed object's transform can't be read.
        public Transform transform { get => destroyed ? throw new MissingReferenceException(name + " has been destroyed") : own; set => own = value; }
        public GameObject gameObject => this;
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
            foreach (var type in types.Where(t => t != typeof(RectTransform))) AddComponent(type);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            // Deactivating calls no OnDisable here, unlike Unity; it only stops coroutines whose
            // owners are no longer active in the hierarchy.
            if (!Engine.running || was == activeInHierarchy) return;
            if (value) Engine.WakeTree(this);
            else Engine.StopInactiveCoroutines();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (Engine.running && activeInHierarchy) Engine.Wake(c);
            return c;
        }

        // Calls the method on each component that has it, private ones too.
        public void SendMessage(string methodName)
        {
            // A method no component has is skipped silently, while Unity by default logs an error
            // that the message had no receiver.
            foreach (var c in components.ToList()) Engine.Call(c, methodName);
        }

        static IEnumerable<GameObject> Live => Engine.objects.Where(g => g.activeInHierarchy);
        public static GameObject Find(string name) => Live.FirstOrDefault(g => g.name == name);
        /// <summary>
        /// A tag that was never defined just gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Live.FirstOrDefault(g => g.tag == tag);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Live.Where(g => g.tag == tag).ToArray();

        internal GameObject Clone()
        {
            var g = (GameObject)MemberwiseClone();
            g.components = components.Select(c => c.Copy(g)).ToList();
            g.transform = (Transform)g.components[0];
            g.transform.parentTransform = null;
            g.transform.children = new List<Transform>();
            Engine.objects.Add(g);
            foreach (var child in transform.children) child.gameObject.Clone().transform.SetParent(g.transform, false);
            return g;
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Vector3 angles;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        // A child's position is its parent's position plus its local position.
        public Vector3 position
        {
            // Parent rotation and scale are ignored, unlike Unity, where the local position is
            // rotated and scaled by the parent before it is added.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
        public Vector3 eulerAngles
        {
            get => angles;
            set => angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }
        /// <summary>
        /// This is the object's own rotation even under a rotated parent, whereas Unity's rotation
        /// is in world space.
        /// </summary>
        public Quaternion rotation { get => new Quaternion { eulerAngles = angles }; set => eulerAngles = value.eulerAngles; }
        public Transform parent => parentTransform;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var keep = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = keep;
        }

        public void LookAt(Transform target)
        {
            var d = target.position - position;
            double flat = Math.Sqrt(d.x * d.x + d.z * d.z);
            eulerAngles = new Vector3((float)(-Math.Atan2(d.y, flat) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
        }

        static float Wrap(float degrees) => ((degrees % 360) + 360) % 360;
    }

    public class RectTransform : Transform { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        public static Vector3 MoveTowards(Vector3 from, Vector3 to, float step)
        {
            float left = Distance(from, to);
            return left <= step ? to : from + (to - from) * (step / left);
        }
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
    }

    // Kept as Euler angles, applied in Unity's order: Z, then X, then Y.
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = q.eulerAngles * (float)(Math.PI / 180);
            float x = v.x * MathF.Cos(r.z) - v.y * MathF.Sin(r.z), y = v.x * MathF.Sin(r.z) + v.y * MathF.Cos(r.z), z = v.z;
            float y2 = y * MathF.Cos(r.x) - z * MathF.Sin(r.x), z2 = y * MathF.Sin(r.x) + z * MathF.Cos(r.x);
            return new Vector3(x * MathF.Cos(r.y) + z2 * MathF.Sin(r.y), y2, z2 * MathF.Cos(r.y) - x * MathF.Sin(r.y));
        }
        public override string ToString() => eulerAngles.ToString();
    }

    public class Collider : Component { }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        // The sum of the forces applied, in world space.
        public Vector3 force;
        /// <summary>
        /// Only the sum is kept: nothing moves the body, and a kinematic one still adds up force,
        /// while Unity moves a dynamic body and ignores forces on a kinematic one.
        /// </summary>
        public void AddRelativeForce(Vector3 relativeForce) { force = force + transform.rotation * relativeForce; }
    }

    public class Animation : Behaviour
    {
        public string playing;
        /// <summary>
        /// The name is only recorded, so IsPlaying stays true until another clip or Stop, rather
        /// than ending with the clip as in Unity, and an unknown clip name raises no error.
        /// </summary>
        public void CrossFade(string clip) { playing = clip; }
        public bool IsPlaying(string clip) => playing == clip;
        public void Stop() { playing = null; }
    }

    public class Animator : Behaviour { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() { Console.WriteLine(gameObject.name + " plays " + clip?.name); }
        public void PlayOneShot(AudioClip oneShot) { Console.WriteLine(gameObject.name + " plays " + oneShot?.name); }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        bool stopped, hasPath;
        Vector3 target;

        public Vector3 destination { get => target; set { target = value; hasPath = true; } }
        // The straight distance left.
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, target) : 0;
        public void Stop(bool stopUpdates) { stopped = true; }

        void Update()
        {
            // Moves straight at full speed with no navmesh, acceleration or stoppingDistance,
            // unlike Unity's agent; once Stop is called it never moves again.
            if (hasPath && !stopped) transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
    }

    public static class Random
    {
        internal static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 here; Unity gives the real screen or window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void Save() { }
    }

    public static class Application
    {
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }

    public class Sprite : Object { }

    /// <summary>
    /// The player loop, which Unity runs and the example and the tests call: 50 frames a second, each
    /// with Awake and OnEnable, Start, FixedUpdate, Update, the coroutines, LateUpdate, then the Destroys.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroys = new List<Object>();
        internal static bool running;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double now;
        static int frame;

        class Routine { public MonoBehaviour owner; public IEnumerator body; public double until; public int frame; }

        // Clears the scene, the coroutines, Time and PlayerPrefs, and seeds Random for a repeatable run.
        public static void Reset()
        {
            objects.Clear(); destroys.Clear(); routines.Clear(); PlayerPrefs.ints.Clear();
            Random.random = new System.Random(0);
            running = false; now = 0; frame = 0;
            Time.timeScale = 1; Time.deltaTime = 0;
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds * 50); n > 0; n--) Frame();
        }

        static void Frame()
        {
            running = true;
            frame++;
            Time.deltaTime = 0.02f * Time.timeScale;
            now += Time.deltaTime;
            foreach (var b in Live()) if (!b.awoken && b.gameObject.activeInHierarchy) Wake(b);
            foreach (var b in Live()) if (b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
            Each("FixedUpdate");
            Each("Update");
            foreach (var r in routines.ToList())
                if (routines.Contains(r) && r.frame < frame && now >= r.until - 1e-5) Step(r);
            Each("LateUpdate");
            foreach (var o in destroys.ToList()) Remove(o);
            destroys.Clear();
        }

        static List<Behaviour> Live() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).ToList();

        static void Each(string method)
        {
            foreach (var b in Live()) if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, method);
        }

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled) Call(b, "OnEnable");
        }

        internal static void WakeTree(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (var c in g.components.ToList()) Wake(c);
            foreach (var child in g.transform.children.ToList()) WakeTree(child.gameObject);
        }

        // Lifecycle and event methods are called even when private; as in Unity, an exception is
        // printed and the frame goes on.
        internal static void Call(object target, string method)
        {
            var key = (target.GetType(), method);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try { m?.Invoke(target, null); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        // Runs to the next yield: WaitForSeconds counts scaled time, anything else waits a frame.
        static void Step(Routine r)
        {
            if (!r.body.MoveNext()) { routines.Remove(r); return; }
            r.frame = frame;
            // A yielded IEnumerator is not run as a nested coroutine as in Unity; it only waits
            // one frame, like null.
            r.until = r.body.Current is WaitForSeconds w ? now + w.seconds : 0;
        }

        internal static void StopInactiveCoroutines() { routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy); }

        static void Remove(Object o)
        {
            if (o is GameObject g)
            {
                g.transform.parent?.children.Remove(g.transform);
                foreach (var t in Tree(g))
                {
                    t.destroyed = true;
                    objects.Remove(t);
                    foreach (var c in t.components) c.destroyed = true;
                }
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            routines.RemoveAll(r => r.owner.destroyed);
        }

        static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.SelectMany(t => Tree(t.gameObject)));
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour { public bool interactable = true; }
    public class Text : Behaviour { public string text; }
    public class Image : Behaviour { public Sprite sprite; }

    public class Slider : Behaviour
    {
        float current;
        public float maxValue = 1;
        public float value { get => current; set => current = Math.Clamp(value, 0, maxValue); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
}

namespace UnityEngine.SceneManagement
{
    // No scene files exist: each load prints what was asked.
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Console.WriteLine("LoadScene " + sceneBuildIndex); }
        public static void LoadSceneAsync(string sceneName) { Console.WriteLine("LoadSceneAsync " + sceneName); }
    }
}
