// Stand-in for the Unity engine: UI event system (pointer event data, handler interfaces, host pointer input).
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public abstract partial class UIBehaviour : MonoBehaviour { }

    public partial class BaseEventData { }

    public partial class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        /// <summary>
        /// Only these fields are kept here, and button stays Left (0) because EngineHost never sets
        /// it; Unity's PointerEventData offers such values as properties and also carries
        /// pointerId, clickCount and the pressed and hovered objects.
        /// </summary>
        public Vector2 position, delta, pressPosition;
        public InputButton button;
    }

    public partial interface IEventSystemHandler { }
    public partial interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public partial interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public partial interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public partial interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine
{
    public static partial class EngineHost
    {
        static Vector2 pointerLast, pointerPress;

        // Sends the event to each active and enabled handler on the object, as the event system does.
        static void Send<T>(GameObject go, Vector2 position, Action<T, PointerEventData> call)
        {
            if (go == null || !go.activeInHierarchy) return;
            var data = new PointerEventData { position = position, delta = position - pointerLast, pressPosition = pointerPress };
            pointerLast = position;
            foreach (T h in go.GetComponents<T>())
                if (!(h is Behaviour b) || b.isActiveAndEnabled) call(h, data);
        }

        public static void Click(GameObject go) { Send<IPointerClickHandler>(go, pointerLast, (h, e) => h.OnPointerClick(e)); }

        public static void PointerDown(GameObject go, Vector2 position)
        {
            pointerLast = pointerPress = position;
            Send<IPointerDownHandler>(go, position, (h, e) => h.OnPointerDown(e));
        }

        public static void Drag(GameObject go, Vector2 position) { Send<IDragHandler>(go, position, (h, e) => h.OnDrag(e)); }

        public static void PointerUp(GameObject go, Vector2 position) { Send<IPointerUpHandler>(go, position, (h, e) => h.OnPointerUp(e)); }
    }
}
