// Stand-in for the Unity engine's services: time, input, logging, physics 2D, cameras, sprites,
// resources, audio and animators, as the game's scripts call them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, WindowsPlayer = 2, LinuxPlayer = 13 }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at one sixtieth of a second for every frame, unlike Unity, which reports the
        /// measured duration of the last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static bool isPlaying { get; internal set; }
        /// <summary>
        /// isEditor, platform and loadedLevel give fixed values here, while Unity reports the
        /// running build, platform and scene.
        /// </summary>
        public static bool isEditor { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
        public static int loadedLevel { get { return 0; } }
        /// <summary>
        /// The index is ignored and a reload is requested from Host, unlike Unity, which loads the
        /// scene with that build index.
        /// </summary>
        public static void LoadLevel(int index) { Host.RequestReload(); }
        internal static void Log(string message, LogType type)
        {
            Console.WriteLine(message.Replace("\r", "").Replace("\n", " "));
            if (logMessageReceived != null) logMessageReceived(message, "", type);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, unlike Unity, which reports the current window size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Application.Log("" + message, LogType.Log); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Application.Log("Warning: " + message, LogType.Warning); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Application.Log("Error: " + message, LogType.Error); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { Application.Log("Exception: " + e, LogType.Exception); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Input
    {
        internal static readonly HashSet<int> buttonsDown = new HashSet<int>();
        internal static readonly HashSet<string> keysDown = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
        public static bool GetKeyDown(string name) { return keysDown.Contains(name); }
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    // ---- physics 2D ------------------------------------------------------------------------

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public abstract Bounds bounds { get; }
        internal abstract bool Overlaps(Vector2 point, float radius);
        internal abstract float RayDistance(Vector2 origin, Vector2 dir);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;
        /// <summary>
        /// The box is placed by position and offset only, and the transform's scale and rotation
        /// are not applied, unlike Unity's BoxCollider2D.
        /// </summary>
        public override Bounds bounds { get { return new Bounds((Vector2)transform.position + offset, size); } }
        internal override bool Overlaps(Vector2 p, float r)
        {
            var b = bounds;
            var closest = new Vector2(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y));
            return Vector2.Distance(closest, p) <= r;
        }
        internal override float RayDistance(Vector2 o, Vector2 d)
        {
            var b = bounds;
            float tMin = 0, tMax = float.MaxValue;
            float[] origin = { o.x, o.y }, dir = { d.x, d.y }, min = { b.min.x, b.min.y }, max = { b.max.x, b.max.y };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(dir[i]) < 1e-9f) { if (origin[i] < min[i] || origin[i] > max[i]) return -1; continue; }
                float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            return tMin <= tMax ? tMin : -1;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        /// <summary>
        /// Points are shifted by the transform's position only, with no rotation or scale, unlike
        /// Unity's PolygonCollider2D.
        /// </summary>
        Vector2[] World() { var p = (Vector2)transform.position; return points.Select(x => x + p).ToArray(); }
        public override Bounds bounds
        {
            get
            {
                var w = World();
                float minX = w.Min(v => v.x), maxX = w.Max(v => v.x), minY = w.Min(v => v.y), maxY = w.Max(v => v.y);
                return new Bounds(new Vector2((minX + maxX) / 2, (minY + maxY) / 2), new Vector2(maxX - minX, maxY - minY));
            }
        }
        bool Inside(Vector2 p, Vector2[] w)
        {
            bool inside = false;
            for (int i = 0, j = w.Length - 1; i < w.Length; j = i++)
                if ((w[i].y > p.y) != (w[j].y > p.y) && p.x < (w[j].x - w[i].x) * (p.y - w[i].y) / (w[j].y - w[i].y) + w[i].x)
                    inside = !inside;
            return inside;
        }
        internal override bool Overlaps(Vector2 p, float r)
        {
            var w = World();
            if (Inside(p, w)) return true;
            for (int i = 0, j = w.Length - 1; i < w.Length; j = i++)
            {
                var e = w[i] - w[j];
                float t = Mathf.Clamp01(((p.x - w[j].x) * e.x + (p.y - w[j].y) * e.y) / (e.x * e.x + e.y * e.y));
                if (Vector2.Distance(w[j] + e * t, p) <= r) return true;
            }
            return false;
        }
        internal override float RayDistance(Vector2 o, Vector2 d)
        {
            var w = World();
            if (Inside(o, w)) return 0;
            float best = -1;
            for (int i = 0, j = w.Length - 1; i < w.Length; j = i++)
            {
                var e = w[i] - w[j];
                float den = d.x * e.y - d.y * e.x;
                if (Math.Abs(den) < 1e-9f) continue;
                var q = w[j] - o;
                float t = (q.x * e.y - q.y * e.x) / den, s = (q.x * d.y - q.y * d.x) / den;
                if (t >= 0 && s >= 0 && s <= 1 && (best < 0 || t < best)) best = t;
            }
            return best;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        static IEnumerable<Collider2D> Colliders(int mask)
        {
            return Host.Components().OfType<Collider2D>().Where(c => c.isActiveAndEnabled && (mask & (1 << c.gameObject.layer)) != 0);
        }
        /// <summary>
        /// A layerMask of -1 takes every layer, whereas Unity's default,
        /// Physics2D.DefaultRaycastLayers, leaves out the Ignore Raycast layer.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1)
        {
            return Colliders(layerMask).FirstOrDefault(c => c.Overlaps(point, radius));
        }
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1) { return OverlapCircle(point, 0, layerMask); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = -1)
        {
            var dir = direction / direction.magnitude;
            var hit = new RaycastHit2D();
            foreach (var c in Colliders(layerMask))
            {
                float t = c.RayDistance(origin, dir);
                if (t >= 0 && t <= distance && (hit.collider == null || t < hit.distance)) hit = new RaycastHit2D { collider = c, distance = t };
            }
            return hit;
        }
    }

    // ---- cameras and sprites ---------------------------------------------------------------

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;
        public static Camera main
        {
            get { return Host.Components().OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.tag == "MainCamera"); }
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Maps as an orthographic camera with no rotation even when orthographic is false,
            // unlike Unity, which uses a perspective projection then.
            float unit = orthographicSize * 2 / Screen.height;
            return new Vector3(transform.position.x + (p.x - Screen.width / 2f) * unit, transform.position.y + (p.y - Screen.height / 2f) * unit, transform.position.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float unit = orthographicSize * 2 / Screen.height;
            return new Vector3((p.x - transform.position.x) / unit + Screen.width / 2f, (p.y - transform.position.y) / unit + Screen.height / 2f, 0);
        }
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public float pixelsPerUnit;
        /// <summary>
        /// The pivot is dropped, so bounds are always centred on the origin, unlike Unity, where
        /// the pivot places the sprite relative to its transform.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
        {
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
        }
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector2(rect.width, rect.height) / pixelsPerUnit); } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Bounds bounds { get { return new Bounds(transform.position, sprite == null ? Vector3.zero : sprite.bounds.size); } }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static string Root { get { return Path.Combine("Assets", "Resources"); } }

        static Object LoadFile(string file)
        {
            Object asset;
            if (loaded.TryGetValue(file, out asset)) return asset;
            if (file.EndsWith(".png"))
            {
                var bytes = File.ReadAllBytes(file);
                int w = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
                int h = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
                asset = Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));
            }
            else asset = new TextAsset(File.ReadAllText(file));
            asset.name = Path.GetFileNameWithoutExtension(file);
            loaded[file] = asset;
            return asset;
        }

        public static Object Load(string path)
        {
            var dir = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault();
            return file == null ? null : LoadFile(file);
        }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f).Select(LoadFile).OfType<T>().ToArray();
        }
    }

    // ---- audio and animation ---------------------------------------------------------------

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        float endsAt = -1;
        /// <summary>
        /// No sound is made; isPlaying only compares Time.time with the clip length and ignores
        /// pitch, which in Unity changes how long the clip plays.
        /// </summary>
        public void Play() { endsAt = clip == null ? -1 : Time.time + clip.length; }
        public bool isPlaying { get { return Time.time < endsAt; } }
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public RuntimeAnimatorController runtimeAnimatorController;
        /// <summary>
        /// Triggers here are plain bools that stay set until ResetTrigger, and any name is stored,
        /// unlike Unity, where a transition consumes a trigger and an undeclared parameter is
        /// ignored with a warning.
        /// </summary>
        public void SetTrigger(string name) { bools[name] = true; }
        public void ResetTrigger(string name) { bools[name] = false; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return name != null && bools.TryGetValue(name, out v) && v; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }
    }

    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    // ---- attributes ------------------------------------------------------------------------

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.All)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
}
