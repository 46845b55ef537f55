using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game server stand-in once, as the start command does, for every test.
/// </summary>
public sealed class ServerFixture : IDisposable
{
    readonly Process server;
    readonly FileStream portLock;

    public ServerFixture()
    {
        // One test run at a time on this machine uses the server's port.
        while (portLock == null)
        {
            try
            {
                portLock = new FileStream(Path.Combine(Path.GetTempPath(), "game-server-port.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                System.Threading.Thread.Sleep(500);
            }
        }
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "Assembly-CSharp.csproj")))
        {
            root = Path.GetDirectoryName(root.TrimEnd('/'));
        }
        string config = Path.GetFileName(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd('/')));
        string dll = Path.Combine(root, "stubs", "GameServer", "bin", config, "net10.0", "GameServer.dll");
        string work = Directory.CreateTempSubdirectory("server").FullName;
        server = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\"")
        {
            WorkingDirectory = work,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        });
        string line;
        while ((line = server.StandardOutput.ReadLine()) != null && !line.Contains("listening"))
        {
        }
        if (line == null)
        {
            throw new InvalidOperationException("the game server stand-in did not start (is port 18080 in use?)");
        }
        System.Threading.Tasks.Task.Run(() => server.StandardOutput.ReadToEnd());
    }

    public void Dispose()
    {
        server.Kill();
        server.WaitForExit();
        portLock.Dispose();
    }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<ServerFixture>
{
}

/// <summary>
/// Each test starts the game anew, as the player does, with empty PlayerPrefs.
/// </summary>
[Collection("game")]
public abstract class GameTest : IDisposable
{
    protected readonly string prefs = Path.GetTempFileName();

    protected GameTest()
    {
        StandInStore.PayNextPurchases = false;
        Application.systemLanguage = SystemLanguage.Japanese;
        File.Delete(prefs);
    }

    public void Dispose()
    {
        StandInStore.PayNextPurchases = false;
        Engine.Reset();
        File.Delete(prefs);
    }

    /// <summary>Keeps what the game and its stand-ins print while it lives.</summary>
    protected sealed class Capture : IDisposable
    {
        readonly StringWriter log = new StringWriter();
        readonly TextWriter old = Console.Out;
        public Capture() { Console.SetOut(TextWriter.Synchronized(log)); }
        public void Dispose() { Console.SetOut(old); }
        public override string ToString() { return log.ToString().Replace("\r", ""); }
    }

    /// <summary>Runs frames until the condition holds (server replies come in real time).</summary>
    protected static void Until(Func<bool> condition, int seconds = 10)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out");
            Engine.Step();
            System.Threading.Thread.Sleep(1);
        }
    }
}
