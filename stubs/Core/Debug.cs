// Stand-in for Unity's Debug, inspector attributes and QualitySettings, used to run the game's scripts off the engine.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }

    public enum ColorSpace { Gamma, Linear }

    public static class QualitySettings
    {
        public static ColorSpace activeColorSpace { get { return ColorSpace.Gamma; } }
    }
}
