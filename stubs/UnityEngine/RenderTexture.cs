// Stand-in for the Unity engine: RenderTexture, a pixel buffer that cameras clear and ReadPixels reads.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public int antiAliasing { get; set; } = 1;

        public RenderTexture(int width, int height, int depth) : base(width, height)
        {
        }
    }
}
