// Stand-in for the Unity engine: Texture, FilterMode and TextureFormat.
namespace UnityEngine
{
    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        ARGB32 = 5
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        // Pixels bottom row first, as Unity numbers them.
        internal Color[] pixels;

        protected Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
    }
}
