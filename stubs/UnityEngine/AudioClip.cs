// Stand-in for the Unity engine: AudioClip, a named clip with no samples kept.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }
}
