using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using HDPopup;
using HDTextLanguage;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene and empty PlayerPrefs; the game's managers are singletons.
// One game server stand-in serves the whole run, since Common.commonURL is read once.
public abstract class SceneTest : IDisposable
{
    /// <summary>
    /// Static initialization starts the server and sets GAME_SERVER_URL before anything reads
    /// Common.
    /// </summary>
    protected static readonly GameServer.Server Server = StartServer();
    protected static readonly string ServerUrl = "http://127.0.0.1:" + Server.Port + "/";

    // Before any test can read Common, also those not on a scene.
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void StartServerFirst()
    {
        // Touching Server forces the static initializer to run when the module loads.
        Assert.NotNull(Server);
    }

    static GameServer.Server StartServer()
    {
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var server = new GameServer.Server(port);
        server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port + "/");
        // This first read of Common fixes commonURL to this port, and fails at startup if Common
        // was read earlier.
        Assert.Equal("http://127.0.0.1:" + port + "/", Common.commonURL);
        return server;
    }

    /// <summary>
    /// A new file for each test instance keeps PlayerPrefs from carrying over between tests.
    /// </summary>
    protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests-prefs-" + Guid.NewGuid().ToString("N") + ".json");

    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", PrefsFile);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", ServerUrl);
        // Cleared so a sign result forced by one test does not reach the next.
        Environment.SetEnvironmentVariable("GAME_SERVER_SIGN_RESULT", null);
        // Reset both here and in Dispose, so a test that failed midway leaves nothing behind.
        Player.Reset();
    }

    protected static string Text(string key)
    {
        return TextManager.instance.GetText(key);
    }

    protected static List<string> Toasts()
    {
        var texts = new List<string>();
        Transform t = PopupManager.instance.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            // Only direct children of the PopupManager are searched.
            ToastPopup toast = t.GetChild(i).GetComponent<ToastPopup>();
            if (toast != null) texts.Add(toast.CommentLabel.text);
        }
        return texts;
    }

    protected static List<string> TextPopups()
    {
        var texts = new List<string>();
        Transform t = PopupManager.instance.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            TextPopup popup = t.GetChild(i).GetComponent<TextPopup>();
            if (popup != null) texts.Add(popup.CommentLabel.text);
        }
        return texts;
    }

    /// <summary>
    /// Pumps a frame every 5 ms until done or the time limit; the final assert fails the test on
    /// timeout.
    /// </summary>
    protected static void WaitFor(Func<bool> done, double seconds = 15)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done() && clock.Elapsed.TotalSeconds < seconds)
        {
            Player.Frame();
            System.Threading.Thread.Sleep(5);
        }
        Assert.True(done());
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Player.Frame();
    }

    public virtual void Dispose()
    {
        Player.Reset();
        File.Delete(PrefsFile);
    }
}
