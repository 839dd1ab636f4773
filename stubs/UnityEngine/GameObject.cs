// Stand-in for the Unity engine: objects in a parent/child tree, their components, the frame loop,
// box triggers, scene loading and UI text. Nothing is drawn or animated.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        public readonly string name;
        public readonly GameObject parent;
        public readonly Transform transform;
        internal readonly List<Component> components = new();
        private readonly List<GameObject> children = new();

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            this.parent = parent;
            parent?.children.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (parent == null || parent.activeInHierarchy);

        /// <summary>Hiding an object hides all below it: no calls, no contacts.</summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;

        /// <summary>This object's, then those of the active objects below it.</summary>
        public T[] GetComponentsInChildren<T>() =>
            activeInHierarchy ? ActiveTree().SelectMany(o => o.components.OfType<T>()).ToArray() : new T[0];

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        private IEnumerable<GameObject> ActiveTree() =>
            children.Where(c => c.activeSelf).SelectMany(c => c.ActiveTree()).Prepend(this);
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        /// <summary>This object's, then its parents' upwards.</summary>
        public T GetComponentInParent<T>()
        {
            for (var o = gameObject; o != null; o = o.parent)
                if (o.TryGetComponent(out T component)) return component;
            return default;
        }

        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
    }

    public class Transform : Component
    {
        /// <summary>Position relative to the parent's, which a child follows.</summary>
        public Vector3 localPosition;

        public Vector3 position
        {
            get => gameObject.parent == null ? localPosition : gameObject.parent.transform.position + localPosition;
            set => localPosition = gameObject.parent == null ? value : value - gameObject.parent.transform.position;
        }
    }

    public class MonoBehaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;

        internal void Send(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    /// <summary>A trigger box of the given size, centred at the object's position plus offset.</summary>
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1), offset;

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x + offset.x - b.x - other.offset.x) < (size.x + other.size.x) / 2
                && Math.Abs(a.y + offset.y - b.y - other.offset.y) < (size.y + other.size.y) / 2;
        }
    }

    /// <summary>Keeps the last trigger set; nothing is animated.</summary>
    public class Animator : Component
    {
        public string trigger;

        public void SetTrigger(string name) => trigger = name;
    }

    /// <summary>The host's side of the engine: the objects of the loaded scene and its frame loop.</summary>
    public static class Engine
    {
        public const float Step = 0.02f;
        internal static readonly List<Component> components = new();
        private static HashSet<(Collider2D, Collider2D)> contacts = new();

        internal static void Clear()
        {
            components.Clear();
            contacts.Clear();
        }

        /// <summary>One fixed step: Awake, Start, then (unless time stands) FixedUpdate and the trigger check, then Update.</summary>
        public static void Frame()
        {
            var behaviours = components.OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours.Where(b => !b.awoken && b.gameObject.activeInHierarchy)) { b.awoken = true; b.Send("Awake"); }
            foreach (var b in behaviours.Where(b => !b.started && Runs(b))) { b.started = true; b.Send("Start"); }
            Time.deltaTime = Step * Time.timeScale;
            if (Time.timeScale != 0)
            {
                foreach (var b in behaviours.Where(Runs)) b.Send("FixedUpdate");
                CheckTriggers();
            }
            foreach (var b in behaviours.Where(Runs)) b.Send("Update");
            Input.EndFrame();
        }

        private static bool Runs(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy;

        /// <summary>Sends OnTriggerEnter2D to both objects of each pair of active boxes that begins to overlap.</summary>
        private static void CheckTriggers()
        {
            var colliders = components.OfType<Collider2D>().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().Where(Runs).ToList()) m.Send("OnTriggerEnter2D", b);
                    foreach (var m in b.gameObject.components.OfType<MonoBehaviour>().Where(Runs).ToList()) m.Send("OnTriggerEnter2D", a);
                }
            contacts = now;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The builder that the host registered for each scene index.</summary>
        public static readonly Dictionary<int, Action> scenes = new();

        /// <summary>Drops every object and builds the scene again.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Clear();
            scenes[sceneBuildIndex]();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
