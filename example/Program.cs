// The host's part, in Unity's role: opens Menu, then turns each line of standard input into a
// button press, a tap, a touch, a key, a Vuforia event, a screen size, frames or a printout.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Vuforia;

public static class Game
{
    /// <summary>
    /// width and height are only copied onto Screen when a scene is built, so a "screen" command
    /// takes effect at the next scene load. touchFrame holds the frame count after the last "touch"
    /// command; it starts at -1 so the first touch always begins a gesture.
    /// </summary>
    static int width = 1920, height = 1080, touchFrame = -1;

    /// <summary>Opens Menu over a data folder (saved progress, screenshots).</summary>
    public static void Start(string dataPath)
    {
        // Each builder is wrapped so the current screen size is set just before the scene's
        // objects are made. The indexer overwrites earlier entries, so calling Start again does
        // not throw.
        foreach (var (name, build) in Scenes.All)
            Engine.Scenes[name] = () =>
            {
                Screen.width = width;
                Screen.height = height;
                build();
            };
        Engine.Start(dataPath, "Menu");
    }

    /// <summary>
    /// Invariant culture makes "1.5" parse the same on every locale; text that is not a number
    /// throws FormatException, which Main reports as a bad command.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public static void Run(string line)
    {
        // Empty entries are dropped, so repeated spaces do not shift the arguments and a blank
        // line does nothing.
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return;
        switch (a[0])
        {
            // An optional third word becomes a boxed int passed as the method's single argument;
            // "press Start 2" calls Start(2). A missing method name throws
            // IndexOutOfRangeException, which Main catches.
            case "press": Press(a[1], a.Length > 2 ? int.Parse(a[2]) : null); break;
            case "tap":
                Input.mousePosition = new Vector3(F(a[1]), F(a[2]), 0);
                // The button counts as pressed for one frame only, because Frame clears
                // mouseButtonDown at its end.
                Input.mouseButtonDown = true;
                Engine.Frame();
                break;
            case "touch":
                // A touch on the frame right after the previous touch, with no other frame run
                // between, continues the gesture as Moved. If a tap, key or wait ran frames in
                // between, Engine.frame has moved on and the touch begins again.
                var phase = touchFrame == Engine.frame ? TouchPhase.Moved : TouchPhase.Began;
                Input.touches = new[] { new Touch { position = new Vector2(F(a[1]), F(a[2])), phase = phase }, new Touch { position = new Vector2(F(a[3]), F(a[4])), phase = phase } };
                Engine.Frame();
                touchFrame = Engine.frame;
                break;
            case "screen": (width, height) = (int.Parse(a[1]), int.Parse(a[2])); break;
            case "key":
                // Key names are matched ignoring case; an unknown name throws ArgumentException.
                Input.keyDown = Enum.Parse<KeyCode>(a[1], true);
                Engine.Frame();
                break;
            // The status changes at once, with no frame run.
            case "track": Find(a[1]).GetComponent<TrackableBehaviour>().SetStatus(Enum.Parse<TrackableBehaviour.Status>(a[2], true)); break;
            case "pause": VuforiaARController.Instance.Pause(true); break;
            case "resume": VuforiaARController.Instance.Pause(false); break;
            // Seconds are rounded up to whole 0.02 s frames: "wait 1" runs 50 frames, fewer if the
            // game quits meanwhile.
            case "wait": Engine.Wait(F(a[1])); break;
            case "show": Show(a.Length > 1 ? a[1] : null); break;
            default: Console.WriteLine("unknown command: " + a[0]); break;
        }
    }

    /// <summary>A UI button: the public method of that name on the scene's script that has it.</summary>
    static void Press(string method, object arg)
    {
        // Only scripts from the game's own assembly count, and DeclaredOnly ignores methods
        // inherited from the engine classes. The first match in scene order wins.
        var script = Engine.Active<MonoBehaviour>().FirstOrDefault(b => b.GetType().Assembly == typeof(Menu).Assembly
            && b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) != null);
        // Engine.Call logs an exception thrown by the button's method, so a failing button does
        // not end the run.
        if (script == null) Console.WriteLine("no button for " + method + " here");
        else Engine.Call(script, method, arg);
    }

    /// <summary>
    /// Prefabs are kept out of Engine.Objects, so they are never found here. Inactive scene objects
    /// are found.
    /// </summary>
    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name)
        ?? throw new ArgumentException("no object " + name);

    static void Show(string name)
    {
        if (name == null)
        {
            Console.WriteLine("scene: " + Engine.scene);
            // With no name, only objects active in the hierarchy are listed.
            foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy)) Console.WriteLine("  " + o.name);
            return;
        }
        var g = Find(name);
        Console.WriteLine($"{g.name}: active {g.activeSelf}, in hierarchy {g.activeInHierarchy}, tag {g.tag}");
        foreach (var c in g.GetComponents<Component>()) Console.WriteLine("  " + Describe(c));
    }

    /// <summary>A component's inspector fields and public state.</summary>
    static string Describe(Component c)
    {
        var parts = new System.Collections.Generic.List<string>();
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        // Walks from the concrete type up to Component, one level at a time with DeclaredOnly, so
        // each member is listed once and Component's own members are left out.
        for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
        {
            // Public fields and private [SerializeField] ones are what the inspector shows.
            parts.AddRange(t.GetFields(flags).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))).Select(f => f.Name + " " + Format(f.GetValue(c))));
            // Only parameterless public getters; indexers are skipped because GetValue would need
            // index arguments.
            parts.AddRange(t.GetProperties(flags).Where(p => p.GetMethod is { IsPublic: true } && p.GetIndexParameters().Length == 0).Select(p => p.Name + " " + Format(p.GetValue(c))));
        }
        return c.GetType().Name + ": " + string.Join(", ", parts);
    }

    /// <summary>
    /// Case order matters. Material must come before Object, and string before IEnumerable, since a
    /// string is also IEnumerable. The Object cases use Unity's bool test, so a destroyed object
    /// prints "null".
    /// </summary>
    static string Format(object v) => v switch
    {
        null => "null",
        Material m => m ? m.name + " (texture " + Format(m.mainTexture) + ")" : "null",
        UnityEngine.Object o => o ? o.name : "null",
        string s => '"' + s + '"',
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]",
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
        _ => v.ToString(),
    };

    /// <summary>Reads commands until the input ends or the game quits; the first argument is the data folder.</summary>
    static void Main(string[] args)
    {
        // Without an argument, progress and screenshots go to a folder named "save" under the
        // working directory.
        Start(args.Length > 0 ? args[0] : "save");
        string line;
        // quit is checked before each read, so a command that quits the game ends the loop before
        // the next line is consumed.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e) when (e is ArgumentException or FormatException or IndexOutOfRangeException)
            {
                // Only these three kinds of exception are reported and skipped; any other escapes
                // Main and ends the program.
                Console.WriteLine("bad command: " + e.Message);
            }
        }
    }
}
