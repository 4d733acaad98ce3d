// Stand-in for Unity's UnityEngine.Object, used to run the game's scripts off the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            pendingDestroys.Add((obj, Time.timeD + t, nextSeq++));
        }

        public static void DestroyImmediate(Object obj) { DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            if (obj is GameObject go) go.dontDestroyOnLoad = true;
            else if (obj is Component c) c.gameObject.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in GameObject.all)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        // Destroy(obj[, t]) waits here until the end of the frame in which its time has come.
        internal static readonly List<(Object obj, double due, long seq)> pendingDestroys = new List<(Object, double, long)>();
        static long nextSeq;

        internal static void RunPendingDestroys()
        {
            double now = Time.timeD + 1e-6;
            List<(Object obj, double due, long seq)> due = pendingDestroys.FindAll(p => p.due <= now);
            pendingDestroys.RemoveAll(p => p.due <= now);
            foreach (var p in due) DestroyNow(p.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            // A Transform is left in place here with nothing logged; Unity also refuses to destroy
            // a Transform, but logs an error.
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Transform) { }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        internal static void ResetObjects()
        {
            pendingDestroys.Clear();
            nextSeq = 0;
        }
    }
}
