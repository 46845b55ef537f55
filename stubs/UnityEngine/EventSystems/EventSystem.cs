// Stand-in for the Unity engine: EventSystem; the player delivers pointer events itself (UnityEngine.EventSystems).
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        private void OnEnable()
        {
            current = this;
        }

        private void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }
    }
}
