// Stand-in for the Unity engine: only the members that the game's scripts call, and Player, the
// frame loop that Unity's player runs, for a scene host to drive. Nothing is drawn or played, and
// time is simulated: each frame advances it by Time.deltaTime.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    public class GameObject
    {
        public string name;
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            // AddComponent on an active object runs Awake at once in Unity; here Awake and Start
            // wait for the next Player.Frame.
            if (component is MonoBehaviour behaviour) Player.behaviours.Add(behaviour);
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent { get; private set; }
        readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Player.timers.Add((Player.time + time, repeatRate, this, methodName));
        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Call(methodName));
        public void StartCoroutine(IEnumerator routine) => Player.Resume(routine);

        // Unity finds these methods by name, private ones included.
        internal object Call(string methodName) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
    }

    /// <summary>
    /// The player's frame loop. Awake runs when an object is first active, Start before its first
    /// Update, Update each frame while active in the hierarchy; then the due Invoke timers and
    /// coroutines run.
    /// </summary>
    public static class Player
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(double at, float repeat, MonoBehaviour target, string method)> timers = new List<(double, float, MonoBehaviour, string)>();
        static readonly List<(double at, int frame, IEnumerator routine)> routines = new List<(double, int, IEnumerator)>();
        internal static double time;
        static int frame;

        /// <summary>A new launch: no objects, no timers, time at 0 and PlayerPrefs read again from their file.</summary>
        public static void Load()
        {
            behaviours.Clear();
            timers.Clear();
            routines.Clear();
            time = frame = 0;
            PlayerPrefs.Reload();
        }

        public static void Frame()
        {
            frame++;
            time += Time.deltaTime;
            foreach (var b in Active().Where(b => !b.awoken)) { b.awoken = true; b.Call("Awake"); }
            foreach (var b in Active().Where(b => !b.started)) { b.started = true; b.Call("Start"); }
            foreach (var b in Active()) b.Call("Update");
            foreach (var timer in timers.Where(t => t.at <= time).ToList())
            {
                timers.Remove(timer);
                if (timer.repeat > 0) timers.Add((timer.at + timer.repeat, timer.repeat, timer.target, timer.method));
                timer.target.Call(timer.method);
            }
            // Coroutines keep resuming here after their object is deactivated, unlike Unity, which
            // stops a GameObject's coroutines when it is deactivated.
            foreach (var r in routines.Where(r => r.frame < frame && r.at <= time).ToList())
            {
                routines.Remove(r);
                Resume(r.routine);
            }
            Input.Clear();
        }

        /// <summary>Lets game time pass, a frame each Time.deltaTime.</summary>
        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Frame();
        }

        public static void Quit()
        {
            foreach (var b in behaviours) b.Call("OnApplicationQuit");
        }

        static List<MonoBehaviour> Active() => behaviours.Where(b => b.gameObject.activeInHierarchy).ToList();

        // Runs a coroutine to its next yield; it resumes after its WaitForSeconds, or the next frame.
        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add((time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), frame, routine));
        }
    }

    public static class Time
    {
        // 64 frames a second: a power of two, so whole seconds add up exactly.
        public static readonly float deltaTime = 1f / 64;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        static bool down, up;

        /// <summary>
        /// Only button 0 ever reports here, from Touch. Unity reads any mouse button from the
        /// device.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        /// <summary>For the host: the finger goes down or up at a screen position, seen in the next frame.</summary>
        public static void Touch(bool pressed, Vector3 position)
        {
            mousePosition = position;
            down = pressed;
            up = !pressed;
        }

        internal static void Clear() { down = up = false; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

        // A critically damped spring towards target that takes about smoothTime to get there.
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            return new Vector3(Damp(current.x, target.x, ref currentVelocity.x, smoothTime),
                               Damp(current.y, target.y, ref currentVelocity.y, smoothTime),
                               Damp(current.z, target.z, ref currentVelocity.z, smoothTime));
        }

        static float Damp(float current, float target, ref float velocity, float smoothTime)
        {
            // Unity's SmoothDamp also takes a maximum speed and clamps the result so it does not
            // overshoot the target. This version has neither, so a large step can pass the target.
            float omega = 2f / smoothTime, x = omega * Time.deltaTime;
            float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = current - target, temp = (velocity + omega * change) * Time.deltaTime;
            velocity = (velocity - omega * temp) * decay;
            return target + (change + temp) * decay;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        /// <summary>
        /// Unity clamps each channel to 0..1 before scaling. Here there is no clamp, so a channel
        /// outside that range wraps around in the byte cast.
        /// </summary>
        public static implicit operator Color32(Color c) =>
            new Color32((byte)MathF.Round(c.r * 255), (byte)MathF.Round(c.g * 255), (byte)MathF.Round(c.b * 255), (byte)MathF.Round(c.a * 255));
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public static class Mathf
    {
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static float Sin(float f) => MathF.Sin(f);
        public static float Max(float a, float b) => MathF.Max(a, b);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum SystemLanguage { Turkish, Unknown }

    public static class Application
    {
        /// <summary>The build's bundle identifier, set by the host.</summary>
        public static string identifier = "";

        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "tr" ? SystemLanguage.Turkish : SystemLanguage.Unknown;

        // There is no browser here: the link is printed.
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    /// <summary>Kept in PlayerPrefs.json in the working directory, written at each change.</summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.json";
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs => prefs ??= File.Exists(file)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
            : new Dictionary<string, string>();

        static void Set(string key, string value)
        {
            Prefs[key] = value;
            File.WriteAllText(file, JsonSerializer.Serialize(prefs));
        }

        static string Get(string key, string defaultValue) => Prefs.TryGetValue(key, out var value) ? value : defaultValue;

        public static int GetInt(string key) => int.Parse(Get(key, "0"));
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static float GetFloat(string key) => float.Parse(Get(key, "0"), CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static string GetString(string key) => Get(key, "");
        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteAll()
        {
            prefs = new Dictionary<string, string>();
            File.Delete(file);
        }

        internal static void Reload() { prefs = null; }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    public class AudioClip
    {
        public string name;
    }

    public class AudioSource : Component
    {
        // Sound is a device: the clip's name is printed instead, while the source's object is active.
        public void PlayOneShot(AudioClip clip)
        {
            if (gameObject.activeInHierarchy) Console.WriteLine("Sound: " + clip.name);
        }
    }

    public class Texture2D
    {
        public readonly int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // The size stands in a PNG's header; the pixels are not decoded.
        internal static Texture2D FromPng(byte[] png) => png.Length < 24 ? new Texture2D(0, 0)
            : new Texture2D(BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
    }

    public class Sprite
    {
        public string name = "";
        public Rect rect;

        /// <summary>
        /// The texture and pivot are ignored and only the rect is kept. A Unity sprite keeps its
        /// texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect };
    }

    public static class Resources
    {
        /// <summary>Loads the PNG at Resources/path.png beside the program as a sprite named after the file.</summary>
        public static T Load<T>(string path) where T : class
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (!File.Exists(file)) return null;
            var texture = Texture2D.FromPng(File.ReadAllBytes(file));
            var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            sprite.name = Path.GetFileName(path);
            // Only PNG files load, and only as a Sprite; any other T gives null. Unity's
            // Resources.Load loads any asset type.
            return sprite as T;
        }
    }

    /// <summary>Downloads a file:// or http(s) URL when created; a failed download gives no bytes and an error.</summary>
    public class WWW
    {
        readonly byte[] bytes;
        public readonly string error;

        public WWW(string url)
        {
            try
            {
                var uri = new Uri(url);
                // The download blocks inside the constructor, unlike Unity's WWW, which fills in
                // asynchronously and is waited on with isDone or by yielding it.
                bytes = uri.IsFile ? File.ReadAllBytes(uri.LocalPath) : new HttpClient().GetByteArrayAsync(uri).Result;
            }
            catch (Exception e)
            {
                bytes = new byte[0];
                error = e.GetBaseException().Message;
            }
        }

        public string text => Encoding.UTF8.GetString(bytes);
        public Texture2D texture => Texture2D.FromPng(bytes);
    }
}
