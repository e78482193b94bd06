// A plain stand-in for Unity's object model (UnityEngine), not the real engine: objects, components,
// the MonoBehaviour life cycle, coroutines, time, input and logging, run frame by frame by Host.RunFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // As in Unity, a destroyed object is == null and false as a bool.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object exists) => exists != null;
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Unity destroys at the end of the frame, sends OnDestroy and takes the children too. This
        /// stub destroys at once, sends no message and leaves children in place.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                foreach (var component in gameObject.components)
                    component.destroyed = true;
                GameObject.all.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().ToArray();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public bool activeSelf { get; private set; } = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            AddComponent<Transform>();
        }

        // Adding a RectTransform replaces the Transform, as on a UI object; a MonoBehaviour is awoken at once.
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            if (component is Transform added)
            {
                components.Remove(transform);
                transform = added;
            }
            components.Add(component);
            // Unity also sends OnEnable right after Awake, but this stub sends only Awake.
            if (component is MonoBehaviour behaviour)
            {
                MonoBehaviour.all.Add(behaviour);
                behaviour.Send("Awake");
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            for (var current = transform; current != null; current = current.parent)
            {
                var found = current.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        /// <summary>
        /// Only the flag changes here. Unity also sends OnEnable or OnDisable and, on deactivation,
        /// stops the object's coroutines, which here keep running.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.activeSelf && g.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.activeSelf && g.tag == tag).ToArray();

        /// <summary>
        /// A message that no script declares is skipped silently, where Unity's SendMessage by
        /// default logs an error for a missing receiver.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.Send(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so changing it sends neither OnEnable nor OnDisable as Unity
        /// would.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<MonoBehaviour> all = new List<MonoBehaviour>();
        internal bool started;

        // Calls a message such as Start, Update or OnTriggerEnter when the script declares it.
        internal void Send(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null,
                method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        public static void print(object message) => Debug.Log(message);

        // Runs to the first yield at once; Host.RunFrame resumes it.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Coroutine.running.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => routine.stopped = true;

        public void StopAllCoroutines()
        {
            foreach (var coroutine in Coroutine.running)
                if (coroutine.owner == this)
                    coroutine.stopped = true;
        }
    }

    public sealed class Coroutine
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool stopped;
        int _steppedInFrame;
        float _resumeAt;

        internal bool Ended => stopped || owner == null;

        internal bool Due => _steppedInFrame < Time.frameCount && Time.time >= _resumeAt;

        internal void Step()
        {
            _steppedInFrame = Time.frameCount;
            // Any yielded value other than WaitForSeconds resumes on the next frame, a yielded
            // coroutine included, whereas Unity waits for a yielded coroutine to finish.
            if (!routine.MoveNext())
                stopped = true;
            else
                _resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        // Held mouse buttons by number and keys by KeyCode: as the host sets them, and as they stood
        // in this frame and the last.
        internal static readonly HashSet<object> held = new HashSet<object>();
        internal static HashSet<object> heldThisFrame = new HashSet<object>(), heldLastFrame = new HashSet<object>();
        internal static Vector3 position;
        static Vector3 _lastPosition, _moved;

        internal static void NextFrame()
        {
            heldLastFrame = heldThisFrame;
            heldThisFrame = new HashSet<object>(held);
            _moved = position - _lastPosition;
            _lastPosition = position;
        }

        public static Vector3 mousePosition => position;

        public static bool GetMouseButton(int button) => heldThisFrame.Contains(button);

        public static bool GetMouseButtonDown(int button) => heldThisFrame.Contains(button) && !heldLastFrame.Contains(button);

        public static bool GetMouseButtonUp(int button) => !heldThisFrame.Contains(button) && heldLastFrame.Contains(button);

        public static bool GetKeyDown(KeyCode key) => heldThisFrame.Contains(key) && !heldLastFrame.Contains(key);

        /// <summary>
        /// Names other than Mouse X and Mouse Y give 0 here, where Unity reads the axes set up in
        /// its Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) =>
            axisName == "Mouse X" ? _moved.x * 0.1f : axisName == "Mouse Y" ? _moved.y * 0.1f : 0;

        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        internal static bool quitRequested;

        public static void Quit() => quitRequested = true;
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
