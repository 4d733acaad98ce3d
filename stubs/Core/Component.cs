// Stand-in for Unity's Component, Behaviour and MonoBehaviour, used to run the game's scripts off the engine.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                // Disabling sends no OnDisable in this stub, unlike Unity, which calls OnDisable
                // when an enabled Behaviour on an active object is disabled.
                if (value == _enabled) return;
                _enabled = value;
                if (value && awoken && go.activeInHierarchy) Messages.Call(this, "OnEnable");
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { Scheduler.AddInvoke(this, methodName, time); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.Start(this, routine); }

        public Coroutine StartCoroutine(string methodName)
        {
            return Scheduler.Start(this, (IEnumerator)Messages.Send(this, methodName, null));
        }
    }
}
