// Stand-in of the Unity engine: objects, components and their lifecycle, as the scripts call them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static readonly List<GameObject> doomed = new List<GameObject>();

        public virtual string name { get; set; }

        // Copies the object with its children and components, and returns the copy active.
        public static GameObject Instantiate(GameObject original)
        {
            var copy = Copy(original, null);
            // Unity's Instantiate keeps the original's active state. Here the copy is always
            // activated, so an inactive prefab yields an active copy that gets Awake and OnEnable.
            copy.activeSelf = false;
            copy.SetActive(true);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                // A shallow copy: fields pointing at the original's own children, such as a spawn
                // transform, still point there, where Unity redirects them to the copy's.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                clone.awoken = clone.started = false;
                copy.components.Add(clone);
            }
            foreach (var child in original.transform.children) Copy(child.gameObject, copy.transform);
            return copy;
        }

        // Removed at the frame's end.
        public static void Destroy(GameObject obj) => doomed.Add(obj);

        internal static void DestroyPending()
        {
            foreach (var gameObject in doomed.SelectMany(g => g.Tree()).ToList())
            {
                // No OnDisable or OnDestroy is sent, and a destroyed object does not compare equal
                // to null as it does in Unity.
                gameObject.destroyed = true;
                GameObject.all.Remove(gameObject);
            }
            doomed.Clear();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            components.Add(transform = new Transform { gameObject = this });
            all.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (activeInHierarchy) component.Toggle(true);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Calls OnEnable (Awake first, once) or OnDisable on each object whose state in the hierarchy changes.
        public void SetActive(bool value)
        {
            var tree = Tree().Select(g => (g, was: g.activeInHierarchy)).ToList();
            activeSelf = value;
            foreach (var (g, was) in tree)
                if (was != g.activeInHierarchy)
                    foreach (var component in g.components.ToList()) component.Toggle(!was);
        }

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Toggle(bool on)
        {
            if (on && !awoken)
            {
                awoken = true;
                Send("Awake");
            }
            Send(on ? "OnEnable" : "OnDisable");
        }

        // The scripts' message methods are private, so they are found by name.
        internal void Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class MonoBehaviour : Component
    {
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();

        // Runs to the first yield at once; the rest resumes after each frame's Updates.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add((this, routine));
        }

        internal static void Resume()
        {
            foreach (var (owner, routine) in routines.ToList())
            {
                var ready = routine.Current switch
                {
                    WaitForSeconds wait => Time.now >= wait.end,
                    WaitUntil wait => wait.predicate(),
                    _ => true
                };
                if (!owner.gameObject.activeInHierarchy || ready && !routine.MoveNext()) routines.Remove((owner, routine));
            }
        }
    }
}
