// Stand-in for the CF.Ad ad SDK: no ad network here; LoadAd reports loaded and ShowAd reports opened
// then closed to the listeners the scene gives it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CF.Ad
{
    public class AdLauncher : MonoBehaviour
    {
        [SerializeField] private List<AdEventBase> listeners = new List<AdEventBase>();

        public void LoadAd()
        {
            Console.WriteLine("[Ad] " + name + " LoadAd: loaded");
            foreach (AdEventBase listener in listeners)
            {
                listener.OnAdLoaded();
            }
        }

        public void ShowAd()
        {
            Console.WriteLine("[Ad] " + name + " ShowAd: opened, closed");
            foreach (AdEventBase listener in listeners)
            {
                listener.OnAdOpening();
            }
            foreach (AdEventBase listener in listeners)
            {
                listener.OnAdClosed();
            }
        }
    }
}
