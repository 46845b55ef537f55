/*
 * Plays or stops a named sound through SoundManager, as BGM or SE depending on _bgm; with
 * _onEnable set it plays each time the object is enabled.
 */
using UnityEngine;
using JALNEDOR;

public class PlaySound : MonoBehaviour
{
    [SerializeField] bool _bgm = false;
    [SerializeField] bool _onEnable = false;
    [SerializeField] string _name = string.Empty;
    private void OnEnable()
    {
        if (_onEnable)
        {
            Play();
        }
    }
    public void Play()
    {
        if (_bgm)
        {
            SoundManager.PlayBgm(_name);
        }
        else
        {
            SoundManager.PlaySe(_name);
        }
    }
    /// <summary>
    /// The BGM stop is called without a name, while the SE stop passes _name.
    /// </summary>
    public void Stop()
    {
        if (_bgm)
        {
            SoundManager.StopBgm();
        }
        else
        {
            SoundManager.StopSe(_name);
        }
    }
}
