/*
 * Shared test setup: the whole collection uses one game server process, and a base class prepares
 * each test. Before every test it resets the engine and the game's static state, captures console
 * output, points the network singleton at the server and builds the example scene. Tests then
 * drive the game with text commands and read labels, the current scene and the saved gold.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game server stand-in, in its own process on a free loopback port.
/// </summary>
public sealed class GameServer : IDisposable
{
    public readonly string url;
    readonly Process mProcess;

    public GameServer()
    {
        // Port 0 asks the OS for a free port; the listener is stopped again so the server process
        // can bind that port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        string server = Path.Combine(AppContext.BaseDirectory, "GameServer.dll");
        mProcess = Process.Start(new ProcessStartInfo("dotnet", $"\"{server}\" {url} ABCD-1234-XY ABCD-12 ABC") { RedirectStandardOutput = true });
        // Polls the server's time endpoint every 100 ms and gives up after 100 tries, about 10
        // seconds; a null error means the server answered.
        for (int i = 0; i < 100 && new WWW(url + "servertime").error != null; i++)
        {
            Thread.Sleep(100);
        }
    }

    public void Dispose()
    {
        mProcess.Kill();
    }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameServer>
{
}

/// <summary>
/// Each test starts from a fresh world: the example's scene, built and run for a second of game time.
/// </summary>
[Collection("game")]
public abstract class GameTest
{
    protected readonly StringWriter log = new StringWriter();
    protected readonly Main main;
    protected readonly PlayerPrefsManager prefs;

    protected GameTest(GameServer server)
    {
        // Statics outlive each test object, and parallel runs are turned off at the top of the
        // file, so these flags are reset by hand before every build.
        EngineHost.Reset();
        Main.serverTimeFlag = false;
        Main.serverTime = string.Empty;
        Main.mBtnClickOff = false;
        Home_Event.mDateStartFlag = false;
        MagicTest_Event.mMagicTestFlag = false;
        Application.systemLanguage = SystemLanguage.ChineseSimplified;
        Console.SetOut(log);
        MonoSingleton<WWWNetwork>.Instance.mServerUrl = server.url;
        main = Example.Build();
        Example.Wait(1);
        prefs = MonoSingleton<PlayerPrefsManager>.Instance;
    }

    protected int Gold => prefs.getPrefsInt(prefs.PREFS_GOLD);

    protected string Scene => GameObject.FindGameObjectWithTag("SCENE").name;

    protected void Run(params string[] lines) => Array.ForEach(lines, Example.Run);

    protected void Go(Main.SCENELIST scene)
    {
        main.onNextScene(scene, true);
        Example.Wait(1.5f);
    }

    protected static string Text(string path) => EngineHost.Find(path).GetComponent<UILabel>().text;

    protected static bool Shown(string path) => EngineHost.Find(path).activeInHierarchy;

    protected static string Heart(int amount) => string.Format(string.Format("[1a2e45]{0}[-]", Localization.Get("GET_HEART")), amount);
}
