// Stands in for the Unity engine's player loop: the host registers scene builders, loads scenes and
// steps frames of simulated time. Also the engine's scene manager, time, input and screen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string pendingScene;
        static bool loading;

        /// <summary>Raised after each frame's updates, and when the host is cleared.</summary>
        internal static event Action<float, float> frame;
        internal static event Action cleared;

        public static string scene { get; private set; }

        public static void Register(string sceneName, Action build) { builders[sceneName] = build; }

        /// <summary>Takes the object and its children out of the scene: it gets no messages and is not found.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (var o in go.transform.Tree()) objects.Remove(o);
            return go;
        }

        /// <summary>Builds the scene now; Awake and OnEnable run once all its objects and fields are set.</summary>
        public static void Load(string sceneName)
        {
            foreach (var go in objects.Where(o => !o.persistent && o.transform.parent == null).ToList()) Remove(go);
            scene = sceneName;
            var before = objects.ToList();
            loading = true;
            try { builders[sceneName](); }
            finally { loading = false; }
            Wake(objects.Except(before).ToList());
        }

        /// <summary>Awake and OnEnable for every behaviour of the objects that is active in the scene.</summary>
        internal static void Wake(IEnumerable<GameObject> gameObjects)
        {
            foreach (var go in gameObjects)
                foreach (var mb in go.Behaviours())
                    if (mb && go.activeInHierarchy) mb.Wake();
        }

        internal static void LoadAtEndOfFrame(string sceneName) { pendingScene = sceneName; }

        /// <summary>One frame of the given length: Start, Update, coroutines, tweens, then destruction and scene loads.</summary>
        public static void Frame(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.Behaviours()).ToList();
            foreach (var mb in live.Where(m => !m.started))
            {
                mb.started = true;
                if (mb) mb.Send("Start");
            }
            foreach (var mb in live) if (mb && mb.gameObject.activeInHierarchy) mb.Send("Update");
            foreach (var co in coroutines.ToList())
                if (co.resumeFrame <= Time.frameCount && co.resumeAt <= Time.time && co.owner && co.owner.gameObject.activeInHierarchy) Resume(co);
            frame?.Invoke(Time.deltaTime, seconds);
            Input.keysUp.Clear();
            foreach (var obj in toDestroy.ToList())
                if (obj is GameObject go) Remove(go); else if (obj) Object.Gone(obj);
            toDestroy.Clear();
            if (pendingScene == null) return;
            string next = pendingScene;
            pendingScene = null;
            Load(next);
        }

        /// <summary>Steps the given seconds of frames at the given rate.</summary>
        public static void Run(float seconds, int framesPerSecond = 60)
        {
            int frames = (int)Math.Round(seconds * framesPerSecond);
            for (int i = 0; i < frames; i++) Frame(1f / framesPerSecond);
        }

        /// <summary>Releases the key in the next frame.</summary>
        public static void KeyUp(KeyCode key) { Input.keysUp.Add(key); }

        /// <summary>Destroys every object and clears the engine's state, for a new run.</summary>
        public static void Clear()
        {
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) Remove(go);
            objects.Clear();
            toDestroy.Clear();
            coroutines.Clear();
            builders.Clear();
            pendingScene = scene = null;
            Time.timeScale = 1;
            Time.time = 0;
            Input.keysUp.Clear();
            PlayerPrefs.values.Clear();
            Application.openedURL = null;
            Application.quitRequested = false;
            cleared?.Invoke();
        }

        internal static void Add(GameObject go) { if (!objects.Contains(go)) objects.Add(go); }

        internal static bool Live(GameObject go) { return !loading && objects.Contains(go); }

        internal static void Remove(GameObject go)
        {
            foreach (var o in go.transform.Tree().Reverse().ToList())
            {
                foreach (var c in o.components.ToList()) Object.Gone(c);
                o.destroyed = true;
                objects.Remove(o);
            }
            go.transform.SetParent(null, false);
        }

        internal static void Resume(Coroutine co)
        {
            if (!co.routine.MoveNext())
            {
                coroutines.Remove(co);
                return;
            }
            co.resumeFrame = Time.frameCount + 1;
            co.resumeAt = Time.time + (co.routine.Current is WaitForSeconds w ? w.seconds : 0);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    namespace SceneManagement
    {
        public static class SceneManager
        {
            public static void LoadScene(string sceneName) { EngineHost.LoadAtEndOfFrame(sceneName); }
        }
    }
}
