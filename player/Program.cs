using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Ui;

/// <summary>
/// The console player: does Unity's part (assets, scenes, frames, input) for the game's scripts.
/// Usage: dotnet run --project player [-- --prefs FILE]
/// </summary>
static class Program
{
    class SoundNames
    {
        public string[] _bgm;
        public string[] _se;
    }

    static void Main(string[] args)
    {
        int i = Array.IndexOf(args, "--prefs");
        Boot(i >= 0 && i + 1 < args.Length ? args[i + 1] : "player-prefs.txt");
        Commands.Show();
        Commands.Loop();
    }

    /// <summary>Registers the assets and scenes, loads scene 0 and runs frames until the title has started.</summary>
    public static void Boot(string prefs)
    {
        PlayerPrefs.FilePath = prefs;

        // The sound pool asset: one blank clip per name listed in Resources/SoundPool.json.
        SoundNames names = JsonUtility.FromJson<SoundNames>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "SoundPool.json")));
        SoundPool pool = ScriptableObject.CreateInstance<SoundPool>();
        Set(pool, "_bgm", Array.ConvertAll(names._bgm, n => AudioClip.Create(n, 1, 1, 44100, false)));
        Set(pool, "_se", Array.ConvertAll(names._se, n => AudioClip.Create(n, 1, 1, 44100, false)));
        Resources.Register("SoundPool", pool);

        Prefabs.Register();
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.RunInitializeOnLoadMethods(typeof(MainManager).Assembly);
        for (int frame = 0; frame < 600 && SceneManager.GetActiveScene().name != "Title"; frame++)
        {
            Commands.Frames(1);
        }
        Commands.Frames(60);
    }
}
