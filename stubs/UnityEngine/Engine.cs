// Stand-in for the Unity engine (not Unity's code): the player loop, with Time, Input, Application, PlayerPrefs,
// Debug, Random and Mathf, only as far as Loop Taxi's scripts and its Player call them. The host (Player, tests)
// loads a scene, which starts afresh, and runs frames of 0.02 s game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs a scene of GameObjects frame by frame: Load rebuilds it and wakes its active
    /// behaviours, Frame calls Start, FixedUpdate, trigger checks, Update and due coroutine steps
    /// in that order, and Run repeats Frame for a span of game time.
    /// </summary>
    public static class Engine
    {
        sealed class Routine { public MonoBehaviour owner; public IEnumerator steps; public double resumeAt; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        static bool loading;
        static int frame;
        static double Now => frame * (double)Time.deltaTime;

        // the host builds the scene's objects in build(); then each active behaviour wakes, in the scene's order
        public static void Load(string prefsFile, Action build)
        {
            objects.Clear();
            routines.Clear();
            touching.Clear();
            frame = 0;
            Input.Release();
            Advertisements.Advertisement.isInitialized = false;
            PlayerPrefs.Open(prefsFile);
            loading = true;
            build();
            loading = false;
            foreach (var g in objects.ToArray()) Awake(g);
        }

        // takes an object and its children out of the scene: a prefab, which never runs
        public static GameObject Prefab(GameObject root)
        {
            foreach (var g in root.Hierarchy())
            {
                g.scene = false;
                objects.Remove(g);
            }
            return root;
        }

        internal static void AwakeTree(GameObject root)
        {
            if (!loading) foreach (var g in root.Hierarchy()) Awake(g);
        }

        static void Awake(GameObject g)
        {
            if (!g.scene || !g.activeInHierarchy) return;
            foreach (var b in g.GetComponents<MonoBehaviour>().Where(b => !b.awoken))
            {
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        static bool Runs(MonoBehaviour b) => b.alive && b.awoken && b.gameObject.activeInHierarchy;

        static MonoBehaviour[] Behaviours() => objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

        public static void Frame()
        {
            frame++;
            foreach (var b in Behaviours().Where(b => !b.started))
                if (Runs(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            // Exactly one FixedUpdate per frame, whereas Unity runs FixedUpdate on its own fixed
            // timestep, zero or more times a frame.
            foreach (var b in Behaviours()) if (b.started && Runs(b)) Call(b, "FixedUpdate");
            Triggers();
            foreach (var b in Behaviours()) if (b.started && Runs(b)) Call(b, "Update");
            foreach (var r in routines.ToArray())
                if (!Runs(r.owner)) routines.Remove(r);
                else if (Now >= r.resumeAt - 1e-6 && !Step(r)) routines.Remove(r);
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Frame();
        }

        // when two active colliders begin to overlap, OnTriggerEnter runs on the behaviours of both objects
        static void Triggers()
        {
            // OnTriggerEnter fires for any two overlapping boxes with no Rigidbody or isTrigger
            // needed, unlike Unity.
            var boxes = Object.FindObjectsOfType<BoxCollider>();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Length; i++)
                for (int j = i + 1; j < boxes.Length; j++)
                    if (boxes[i].Overlaps(boxes[j])) now.Add((boxes[i], boxes[j]));
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)))
            {
                Enter(a, b);
                Enter(b, a);
            }
            touching = now;
        }

        static void Enter(Collider self, Collider other)
        {
            foreach (var b in self.GetComponents<MonoBehaviour>())
                if (Runs(b) && other.alive) Call(b, "OnTriggerEnter", other);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var r = new Routine { owner = owner, steps = steps };
            if (Step(r)) routines.Add(r);
        }

        static bool Step(Routine r)
        {
            try
            {
                if (!r.steps.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
            r.resumeAt = Now + ((WaitForSeconds)r.steps.Current).seconds;
            return true;
        }

        // a script's exception is logged and the loop goes on, as in Unity
        static void Call(MonoBehaviour b, string name, params object[] args)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s, unlike Unity, where deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
    }

    // the mouse button, pressed and released by the host
    public static class Input
    {
        static bool held, down;
        public static void Press() { held = down = true; }
        public static void Release() { held = false; }
        internal static void EndFrame() { down = false; }
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        /// <summary>
        /// Always 0, so touch input never arrives and only the mouse calls work.
        /// </summary>
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => default;
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer here, so code for Android never runs.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        // no browser here: it says which address it was asked to open
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
    }

    // kept in a plain text file, one key=value a line, that the host names
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();
        static string file;

        internal static void Open(string path)
        {
            file = path;
            prefs.Clear();
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                int split = line.IndexOf('=');
                if (split > 0) prefs[line.Substring(0, split)] = line.Substring(split + 1);
            }
        }

        public static int GetInt(string key) => int.TryParse(GetString(key), out var n) ? n : 0;
        public static string GetString(string key) => prefs.TryGetValue(key, out var v) ? v : "";
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
            // Writes the file on every set, where Unity writes PlayerPrefs to disk on quit or on
            // PlayerPrefs.Save.
            Save();
        }

        public static void DeleteAll()
        {
            prefs.Clear();
            Save();
        }

        static void Save() => File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) { generator = new System.Random(seed); }

        // int: max excluded; float: both ends
        public static int Range(int min, int max) => generator.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * generator.Next(1000001) / 1000000f;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }
}
