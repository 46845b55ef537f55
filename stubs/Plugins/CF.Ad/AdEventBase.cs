// Stand-in for the CF.Ad ad SDK: the base of components that hear an AdLauncher's ad events.
using UnityEngine;

namespace CF.Ad
{
    public class AdEventBase : MonoBehaviour
    {
        public virtual void OnAdLoaded(params object[] args)
        {
        }

        public virtual void OnAdFailedToLoad(params object[] args)
        {
        }

        public virtual void OnAdOpening(params object[] args)
        {
        }

        public virtual void OnAdClosed(params object[] args)
        {
        }

        public virtual void OnAdLeavingApplication(params object[] args)
        {
        }

        public virtual void OnAdRewarded(params object[] args)
        {
        }
    }
}
