// Stand-in for the Unity engine: UI Image (UnityEngine.UI).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Type m_Type = Type.Simple;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Type type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }
    }
}
