// Stand-in for Unity's touch input, used to run the game's scripts off the engine: the host adds touches.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        static readonly List<Touch> added = new List<Touch>();
        static Touch[] current = new Touch[0];

        public static Touch[] touches { get { return (Touch[])current.Clone(); } }

        // Host: a touch that the next frame sees, and only it.
        public static void AddTouch(Vector2 screenPosition, TouchPhase phase = TouchPhase.Began)
        {
            added.Add(new Touch { fingerId = added.Count, position = screenPosition, phase = phase });
        }

        internal static void BeginFrame()
        {
            current = added.ToArray();
            added.Clear();
        }

        internal static void EndFrame() { current = new Touch[0]; }

        internal static void ResetInput()
        {
            added.Clear();
            current = new Touch[0];
        }
    }
}
