// Stand-in for Unity's EventSystem, used to run the game's scripts off the engine: there is no UI
// raycaster; the host delivers a tap on a chosen object with Tap.
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public class EventTrigger : MonoBehaviour { }

    public class EventSystem : MonoBehaviour
    {
        static EventSystem() { EngineLoop.Resetting += () => current = null; }

        // The last EventSystem enabled.
        public static EventSystem current { get; private set; }

        void OnEnable() { current = this; }

        public bool IsActive() => isActiveAndEnabled;

        public bool IsPointerOverGameObject(int pointerId) => false;

        // Host: a tap on target. While this EventSystem is enabled, OnPointerDown goes to the
        // target's IPointerDownHandlers, then an interactable Button on it is clicked.
        public void Tap(GameObject target)
        {
            if (!IsActive()) return;
            PointerEventData data = new PointerEventData(this);
            foreach (IPointerDownHandler handler in target.GetComponents<IPointerDownHandler>())
                handler.OnPointerDown(data);
            Button button = target.GetComponent<Button>();
            if (button != null && button.IsInteractable()) button.onClick.Invoke();
        }
    }
}
