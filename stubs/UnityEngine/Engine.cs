// Plain stand-in for the Unity engine, not the engine: the frame loop that the start calls, time,
// input, cursor, log, scenes, and the animator and audio source that only record their state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 0.02f;
        internal static float time;
        internal static List<(MonoBehaviour target, string method, float due)> timers = new List<(MonoBehaviour, string, float)>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        // Drops every object and timer, for a fresh start.
        public static void Reset()
        {
            GameObject.all.Clear();
            timers.Clear();
            Time.timeScale = 1;
        }

        public static void Frame()
        {
            var fresh = Object.FindObjectsOfType<MonoBehaviour>().Where(started.Add).ToList();
            // Awake runs here, at the start of the next frame, for each behaviour not seen before.
            // Unity calls it when the component is created on an active object.
            fresh.ForEach(b => Call(b, "Awake"));
            fresh.ForEach(b => Call(b, "Start"));
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Physics.Step(frameTime);
            }
            time += Time.deltaTime;
            foreach (var t in timers.Where(t => t.due <= time).ToList())
            {
                timers.Remove(t);
                if (GameObject.all.Contains(t.target.gameObject)) Call(t.target, t.method);
            }
            Each("Update");
            SceneManager.EndFrame();
            Input.EndFrame();
        }

        static void Each(string method)
        {
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>())
                if (b.gameObject.activeInHierarchy) Call(b, method);
        }

        static void Call(MonoBehaviour b, string method, params object[] args)
        {
            var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && m.GetParameters().Length == args.Length) m.Invoke(b, args);
        }

        // A message reaches every behaviour on a live, active object, private methods included.
        internal static void Send(GameObject g, string method, object arg)
        {
            if (GameObject.all.Contains(g) && g.activeInHierarchy)
                foreach (var b in g.GetComponents<MonoBehaviour>()) Call(b, method, arg);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Every frame lasts a fixed 0.02 s scaled by timeScale, and FixedUpdate runs once per
        /// frame. In Unity, deltaTime is the measured time of the last frame.
        /// </summary>
        public static float deltaTime => Engine.frameTime * timeScale;
    }

    public static class Input
    {
        // Set by the start: the keys held in this frame and the mouse axes.
        public static HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static float mouseX, mouseY;
        static HashSet<KeyCode> before = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static float GetAxisRaw(string axisName) => axisName switch
        {
            "Horizontal" => Axis(KeyCode.D, KeyCode.A),
            "Vertical" => Axis(KeyCode.W, KeyCode.S),
            "Mouse X" => mouseX,
            "Mouse Y" => mouseY,
            _ => throw new ArgumentException("no axis " + axisName),
        };

        static float Axis(KeyCode plus, KeyCode minus) => (GetKey(plus) ? 1 : 0) - (GetKey(minus) ? 1 : 0);
        internal static void EndFrame() => before = new HashSet<KeyCode>(held);

        public static void ReleaseAll()
        {
            held.Clear();
            before.Clear();
            mouseX = mouseY = 0;
        }
    }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Animator : Component
    {
        public string state;
        /// <summary>
        /// Only records the state name, ignoring layer and normalizedTime, and nothing animates,
        /// unlike Unity.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
        public override string ToString() => "Animator " + state;
    }

    // No sound is made: a source only knows whether it is playing.
    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, whereas in Unity it turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public override string ToString() => isPlaying ? "AudioSource playing" : "AudioSource stopped";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        // Filled by the start: each scene's name and the code that builds it.
        public static List<(string name, Action build)> buildList = new List<(string, Action)>();
        static Scene active;
        static int? pending;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => LoadScene(buildList.FindIndex(s => s.name == sceneName));

        // Takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex >= 0 && sceneBuildIndex < buildList.Count) pending = sceneBuildIndex;
            else Debug.Log("Scene " + sceneBuildIndex + " is not in the build list");
        }

        internal static void EndFrame()
        {
            if (!(pending is int index)) return;
            pending = null;
            GameObject.all.RemoveAll(g => !g.keptOnLoad);
            active = new Scene { name = buildList[index].name, buildIndex = index };
            buildList[index].build();
        }
    }
}
