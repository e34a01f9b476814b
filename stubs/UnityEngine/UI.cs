// Stand-in for UnityEngine.UI and UnityEngine.EventSystems: the UI components the scripts use, with
// their values and events as Unity has them, and no layout or drawing.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public void SetNativeSize() { }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick;
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class Dropdown : MonoBehaviour
    {
        public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged;
        [SerializeField] int m_Value;

        // Setting a new value raises onValueChanged, as the user's choice does.
        public int value
        {
            get => m_Value;
            set
            {
                // Unity's Dropdown also clamps a new value to the range of its options; this stub
                // has no options and stores any value as given.
                if (m_Value == value) return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800f, 600f);
    }

    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        public ScrollRectEvent onValueChanged;
        public Vector2 normalizedPosition;

        public void OnBeginDrag(PointerEventData eventData) { }
        public void OnEndDrag(PointerEventData eventData) { }
        /// <summary>
        /// A scroll moves the view by the pointer's delta, as a drag does, unlike Unity, which
        /// scrolls by the event's scrollDelta.
        /// </summary>
        public void OnScroll(PointerEventData data) => OnDrag(data);

        // Dragging by a screen width scrolls from one end to the other.
        public void OnDrag(PointerEventData eventData)
        {
            Vector2 p = normalizedPosition - eventData.delta / Screen.width;
            normalizedPosition = new Vector2(Mathf.Clamp01(p.x), Mathf.Clamp01(p.y));
            onValueChanged.Invoke(normalizedPosition);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IScrollHandler { void OnScroll(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position, delta;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        public int pixelDragThreshold = 10;
        void OnEnable() => current = this;
    }
}
