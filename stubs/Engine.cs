// Stand-in for the Unity engine, which can't be had here: the frame loop in simulated time, scene
// loading, the messages that behaviours get by name, coroutines, input and the log. It draws
// nothing and plays no sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The engine player's loop: the start hands it the scenes by build index and runs frames.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int activeScene = -1, pendingScene = -1;
        static Action[] scenes;

        /// <summary>Drops every object, then loads scene 0 of these scenes.</summary>
        public static void Start(params Action[] sceneBuilders)
        {
            objects.ForEach(o => o.Destroy());
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            Time.frame = 0;
            Input.Clear();
            scenes = sceneBuilders;
            SceneManager.LoadScene(0);
            Frame();
        }

        /// <summary>One frame of 1/60 s: Start, Update, due coroutines, physics, a pending load.</summary>
        public static void Frame()
        {
            Time.frame++;
            Input.NextFrame();
            foreach (var b in behaviours.ToList())
            {
                if (!b.started && b && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (var b in behaviours.ToList())
            {
                if (b.started && b && b.gameObject.activeInHierarchy)
                {
                    Send(b, "Update");
                }
            }
            foreach (var c in coroutines.ToList())
            {
                if (coroutines.Contains(c) && c.Due())
                {
                    c.Step();
                }
            }
            Physics2D.Step();
            if (pendingScene >= 0)
            {
                LoadPending();
            }
        }

        internal static void Send(MonoBehaviour target, string message, params object[] args)
        {
            var method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(target, args);
        }

        static bool Kept(GameObject o)
        {
            return o.persistent || (o.transform.parent != null && Kept(o.transform.parent.gameObject));
        }

        static void LoadPending()
        {
            activeScene = pendingScene;
            pendingScene = -1;
            foreach (var o in objects.Where(o => !Kept(o)).ToList())
            {
                o.Destroy();
                objects.Remove(o);
            }
            behaviours.RemoveAll(b => !b);
            coroutines.RemoveAll(c => !c.owner);
            int first = behaviours.Count;
            scenes[activeScene]();
            foreach (var b in behaviours.Skip(first).ToList())
            {
                Send(b, "Awake");
            }
        }
    }

    public static class Time
    {
        internal static int frame;
        internal static double now => frame / 60.0;
        public static float deltaTime => 1f / 60;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>One running enumerator: it resumes the frame after a null, once its wait has passed,
    /// or once the coroutine it yielded has ended.</summary>
    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        bool done;
        int steppedAt;
        double resumeAt;
        Coroutine waitingFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Due()
        {
            return Time.frame > steppedAt && Time.now + 1e-6 >= resumeAt && (waitingFor == null || waitingFor.done);
        }

        internal void Step()
        {
            steppedAt = Time.frame;
            if (!routine.MoveNext())
            {
                done = true;
                Engine.coroutines.Remove(this);
                return;
            }
            var wait = routine.Current as WaitForSeconds;
            resumeAt = wait == null ? 0 : Time.now + wait.seconds;
            waitingFor = routine.Current as Coroutine;
        }
    }

    public enum KeyCode { LeftArrow, RightArrow }

    /// <summary>The player's mouse and keys, as the start sets them before each frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        static bool heldLastFrame, letGo;

        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && letGo; }
        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }

        internal static void NextFrame()
        {
            letGo = heldLastFrame && !mouseHeld;
            heldLastFrame = mouseHeld;
        }

        internal static void Clear()
        {
            mousePosition = Vector3.zero;
            mouseHeld = heldLastFrame = letGo = false;
            keysHeld.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.pendingScene = sceneBuildIndex; }
        public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.activeScene }; }
    }
}
