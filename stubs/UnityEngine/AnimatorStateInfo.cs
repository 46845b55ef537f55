// Stand-in for the Unity engine: AnimatorStateInfo, a snapshot of an Animator's current state.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public AnimatorStateInfo(float length, float normalizedTime)
        {
            this.length = length;
            this.normalizedTime = normalizedTime;
        }

        /// <summary>Seconds of the state's clip.</summary>
        public float length { get; }

        /// <summary>Played fraction of the clip: 1 at the end of the first loop, counting on past it.</summary>
        public float normalizedTime { get; }
    }
}
