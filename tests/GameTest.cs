using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test runs the example's game over its own data folder and reads what it prints.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter output = new();
    protected readonly string data = Directory.CreateTempSubdirectory().FullName;
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Console.SetOut(output);
        Game.Start(data);
    }

    protected static void Run(params string[] lines)
    {
        foreach (var line in lines) Game.Run(line);
    }

    protected static GameObject Obj(string name) => Game.Find(name);

    protected static bool LoadingShown() => Obj("LoadingImage").activeSelf && Obj("LoadingText").activeSelf;

    protected static T Field<T>(object o, string name) =>
        (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);

    /// <summary>Saves values, then starts the program again over the same data folder.</summary>
    protected void Restart(params (string key, int value)[] saved)
    {
        foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
        Game.Start(data);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(data, true);
    }
}
