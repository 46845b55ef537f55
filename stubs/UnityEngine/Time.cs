// Stand-in for the Unity engine: Time, with a fixed step of 1/60 s per Engine.Step.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => 1f / 60f;

        public static float unscaledDeltaTime => 1f / 60f;

        public static int frameCount { get; internal set; }

        public static float time => (float)now;

        internal static double now => frameCount / 60.0;
    }
}
