// Stand-in for the Unity engine: AnimatorStateInfo, a snapshot of an Animator's current state.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public AnimatorStateInfo(float normalizedTime)
        {
            this.normalizedTime = normalizedTime;
        }

        /// <summary>Played fraction of the clip: 1 at the end of the first loop, counting on past it.</summary>
        public float normalizedTime { get; }
    }
}
