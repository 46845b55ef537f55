// Stand-in for the Unity engine: ParticleSystem (nothing is drawn).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
    }
}
