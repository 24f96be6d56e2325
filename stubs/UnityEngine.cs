// Stand-in for the Unity engine's core (UnityEngine): objects and components, the messages Unity sends,
// the frame loop the host steps, maths, input, physics sweeps, animation and sound state. It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// There is no overloaded == here, so an object whose scene was unloaded still compares unequal
    /// to null, while in Unity a destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        public string name;

        /// <summary>
        /// Here this makes a shallow copy that is not added to the loop and gets no messages,
        /// whereas Unity clones the whole object with its components into the scene.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)original.MemberwiseClone();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            PlayerLoop.Components.Where(c => c.gameObject.activeInHierarchy).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool m_active = true;
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => m_active;
        public bool activeInHierarchy => m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            PlayerLoop.Components.Add(component);
            PlayerLoop.Refresh();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            m_active = value;
            PlayerLoop.Refresh();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }
    }

    public class Behaviour : Component
    {
        private bool m_enabled = true;

        public bool enabled
        {
            get => m_enabled;
            set
            {
                m_enabled = value;
                PlayerLoop.Refresh();
            }
        }

        internal bool isActiveAndEnabled => m_enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;

        public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);
    }

    /// <summary>Position and facing on the ground; a parent only for being active.</summary>
    public class Transform : Component
    {
        private Vector3 m_forward = Vector3.forward;

        public Vector3 position { get; set; }
        public Transform parent { get; private set; }

        public Vector3 forward
        {
            get => m_forward;
            set
            {
                if (value.magnitude > 0f)
                    m_forward = value.normalized;
            }
        }

        public Vector3 TransformDirection(Vector3 direction) =>
            new Vector3(m_forward.z, 0f, -m_forward.x) * direction.x + new Vector3(0f, direction.y, 0f) + m_forward * direction.z;

        public void SetParent(Transform parent) => this.parent = parent;
    }

    /// <summary>The host's frame step: Starts, Updates, coroutines, navigation, LateUpdates.</summary>
    public static class PlayerLoop
    {
        internal static readonly List<Component> Components = new List<Component>();
        internal static bool Building;
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();

        public static void Step(float deltaTime)
        {
            SceneManagement.SceneManager.LoadPending();
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var behaviour in Live().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var behaviour in Live().Where(b => b.started))
                Send(behaviour, "Update");
            // A coroutine whose owner is disabled or inactive is only held back here, and it goes
            // on once the owner is live again. Unity keeps running it when just the behaviour is
            // disabled, and stops it when the object is deactivated.
            foreach (var coroutine in s_coroutines.ToArray().Where(c => c.owner.isActiveAndEnabled && Time.time >= c.resumeAt))
                Resume(coroutine);
            foreach (var agent in Object.FindObjectsOfType<AI.NavMeshAgent>())
                agent.Move(deltaTime);
            foreach (var behaviour in Live().Where(b => b.started))
                Send(behaviour, "LateUpdate");
        }

        static IEnumerable<MonoBehaviour> Live() => Components.ToArray().OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled);

        /// <summary>Sends Awake, OnEnable and OnDisable to what became active, enabled or not.</summary>
        internal static void Refresh()
        {
            // While a scene is being built, AddComponent, SetActive and enabled send nothing here,
            // whereas Unity's AddComponent runs Awake and OnEnable at once.
            if (Building)
                return;
            foreach (var behaviour in Components.ToArray().OfType<MonoBehaviour>())
            {
                if (!behaviour.awoken && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
                if (behaviour.awoken && behaviour.isActiveAndEnabled != behaviour.onEnabled)
                {
                    behaviour.onEnabled = !behaviour.onEnabled;
                    Send(behaviour, behaviour.onEnabled ? "OnEnable" : "OnDisable");
                }
            }
        }

        internal static void Unload()
        {
            var behaviours = Components.OfType<MonoBehaviour>().ToArray();
            foreach (var behaviour in behaviours.Where(b => b.onEnabled))
                Send(behaviour, "OnDisable");
            foreach (var behaviour in behaviours.Where(b => b.awoken))
                Send(behaviour, "OnDestroy");
            Components.Clear();
            s_coroutines.Clear();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            s_coroutines.Add(coroutine);
            Resume(coroutine);
            return coroutine;
        }

        static void Resume(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
                s_coroutines.Remove(coroutine);
            else
                coroutine.resumeAt = Time.time + (coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
        }

        static void Send(MonoBehaviour behaviour, string message)
        {
            var key = (behaviour.GetType(), message);
            if (!s_messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = key.Item1; method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                s_messages[key] = method;
            }
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public static class Mathf
    {
        public const float Rad2Deg = 180f / MathF.PI;

        public static float Acos(float f) => MathF.Acos(f);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Random
    {
        private static System.Random s_random = new System.Random();

        public static void InitState(int seed) => s_random = new System.Random(seed);

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 point;
                do
                    point = new Vector3(Next(), Next(), Next());
                while (point.magnitude > 1f);
                return point;
            }
        }

        static float Next() => (float)s_random.NextDouble() * 2f - 1f;
    }

    /// <summary>The host sets the axes that the keys would.</summary>
    public static class Input
    {
        private static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();

        /// <summary>
        /// An axis never set reads 0 here and takes its set value at once. Unity throws for an axis
        /// that isn't in its input settings and smooths keyboard axes over time.
        /// </summary>
        public static float GetAxis(string axisName) => s_axes.GetValueOrDefault(axisName);
        public static void SetAxis(string axisName, float value) => s_axes[axisName] = value;
    }

    public static class Physics
    {
        /// <summary>Every active sphere collider on a layer of the mask that the sphere touches on its way.</summary>
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, LayerMask layerMask)
        {
            Vector3 sweep = direction.normalized * maxDistance;
            return Object.FindObjectsOfType<SphereCollider>()
                .Where(c => (layerMask.value & (1 << c.gameObject.layer)) != 0)
                .Where(c => DistanceToSweep(c.transform.position - origin, sweep) <= radius + c.radius)
                .Select(c => new RaycastHit { transform = c.transform })
                .ToArray();
        }

        static float DistanceToSweep(Vector3 point, Vector3 sweep)
        {
            float along = sweep.magnitude > 0f ? Mathf.Clamp(Vector3.Dot(point, sweep) / Vector3.Dot(sweep, sweep), 0f, 1f) : 0f;
            return (point - sweep * along).magnitude;
        }
    }

    public class SphereCollider : Component
    {
        public float radius = 0.5f;
    }

    public struct LayerMask
    {
        public int value;
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last played.</summary>
        public string stateName { get; private set; }

        /// <summary>
        /// Play only records the name for the host to read and animates nothing, whereas Unity
        /// starts that state.
        /// </summary>
        public void Play(string stateName) => this.stateName = stateName;
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        private float m_end;

        public AudioClip clip { get; set; }
        public bool isPlaying => Time.time < m_end;

        public void Play() => m_end = Time.time + clip.length;
    }

    public class Material : Object
    {
        public Color color { get; set; }
    }
}
