// Stand-in for Unity's UnityEngine.EventSystems: EventSystem.current and the pointer hover interfaces. No input module runs here.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        static readonly List<EventSystem> enabledOnes = new List<EventSystem>();

        // The last enabled EventSystem, or null when none is enabled.
        public static EventSystem current => enabledOnes.Count > 0 ? enabledOnes[enabledOnes.Count - 1] : null;

        void OnEnable() => enabledOnes.Add(this);
        void OnDisable() => enabledOnes.Remove(this);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}
