// Stand-in for the Unity engine: AudioSource; nothing is heard, each play and stop is printed.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only Stop ends playback here; Unity also ends a non-looping clip when it finishes.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool loop;
        public bool playOnAwake = true;
        private bool playing;

        public void Play()
        {
            playing = true;
            Console.WriteLine("[Audio] play " + (clip != null ? clip.name : "(no clip)") + (loop ? " (loop)" : "") + (mute ? " (muted)" : " volume " + volume));
        }

        public void Stop()
        {
            if (playing)
            {
                playing = false;
                Console.WriteLine("[Audio] stop " + (clip != null ? clip.name : "(no clip)"));
            }
        }
    }
}
