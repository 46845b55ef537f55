// Stand-in for the Unity engine: Renderer, the sorting settings of a drawn object (nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public string sortingLayerName { get; set; } = "Default";
    }
}
