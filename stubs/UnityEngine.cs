// Stand-in for the Unity engine, which is the host and is not rebuilt here. It holds only the
// members that the game's scripts, the example and the tests call, written from how the scripts
// use them. It runs Start, Update, coroutines and the collision messages it is handed; it does no
// physics, rendering, input or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        bool destroyed;

        // False for null or a destroyed object, as the scripts' "if (FindClosestRighttrack())" needs.
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        // Copies the name with "(Clone)", the tag and the position; no components.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (obj is null) return;
            obj.destroyed = true;
            Host.objects.Remove(obj as GameObject);
        }

        public static Object FindObjectOfType(Type type) =>
            Host.objects.SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// The new object enters the scene.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// Calls the method on each of the object's scripts, as physics does with OnCollisionEnter and
        /// OnTriggerEnter.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var script in components.OfType<MonoBehaviour>().ToList())
                Host.Call(script, methodName, value);
        }

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform parent) => parent.children.Add(this);

        public Transform GetChild(int index) => children[index];
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Host.Resume(routine);
    }

    /// <summary>
    /// The host's own part: the scene, the frames and the coroutines.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<(IEnumerator routine, float wake)> waiting = new List<(IEnumerator, float)>();
        static float time;

        /// <summary>
        /// Starts each new script, updates every script, moves the clock on by the frame's seconds and
        /// resumes each coroutine whose wait is over.
        /// </summary>
        public static void Frame(float seconds)
        {
            var scripts = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var script in scripts)
                if (started.Add(script)) Call(script, "Start");
            foreach (var script in scripts)
                Call(script, "Update");
            time += seconds;
            foreach (var w in waiting.ToList())
            {
                if (w.wake > time) continue;
                waiting.Remove(w);
                Resume(w.routine);
            }
        }

        public static void Clear()
        {
            objects.Clear();
            started.Clear();
            waiting.Clear();
            time = 0;
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
                waiting.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        // Start, Update and the messages are private in the scripts, as Unity allows.
        internal static void Call(MonoBehaviour script, string method, params object[] args) =>
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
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

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, centerOfMass;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class AudioClip : Object { }

    public enum AudioRolloffMode { Logarithmic, Custom }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        public AudioRolloffMode rolloffMode;
        public bool isPlaying { get; private set; }

        // Sound output is a device: this only records that the source plays.
        public void Play() => isPlaying = true;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public static float GetFloat(string key) => floats.TryGetValue(key, out var value) ? value : 0;

        public static void SetFloat(string key, float value) => floats[key] = value;
    }

    public static class Handheld
    {
        // A device: nothing to do here.
        public static void Vibrate() { }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour { }

    public class Slider : Behaviour
    {
        public float value;
    }
}
