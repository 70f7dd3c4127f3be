// Stand-in for the Unity engine, which can't be had here: its object model and a plain frame loop
// that calls the scripts' messages by name. No physics and no rendering; not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Base of all that a scene holds; Destroy and Instantiate take GameObjects.</summary>
    public class Object
    {
        public string name;

        public static void Destroy(Object obj, float t) => Engine.doomed.Add(((GameObject)obj, Engine.time + t));

        /// <summary>Copies the object and its components (not its children) at the given place.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = (GameObject)original;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in source.components.Skip(1))
            {
                copy.Attach(component.Copy());
            }
            return copy;
        }
    }

    /// <summary>An object of the scene: its components, the first of which is its Transform.</summary>
    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform = new Transform();
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public Rigidbody rigidbody => GetComponent<Rigidbody>();

        public Renderer renderer => GetComponent<Renderer>();

        public AudioSource audio => GetComponent<AudioSource>();

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        /// <summary>Calls the method on each behaviour that has it: the host's way to deliver OnTriggerEnter.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Call(methodName, value);
            }
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                behaviour.started = false;
                behaviour.Call("Awake");
                behaviour.Call("OnEnable");
            }
            return component;
        }
    }

    /// <summary>A part of a GameObject.</summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal Component Copy() => (Component)MemberwiseClone();
    }

    /// <summary>A script: the frame loop calls its messages by name, private ones included.</summary>
    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);

        internal void Call(string message, params object[] args)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }
    }

    /// <summary>Place, turn and size; a child follows its parent's position and scale. foreach gives the children.</summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get
            {
                if (parent == null)
                    return localPosition;
                var scale = parent.localScale;
                return parent.position + new Vector3(localPosition.x * scale.x, localPosition.y * scale.y, localPosition.z * scale.z);
            }
            set
            {
                var offset = parent == null ? value : value - parent.position;
                var scale = parent == null ? new Vector3(1, 1, 1) : parent.localScale;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        /// <summary>Turns the rotation by angle (radians) about the local axis.</summary>
        public void RotateAroundLocal(Vector3 axis, float angle)
        {
            float s = (float)Math.Sin(angle / 2);
            rotation = rotation * new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(angle / 2));
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    /// <summary>The host's side of the stand-in: the scene's live objects, the clock and the frame call.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static double time;
        internal static readonly List<(GameObject target, double at)> doomed = new List<(GameObject, double)>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, double resumeAt, int frame)> routines =
            new List<(MonoBehaviour, IEnumerator, double, int)>();
        private static int frameCount;

        /// <summary>
        /// Runs one frame of the given length in seconds: Start where due, Update on each behaviour
        /// of each live, active object, the coroutines whose wait is over, then the Destroys due.
        /// </summary>
        public static void Frame(float seconds)
        {
            time += seconds;
            frameCount++;
            var behaviours = objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started).ToList())
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in behaviours)
            {
                if (!behaviour.gameObject.destroyed && behaviour.gameObject.activeSelf)
                    behaviour.Call("Update");
            }
            foreach (var entry in routines.ToList())
            {
                if (entry.frame < frameCount && time >= entry.resumeAt && routines.Remove(entry))
                    Step(entry.owner, entry.routine);
            }
            foreach (var entry in doomed.Where(d => time >= d.at).ToList())
            {
                doomed.Remove(entry);
                Remove(entry.target);
            }
        }

        /// <summary>Runs a coroutine to its next yield and keeps it until its wait is over.</summary>
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                double wait = routine.Current is WaitForSeconds pause ? pause.seconds : 0;
                routines.Add((owner, routine, time + wait, frameCount));
            }
        }

        /// <summary>Destroys the object: OnDisable and OnDestroy, and no more frames.</summary>
        internal static void Remove(GameObject target)
        {
            if (target.destroyed)
                return;
            target.destroyed = true;
            objects.Remove(target);
            routines.RemoveAll(r => r.owner.gameObject == target);
            foreach (var behaviour in target.components.OfType<MonoBehaviour>())
            {
                behaviour.Call("OnDisable");
                behaviour.Call("OnDestroy");
            }
        }
    }
}
