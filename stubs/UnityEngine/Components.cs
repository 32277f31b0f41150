// Stands in for the Unity engine's built-in components, camera, 2D physics queries, logging,
// PlayerPrefs and Application. Renderers, audio and particles only hold their state; Debug.Log,
// AudioSource.Play and Application.OpenURL print a line each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float orthographicSize = 5f;
        Matrix4x4? _projection;

        public static Camera main
        {
            get
            {
                return EngineHost.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
                    .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c);
            }
        }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                float aspect = (float)Screen.width / Screen.height;
                // Always an orthographic matrix from orthographicSize and the screen's aspect,
                // unless one was set, unlike Unity, where a perspective camera gives a perspective
                // projection.
                return _projection ?? Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect,
                    -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
            }
            set { _projection = value; }
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            // Only the camera's position is taken away, so its rotation and scale are ignored,
            // unlike Unity, which applies the camera's whole world-to-camera transform.
            Vector3 view = p - transform.position;
            Vector3 ndc = projectionMatrix.MultiplyPoint(new Vector3(view.x, view.y, -view.z));
            return new Vector3((ndc.x + 1) / 2 * Screen.width, (ndc.y + 1) / 2 * Screen.height, view.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float depth = float.IsInfinity(p.z) ? farClipPlane : p.z;
            float ndcZ = projectionMatrix.MultiplyPoint(new Vector3(0, 0, -depth)).z;
            Vector3 view = projectionMatrix.inverse.MultiplyPoint(new Vector3(p.x / Screen.width * 2 - 1, p.y / Screen.height * 2 - 1, ndcZ));
            return transform.position + new Vector3(view.x, view.y, -view.z);
        }
    }

    public class Collider2D : Component { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float worldRadius { get { return radius * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y)); } }
    }

    /// <summary>
    /// Holds only the collider and the distance, unlike Unity's RaycastHit2D, which also gives the
    /// point, normal and fraction of a hit.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        static IEnumerable<CircleCollider2D> Colliders(int layerMask)
        {
            // Only circle colliders take part, unlike Unity, where every Collider2D shape is found
            // by these queries.
            return EngineHost.objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
                .SelectMany(o => o.components.OfType<CircleCollider2D>());
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = -1)
        {
            return Colliders(layerMask).Where(c => Vector2.Distance(c.transform.position, point) <= c.worldRadius).ToArray();
        }

        /// <summary>Every collider the segment enters or starts in, nearest first.</summary>
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = -1)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 d = end - start;
            float length = Vector2.Distance(start, end);
            foreach (var c in Colliders(layerMask))
            {
                Vector2 f = start - (Vector2)c.transform.position;
                float a = d.x * d.x + d.y * d.y, b = 2 * (f.x * d.x + f.y * d.y);
                float disc = b * b - 4 * a * (f.x * f.x + f.y * f.y - c.worldRadius * c.worldRadius);
                if (a == 0 || disc < 0) continue;
                float t1 = (-b - (float)Math.Sqrt(disc)) / (2 * a), t2 = (-b + (float)Math.Sqrt(disc)) / (2 * a);
                if (t2 < 0 || t1 > 1) continue;
                hits.Add(new RaycastHit2D { collider = c, distance = Mathf.Max(t1, 0) * length });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("[log] " + message); }
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for the run, unlike Unity, which saves them to disk between
        /// runs.
        /// </summary>
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, IPhonePlayer, Android }

    public static class Application
    {
        /// <summary>UNITY_PERSISTENT_DATA_PATH, else the folder PersistentData in the working directory.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                path = string.IsNullOrEmpty(path) ? Path.Combine(Directory.GetCurrentDirectory(), "PersistentData") : path;
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>UNITY_PLATFORM (a RuntimePlatform name), else this machine's platform.</summary>
        public static RuntimePlatform platform
        {
            get
            {
                if (Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), out RuntimePlatform p)) return p;
                return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
                    : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        public static string openedURL { get; internal set; }
        public static bool quitRequested { get; internal set; }

        public static void OpenURL(string url)
        {
            openedURL = url;
            Console.WriteLine("[url] " + url);
        }

        /// <summary>
        /// Only records the request; Unity would close the player.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    public class WWW
    {
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        public int positionCount { get { return positions.Length; } set { Array.Resize(ref positions, value); } }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class AnimationClip : Object { public float length; }
    public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips = new AnimationClip[0]; }

    public class Animator : Component
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        internal string playing;
        /// <summary>
        /// Only records the state name; unlike Unity, no animation plays.
        /// </summary>
        public void Play(string stateName) { playing = stateName; }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha, time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
    }

    public class ParticleSystem : Component
    {
        Color startColor = Color.white;
        Gradient lifetimeColor;

        bool playing;
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public MainModule main { get { return new MainModule { system = this }; } }
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule { system = this }; } }

        public struct MainModule
        {
            internal ParticleSystem system;
            public Color startColor { get { return system.startColor; } set { system.startColor = value; } }
        }

        public struct ColorOverLifetimeModule
        {
            internal ParticleSystem system;
            public Gradient color { get { return system.lifetimeColor; } set { system.lifetimeColor = value; } }
        }
    }

    public class ParticleSystemRenderer : Renderer { }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        /// <summary>
        /// playOnAwake is only stored; nothing here plays the clip when the object wakes, unlike
        /// Unity.
        /// </summary>
        public bool loop, playOnAwake = true;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("[sound] " + (clip ? clip.name : "none"));
        }

        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }
}
