/*
 * Asset holding the BGM and SE clip arrays set in the inspector and exposed read-only;
 * SoundManager loads it from Resources and finds clips by name.
 */
using UnityEngine;

public class SoundPool : ScriptableObject
{
    [SerializeField]
    private AudioClip[] _bgm;
    [SerializeField]
    private AudioClip[] _se;

    /// <summary>
    /// BGM
    /// </summary>
    public AudioClip[] Bgm
    {
        get
        {
            return _bgm;
        }
    }

    /// <summary>
    /// SE
    /// </summary>
    public AudioClip[] Se
    {
        get
        {
            return _se;
        }
    }
}
