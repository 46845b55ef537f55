// Stand-in for the Unity engine: Camera; there is no renderer, so Render clears its target texture to black,
// then sends OnPostRender to the camera object's behaviours.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        public void Render()
        {
            if (targetTexture != null)
            {
                System.Array.Fill(targetTexture.pixels, Color.black);
            }
            foreach (Component c in gameObject.components.ToArray())
            {
                if (c is Behaviour b) Engine.Send(b, "OnPostRender");
            }
        }
    }
}
