// Stand-in for the Unity engine: Graphic, the base of the drawable UI components (UnityEngine.UI).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }
}
