// Stand-in for the Unity engine: PointerEventData, filled in by the player (UnityEngine.EventSystems).
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public PointerEventData() : base(null)
        {
        }
    }
}
