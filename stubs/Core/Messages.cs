// Stand-in for Unity's message dispatch (Awake, Update, SendMessage...), used to run the game's scripts off the engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // Finds a message by name through reflection, private or public, on the class and its bases.
    internal static class Messages
    {
        struct Entry { public MethodInfo method; public Type param; public int count; }

        static readonly Dictionary<(Type, string), Entry[]> cache = new Dictionary<(Type, string), Entry[]>();

        static Entry[] Methods(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out Entry[] found)) return found;
            List<Entry> list = new List<Entry>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length > 1) continue;
                    list.Add(new Entry { method = m, count = ps.Length, param = ps.Length == 1 ? ps[0].ParameterType : null });
                }
            found = list.ToArray();
            cache[(type, name)] = found;
            return found;
        }

        // Calls the no-argument form of the message, when the object has one.
        internal static object Call(object target, string name)
        {
            foreach (Entry e in Methods(target.GetType(), name))
                if (e.count == 0) return Invoke(e.method, target, null);
            return null;
        }

        // Calls the message with the given value when a one-argument form takes it, else the
        // no-argument form; with no value, the no-argument form first. A missing receiver is no error.
        internal static object Send(object target, string name, object value)
        {
            Entry[] entries = Methods(target.GetType(), name);
            if (entries.Length == 0) return null;
            MethodInfo zero = null, one = null;
            Type oneParam = null;
            foreach (Entry e in entries)
            {
                if (e.count == 0) { if (zero == null) zero = e.method; }
                else if (one == null && (value == null ? true : e.param.IsInstanceOfType(value)))
                {
                    one = e.method;
                    oneParam = e.param;
                }
            }
            if (value != null && one != null) return Invoke(one, target, new[] { value });
            if (zero != null) return Invoke(zero, target, null);
            if (one != null) return Invoke(one, target, new[] { oneParam.IsValueType ? Activator.CreateInstance(oneParam) : null });
            return null;
        }

        static object Invoke(MethodInfo m, object target, object[] args)
        {
            return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
