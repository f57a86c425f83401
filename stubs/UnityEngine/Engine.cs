// Stand-in for the Unity player itself, the part the host drives: the frame loop with its messages
// in Unity's order, the 0.02 s game clock, Invoke timers, coroutines, 2D contacts, DOTween's
// updates, scene loading and destroying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every Frame counts as exactly this much game time, unlike Unity, whose frame time
        /// varies; only its fixed timestep defaults to 0.02 s.
        /// </summary>
        public const float Step = 0.02f;
        public static int frame;
        public static bool quit;
        public static string scene, DataPath;
        /// <summary>The host's scene builders, standing in for Unity's scene files.</summary>
        public static readonly Dictionary<string, Action> Scenes = new();
        internal static readonly List<GameObject> objects = new();
        /// <summary>Scene loads in order: as in Unity, a load held by allowSceneActivation blocks the ones after it.</summary>
        internal static readonly Queue<AsyncOperation> pending = new();

        class Timer { public MonoBehaviour owner; public int due, repeat; public Action act; }
        class Routine { public MonoBehaviour owner; public IEnumerator it; public int until, stepped; }

        static readonly List<Timer> timers = new();
        static readonly List<Routine> routines = new();
        static readonly List<Action> atFrameEnd = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new();

        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>Starts a run over a data folder: clears everything and opens the first scene.</summary>
        public static void Start(string dataPath, string firstScene)
        {
            foreach (var g in objects.ToList()) DestroyNow(g);
            timers.Clear();
            routines.Clear();
            atFrameEnd.Clear();
            pending.Clear();
            quit = false;
            DataPath = dataPath;
            PlayerPrefs.values = null;
            Load(firstScene);
        }

        /// <summary>Keeps an object out of the scene, as a prefab that Object.Instantiate clones.</summary>
        public static GameObject Prefab(GameObject g)
        {
            g.prefab = true;
            objects.Remove(g);
            return g;
        }

        public static IEnumerable<T> Active<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        /// <summary>Runs an action once at the end of the next frame.</summary>
        public static void AtFrameEnd(Action act) => atFrameEnd.Add(act);

        public static void Wait(float seconds)
        {
            for (int i = Frames(seconds); i > 0 && !quit; i--) Frame();
        }

        public static void Frame()
        {
            frame++;
            if (pending.Count > 0 && pending.Peek().allowSceneActivation) Load(pending.Dequeue().scene);
            foreach (var b in Live().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            // FixedUpdate is sent once every frame here, whereas Unity sends it as many times as
            // whole fixed steps have passed, which can be none.
            Each("FixedUpdate");
            Contacts();
            Each("Update");
            foreach (var t in timers.Where(t => t.due <= frame).ToList())
            {
                if (!timers.Contains(t)) continue;
                if (t.repeat > 0) t.due += t.repeat;
                else timers.Remove(t);
                if (t.owner is null || t.owner) t.act();
            }
            timers.RemoveAll(t => t.owner is not null && !t.owner);
            Resume(false);
            DG.Tweening.Tween.UpdateAll(Step);
            Each("LateUpdate");
            foreach (var act in atFrameEnd.ToList())
            {
                atFrameEnd.Remove(act);
                act();
            }
            Resume(true);
            Input.mouseButtonDown = false;
            Input.keyDown = KeyCode.None;
            Input.touches = new Touch[0];
        }

        /// <summary>Checked as each behaviour comes up, so one turned off by an earlier one gets no message.</summary>
        static IEnumerable<MonoBehaviour> Live() => Active<MonoBehaviour>().Where(b => b && b.enabled && b.gameObject.activeInHierarchy);

        static void Each(string message)
        {
            foreach (var b in Live().Where(b => b.started)) Call(b, message);
        }

        /// <summary>Boxes that start to overlap send OnTriggerEnter2D(other) to both objects.</summary>
        static void Contacts()
        {
            // Any two enabled boxes raise the message here, and only on entry. Unity sends 2D
            // trigger messages only when a trigger collider and a Rigidbody2D are involved, and it
            // also sends OnTriggerStay2D and OnTriggerExit2D.
            var boxes = Active<BoxCollider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            foreach (var a in boxes)
                foreach (var b in boxes.Where(b => b != a && Overlap(a, b)))
                {
                    now.Add((a, b));
                    if (!touching.Contains((a, b)) && a && b)
                        a.gameObject.SendMessage("OnTriggerEnter2D", b);
                }
            touching = now;
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position, sa = a.transform.localScale, sb = b.transform.localScale;
            // The test is axis-aligned on x and y at the object's position, with no offset or
            // rotation, both of which Unity's BoxCollider2D takes into account.
            return Math.Abs(pa.x - pb.x) * 2 < a.size.x * sa.x + b.size.x * sb.x && Math.Abs(pa.y - pb.y) * 2 < a.size.y * sa.y + b.size.y * sb.y;
        }

        static void Load(string name)
        {
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) DestroyNow(g);
            scene = name;
            Scenes[name]();
        }

        internal static void DestroyNow(GameObject g)
        {
            if (!g) return;
            var tree = g.Tree().ToList();
            foreach (var b in tree.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
                if (b.awoken) Call(b, "OnDestroy");
            }
            foreach (var o in tree)
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
                objects.Remove(o);
            }
            g.transform.parent = null;
        }

        internal static void Enable(MonoBehaviour b, bool on)
        {
            if (on && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled) Call(b, on ? "OnEnable" : "OnDisable");
        }

        /// <summary>Calls a message by name, private ones too; like Unity, an exception is logged and the frame goes on.</summary>
        public static void Call(object target, string name, object arg = null)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) Guard(() => m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }));
        }

        static bool Guard(Func<object> act)
        {
            try
            {
                return act() is true;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e is TargetInvocationException { InnerException: { } inner } ? inner : e);
                return false;
            }
        }

        /// <summary>
        /// Delays are rounded up to whole frames, so 0.3 s waits 15 frames, whereas Unity's Invoke
        /// and WaitForSeconds go by elapsed time.
        /// </summary>
        static int Frames(float seconds) => Math.Max(0, (int)Math.Ceiling(seconds / Step - 1e-3));

        internal static void After(MonoBehaviour owner, float seconds, float repeat, Action act) =>
            timers.Add(new Timer { owner = owner, due = frame + Frames(seconds), repeat = repeat > 0 ? Math.Max(1, Frames(repeat)) : 0, act = act });

        internal static void Cancel(MonoBehaviour owner) => timers.RemoveAll(t => t.owner == (object)owner);

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator it)
        {
            var r = new Routine { owner = owner, it = it };
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            r.stepped = frame;
            if (!Guard(() => r.it.MoveNext())) routines.Remove(r);
            else if (r.it.Current is WaitForSeconds w) r.until = frame + Frames(w.seconds);
        }

        /// <summary>Resumes the coroutines whose yield is over: at the end of the frame only those waiting for it.</summary>
        static void Resume(bool endOfFrame)
        {
            foreach (var r in routines.ToList())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                    continue;
                }
                if (r.stepped == frame) continue;
                bool ready = r.it.Current switch
                {
                    WaitForEndOfFrame => endOfFrame,
                    WaitForSeconds => !endOfFrame && frame >= r.until,
                    CustomYieldInstruction c => !endOfFrame && !c.keepWaiting,
                    _ => !endOfFrame,
                };
                if (ready) Advance(r);
            }
        }
    }
}
