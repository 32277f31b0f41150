using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a cleared engine with a persistentDataPath of its own.</summary>
public abstract class EngineTest : IDisposable
{
    /// <summary>What the stand-ins print: logs, sounds, opened links.</summary>
    protected readonly StringWriter console = new StringWriter();
    readonly TextWriter stdout = Console.Out;

    protected EngineTest()
    {
        EngineHost.Clear();
        Console.SetOut(console);
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH",
            Path.Combine(Path.GetTempPath(), "orb-tests", Guid.NewGuid().ToString("N")));
    }

    public void Dispose()
    {
        EngineHost.Clear();
        Console.SetOut(stdout);
    }

    protected static T Make<T>() where T : Component, new()
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }
}
