// Stand-in for Unity's UI (UnityEvent, Button, Text, Image, Canvas), used to run the game's scripts
// off the engine: plain state, no layout and nothing drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();
        public bool interactable { get; set; } = true;

        public bool IsInteractable() => interactable;
    }

    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
        public int fontSize { get; set; } = 14;
        public float preferredWidth => fontSize * 0.6f * text.Length;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : MonoBehaviour
    {
        Sprite overridden;

        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public Sprite sprite { get; set; }

        // Reads the sprite shown: the override when set, else sprite, as in Unity.
        public Sprite overrideSprite
        {
            get => overridden != null ? overridden : sprite;
            set => overridden = value;
        }

        public RectTransform rectTransform => transform as RectTransform;
    }
}
