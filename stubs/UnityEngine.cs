// Stand-in for the Unity engine, which can't be had here: the objects, components and frame loop
// that src/ calls, doing the engine's part that the game rests on. Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public override string ToString() => name;

        // An active copy of a prefab in the scene, its components' fields copied.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Unity copies the whole hierarchy, children included, and also takes a component;
            // here only a GameObject is accepted, its children are not copied, and each component
            // is a shallow field copy.
            var source = (GameObject)original;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            foreach (var c in source.components.Skip(1))
            {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Unity also destroys a component passed to it; here anything but a GameObject is ignored.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is GameObject go)
                Engine.destroys.Add((go, Time.time + t));
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Unity calls OnEnable when an object is activated; here only deactivation calls anything,
        /// namely OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            if (!value && activeInHierarchy)
                Engine.Disable(this);
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T c)
                    return c;
            return default;
        }

        public T[] GetComponentsInChildren<T>() => transform.Walk().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        public void SendMessage(string methodName, object value = null)
        {
            if (!Engine.Send(this, methodName, value))
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Timer { owner = this, method = methodName, at = Time.time + time, repeat = repeatRate });

        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(co);
            Engine.Step(co);
            return co;
        }

        public void StopCoroutine(IEnumerator routine) => Engine.coroutines.RemoveAll(c => c.routine == routine);

        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);

        public static void print(object message) => Console.WriteLine(message);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float until;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public class Transform : Component
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPosition;
        Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void LookAt(Transform target)
        {
            if (target != null)
                LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            var direction = worldPosition - position;
            if (direction.magnitude > 0)
                rotation = Quaternion.LookRotation(direction);
        }

        // The child keeps where it stands in the world; from then on it follows its parent.
        public void SetParent(Transform p)
        {
            var (pos, rot) = (position, rotation);
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = pos;
            rotation = rot;
        }

        internal IEnumerable<Transform> Walk() => children.SelectMany(c => c.Walk()).Prepend(this);
    }

    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Unity's Rigidbody also falls under gravity and collides; here the frame loop only moves
        /// its object by velocity times deltaTime.
        /// </summary>
        public Vector3 velocity;
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool playOnAwake = true;

        public void Play() { }

        public void PlayOneShot(AudioClip clip) { }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Resources
    {
        // The art is missing: a blank placeholder clip named after the path.
        public static Object Load(string path, Type systemTypeInstance) => new AudioClip { name = path };
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values last only for the run; Unity keeps PlayerPrefs on disk, and it also stores floats
        /// and strings.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetInt(string key, int value) => ints[key] = value;

        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class Application
    {
        // The player settings, which the start sets.
        public static string bundleIdentifier, companyName;
        public static bool quitting;

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

        /// <summary>
        /// Unity closes the player; here only the flag is set, and the play loop stops at its next
        /// check.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("Application.Quit: the game quits");
            quitting = true;
        }
    }

    /// <summary>
    /// The engine's frame loop, which the start drives; not part of the engine's own API.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(GameObject target, float at)> destroys = new List<(GameObject, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double clock;
        public static int frameCount;

        internal class Timer
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float at, repeat;
        }

        public static void Frame(float length)
        {
            frameCount++;
            Time.deltaTime = length * Time.timeScale;
            Time.time = (float)(clock += Time.deltaTime);
            // Awake, OnEnable and LateUpdate are never called here, unlike Unity.
            Each("Start", true);
            // FixedUpdate runs exactly once per frame here; Unity runs it on a fixed time step,
            // zero or more times per frame.
            Each("FixedUpdate", false);
            foreach (var body in Active<Rigidbody>().ToList())
                body.transform.position += body.velocity * Time.deltaTime;
            Each("Update", false);

            invokes.RemoveAll(t => t.owner.gameObject.destroyed);
            foreach (var t in invokes.Where(t => Due(t.at)).OrderBy(t => t.at).ToList())
            {
                if (!invokes.Contains(t))
                    continue;
                if (t.repeat > 0)
                    t.at += t.repeat;
                else
                    invokes.Remove(t);
                Call(t.owner, t.method);
            }
            // Unity also stops coroutines when their object is deactivated; here only those of
            // destroyed objects are dropped.
            coroutines.RemoveAll(c => c.owner.gameObject.destroyed);
            foreach (var c in coroutines.Where(c => c.frame < frameCount && Due(c.until)).ToList())
                if (coroutines.Contains(c))
                    Step(c);
            foreach (var d in destroys.Where(d => Due(d.at)).ToList())
            {
                destroys.Remove(d);
                Kill(d.target);
            }
            SceneManagement.SceneManager.EndOfFrame();
        }

        // The components of that type on the active objects of the scene.
        internal static IEnumerable<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());

        static bool Due(float at) => at <= Time.time + 0.001f;

        // Start once on each enabled behaviour of an active object, before its first Update.
        static void Each(string method, bool starting)
        {
            foreach (var b in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
                if (!b.gameObject.destroyed && b.gameObject.activeInHierarchy && b.enabled && b.started != starting)
                {
                    b.started = true;
                    Call(b, method);
                }
        }

        internal static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Console.WriteLine(e); more = false; }
            if (!more)
            {
                coroutines.Remove(c);
                return;
            }
            c.frame = frameCount;
            // Anything yielded but WaitForSeconds resumes at the next frame: Unity resumes
            // WaitForEndOfFrame later in the same frame and waits on an AsyncOperation until it is
            // done.
            c.until = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        // Calls the method of that name, whatever its access, on each component that has one.
        public static bool Send(GameObject target, string method, object value)
        {
            bool found = false;
            foreach (var c in target.components.ToList())
                found |= Call(c, method, value);
            return found;
        }

        static bool Call(object target, string method, object value = null)
        {
            var key = (target.GetType(), method);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var type = key.Item1; m == null && type != null; type = type.BaseType)
                    m = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                methods[key] = m;
            }
            if (m == null)
                return false;
            try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (Exception e) { Console.WriteLine((e as TargetInvocationException)?.InnerException ?? e); }
            return true;
        }

        internal static void Disable(GameObject go)
        {
            foreach (var b in go.GetComponentsInChildren<MonoBehaviour>())
                if (b.enabled && b.gameObject.activeInHierarchy)
                    Call(b, "OnDisable");
        }

        /// <summary>
        /// Unity also calls OnDestroy; here only OnDisable runs, and only when the object is
        /// active.
        /// </summary>
        internal static void Kill(GameObject go)
        {
            if (go.destroyed)
                return;
            if (go.activeInHierarchy)
                Disable(go);
            foreach (var t in go.transform.Walk().ToList())
            {
                t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
            }
            go.transform.parent?.children.Remove(go.transform);
        }
    }
}
