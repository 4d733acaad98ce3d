// Stand-in for Unity's GameObject, used to run the game's scripts off the engine.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Live GameObjects in creation order (destroyed ones removed).
        internal static readonly List<GameObject> all = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        bool _activeSelf = true;

        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, where assigning a tag that is not
        /// defined in the project throws.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, new Type[0]) { }

        // Host: typeof(RectTransform) among the types makes the transform a RectTransform.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            transform = rect ? new RectTransform() : new Transform();
            transform.go = this;
            transform.awoken = transform.started = true;
            this.components.Add(transform);
            all.Add(this);
            foreach (Type t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get { return _activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Turning an object off sends no OnDisable to its components here, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value == _activeSelf) return;
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            if (!wasActive && activeInHierarchy) Lifecycle.Activated(this);
            else if (wasActive && !activeInHierarchy) Lifecycle.Deactivated(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (SceneManager.building) Lifecycle.held.Add(c);
            else if (activeInHierarchy) Lifecycle.Wake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T t) found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform.children)
            {
                if (!child.gameObject.activeSelf) continue;
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
                if (!c.destroyed) Messages.Send(c, methodName, value);
        }

        public void BroadcastMessage(string methodName, object value = null)
        {
            SendMessage(methodName, value);
            foreach (Transform child in transform.children.ToArray())
                if (!child.destroyed) child.gameObject.BroadcastMessage(methodName, value);
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject go in all)
            {
                if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = path.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == path[i];
                }
                if (match) return go;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws for an
        /// undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in all)
                if (go.activeInHierarchy && go.tag == tag) return go;
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        internal void DestroyTree()
        {
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            all.Remove(this);
            if (transform.parent != null) transform.parent.children.Remove(transform);
        }
    }
}
