// Stand-in for the Unity engine: BaseEventData (UnityEngine.EventSystems).
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }
}
