// A stand-in for Unity (UnityEngine), not the engine: only the members that src/ and the example call.
// Engine.Frame runs one frame as Unity's player loop does; Engine.Set sets a field as Unity's scene loading does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Every instance field of each copied component is copied, private and unserialized ones
        /// too, and the copy keeps the original name. Unity copies only serialized fields and adds
        /// (Clone) to the name.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copy = ((original as Component)?.gameObject ?? original as GameObject).Clone(map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (var type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(Engine.Members))
                    {
                        var value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value is Object part && map.TryGetValue(part, out var copied) ? copied : value);
                    }
                }
            }
            copy.transform.parent = parent;
            foreach (var component in map.Values.OfType<Component>())
            {
                component.awoken = true;
                Engine.Call(component, "Awake");
            }
            return (T)map[original];
        }

        /// <summary>
        /// Here Destroy takes effect at once and works only on a GameObject. Unity also destroys a
        /// single component, and does so at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => ((GameObject)obj).Kill();

        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            coroutine.Step();
            Engine.coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => routine.done = true;
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            scene.Add(this);
        }

        /// <summary>
        /// Only sets the flag here, unlike Unity, which also calls OnEnable or OnDisable on the
        /// object's components.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal GameObject Clone(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (var component in components) map[component] = copy.AddComponent(component.GetType());
            foreach (var child in transform.children) child.gameObject.Clone(map).transform.parent = copy.transform;
            return copy;
        }

        internal void Kill()
        {
            destroyed = transform.destroyed = true;
            transform.parent = null;
            foreach (var component in components) component.destroyed = true;
            foreach (var child in transform.children.ToList()) child.gameObject.Kill();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 position;
        public Quaternion rotation = new Quaternion(N.Quaternion.Identity);
        public Vector3 forward => rotation * Vector3.forward;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            var pitch = -MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z));
            rotation = new Quaternion(N.Quaternion.CreateFromYawPitchRoll(MathF.Atan2(d.x, d.z), pitch, 0));
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal N.Vector3 value => new N.Vector3(x, y, z);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.value + b.value);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.value - b.value);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(N.Vector3.Lerp(a.value, b.value, Math.Clamp(t, 0, 1)));
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        private readonly N.Quaternion value;
        internal Quaternion(N.Quaternion value) => this.value = value;
        public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion(N.Quaternion.CreateFromAxisAngle(axis.value, angle * MathF.PI / 180));
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Lerp(a.value, b.value, Math.Clamp(t, 0, 1)));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.value * b.value);
        public static Vector3 operator *(Quaternion q, Vector3 v) => new Vector3(N.Vector3.Transform(v.value, q.value));
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class ScriptableObject : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Camera : Component
    {
        /// <summary>
        /// Here the first active object with a Camera wins, unlike Unity, which looks for an
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => GameObject.scene.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class AudioSource : Component
    {
        private float level = 1;
        public AudioClip clip;
        public float volume { get => level; set => level = Math.Clamp(value, 0, 1); }
        public void Play() => Console.WriteLine($"AudioSource.Play: {clip?.name}");
        public void PlayOneShot(AudioClip clip) => Console.WriteLine($"AudioSource.PlayOneShot: {clip?.name}");
    }

    public class AnimationCurve
    {
        private float timeStart, valueStart, timeEnd, valueEnd;

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve { timeStart = timeStart, valueStart = valueStart, timeEnd = timeEnd, valueEnd = valueEnd };

        public float Evaluate(float time) => valueStart + (valueEnd - valueStart) * Math.Clamp((time - timeStart) / (timeEnd - timeStart), 0, 1);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1080 here, unlike Unity, which gives the real height of the screen or window in
        /// pixels.
        /// </summary>
        public static int height => 1080;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Collision2D(GameObject gameObject) => this.gameObject = gameObject;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Coroutine
    {
        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        private float wait;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            routines.Push(routine);
        }

        internal void Resume()
        {
            if (!owner.gameObject.activeInHierarchy) done = true;
            else if ((wait -= Time.deltaTime) <= 0) Step();
        }

        internal void Step()
        {
            while (!done && routines.Count > 0)
            {
                var routine = routines.Peek();
                if (!routine.MoveNext()) routines.Pop();
                else if (routine.Current is IEnumerator inner) routines.Push(inner);
                else
                {
                    // Any other yielded value, a Coroutine included, only waits one frame here,
                    // unlike Unity, where yielding a Coroutine waits until it has finished.
                    wait = (routine.Current as WaitForSeconds)?.seconds ?? 0;
                    return;
                }
            }
            done = true;
        }
    }

    /// The stand-in's own part: what Unity's player loop and scene loading do.
    public static class Engine
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// One frame: new components' OnValidate and Awake, then Start, then Update, then the coroutines.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            var waiting = coroutines.ToList();
            GameObject.scene.RemoveAll(g => g.destroyed);
            var components = GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();
            foreach (var component in components.Where(c => !c.awoken))
            {
                component.awoken = true;
                Call(component, "OnValidate");
                Call(component, "Awake");
            }
            foreach (var component in components.Where(c => !c.started))
            {
                component.started = true;
                Call(component, "Start");
            }
            foreach (var component in components) Call(component, "Update");
            foreach (var coroutine in waiting) coroutine.Resume();
            coroutines.RemoveAll(c => c.done);
        }

        /// Sets a field, [SerializeField] private ones too, as a scene file holds it.
        public static T Set<T>(this T target, string field, object value)
        {
            for (var type = target.GetType(); ; type = type.BaseType)
            {
                var info = type.GetField(field, Members);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return target;
                }
            }
        }

        internal static void Call(Component component, string method)
        {
            if (!component.gameObject.activeInHierarchy) return;
            for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
            {
                var found = type.GetMethod(method, Members);
                if (found != null)
                {
                    found.Invoke(component, null);
                    return;
                }
            }
        }
    }
}
