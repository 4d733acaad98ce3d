// Stand-in for Unity Analytics (UnityEngine.Analytics), used to run the game's scripts off the engine.
// An event is logged and kept in Analytics.SentEvents for the host to read; nothing is sent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public class SentEvent
        {
            public string name;
            public Dictionary<string, object> data;
        }

        // Host: every event sent since Reset, in order; each keeps a copy of its fields.
        public static readonly List<SentEvent> SentEvents = new List<SentEvent>();

        static Analytics() { EngineLoop.Resetting += () => SentEvents.Clear(); }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics: " + customEventName + " " + string.Join(", ", eventData.Select(f => f.Key + "=" + f.Value)));
            SentEvents.Add(new SentEvent { name = customEventName, data = new Dictionary<string, object>(eventData) });
        }
    }
}
