using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.XR.Management;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a fresh stand-in with the example's scenes, and keeps what it prints.
/// </summary>
public abstract class Play : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter output = new StringWriter();

    protected Play()
    {
        Host.Reset();
        Addressables.Clear();
        AnalyticsEvent.sent.Clear();
        XRGeneralSettings.Instance.Manager.DeinitializeLoader();
        EventSystem.current = null;
        Application.targetFrameRate = -1;
        Host.headsetAttached = false;
        Scenes.Register();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    /// <summary>Opens a scene and runs its first frame.</summary>
    protected static void Open(string scene)
    {
        Host.LoadScene(scene);
        Host.RunFrame();
    }

    /// <summary>Opens the menu, picks a mode and opens the course directly.</summary>
    protected static void Course(string mode)
    {
        Open("Menu");
        Run("click " + mode, "click Direct", "wait 0.1");
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            Program.Run(command);
        }
    }

    /// <summary>Runs frames until the condition holds, for at most the seconds given.</summary>
    protected static bool Until(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !condition(); i++)
        {
            Host.RunFrame();
        }
        return condition();
    }

    protected static GameObject Get(string name) { return GameObject.Find(name); }
    protected static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    protected static string Text(string name) { return Get<TMP_Text>(name).text; }
    protected static bool Active(string name) { return GameObject.Find(name) != null; }
    protected static string Scene() { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
}
