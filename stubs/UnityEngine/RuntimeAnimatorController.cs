// Stand-in for the Unity engine: RuntimeAnimatorController, a named animation asset with one clip.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        /// <summary>Seconds of the controller's one clip.</summary>
        public float length = 1f;
    }
}
