using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program as the host does, with its own saved data, and reads what it prints.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly StringWriter output = new StringWriter();
    private readonly TextWriter console = Console.Out;
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Console.SetOut(output);
        UnityEngine.Random.InitState(7);
        Prime31.IAP.ResetForTests();
        Facebook.Unity.FB.ResetForTests();
        ClearEvents(typeof(RemoveAdsButtonScript));
        ClearEvents(typeof(RestoreIAPButtonScript));
        EngineHost.Reset(dataPath);
    }

    // The screens subscribe to these static events; a scene unloaded by an earlier test leaves its handlers behind.
    private static void ClearEvents(Type type)
    {
        foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            if (typeof(Delegate).IsAssignableFrom(field.FieldType)) field.SetValue(null, null);
    }

    /// <summary>Starts the program again on the same saved data, as a relaunch of the app does.</summary>
    protected void Start()
    {
        EngineHost.Reset(dataPath);
        Scene.Load();
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines) Commands.Execute(line);
    }

    /// <summary>Tap to play, close the tutorial with a touch, burst the intro cube on a wall: one ball in play.</summary>
    protected void Play(string tap = "click MenuCanvas Menu.StartGame")
    {
        Run(tap, "wait 3", "touch 900 900", "wait 0.1", "lift", "wait 2", "hit InitCube(Clone) BottomWall", "wait 1");
    }

    protected void Hit(int times)
    {
        for (int i = 0; i < times; i++) Run("hit Ball(Clone) LeftWall");
    }

    protected string Output { get { return output.ToString(); } }

    /// <summary>What was printed since the mark, and a new mark.</summary>
    protected string Since(ref int mark)
    {
        string text = output.ToString();
        string since = text.Substring(mark);
        mark = text.Length;
        return since;
    }

    public void Dispose()
    {
        Exception[] thrown = new Exception[EngineHost.Exceptions.Count];
        for (int i = 0; i < thrown.Length; i++) thrown[i] = EngineHost.Exceptions[i];
        EngineHost.Reset(dataPath);
        Console.SetOut(console);
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        Assert.Empty(thrown);
    }
}
