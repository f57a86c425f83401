// Stand-in for UnityEngine's static services: Time on the game clock, Debug, Application,
// PlayerPrefs kept in a file, Input and Screen set by the host, Random, and the yield instructions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.Step;
        public static float fixedDeltaTime => Engine.Step;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        public static void Quit() => Engine.quit = true;
    }

    /// <summary>Ints saved as key=value lines in PlayerPrefs.txt under the data folder, written on every set.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values;

        static string FilePath => Path.Combine(Engine.DataPath, "PlayerPrefs.txt");

        static Dictionary<string, int> Values => values ??= File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new();

        public static int GetInt(string key) => Values.GetValueOrDefault(key);

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Engine.DataPath);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum KeyCode { None, Q, W, E, R, T }

    public enum TouchPhase { Began, Moved }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>The host sets the pointer, the key and the touches for one frame; the engine clears them after it.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseButtonDown;
        public static KeyCode keyDown;
        public static Touch[] touches = new Touch[0];

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseButtonDown;
        public static bool GetKeyDown(KeyCode key) => key == keyDown;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public static class Random
    {
        static System.Random random = new();

        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    /// <summary>A scene load; the next frame after allowSceneActivation turns true opens the scene.</summary>
    public class AsyncOperation
    {
        public bool allowSceneActivation = true;
        internal string scene;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var load = new AsyncOperation { scene = sceneName };
            Engine.pending.Enqueue(load);
            return load;
        }
    }
}
