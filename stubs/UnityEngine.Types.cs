// Stand-in for the Unity engine's value types, assets, components and services that the game's
// scripts call: they hold values; Rigidbody2D falls, PlayerPrefs keep a file, Resources read files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3();
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2();
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float f) => new Vector2(a.x * f, a.y * f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp01(float f) => Math.Clamp(f, 0f, 1f);
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// Fixed at 1/60 second, so every frame counts as the same length; Unity measures the real
        /// time between frames.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Application
    {
        public static int targetFrameRate;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720 screen; Unity reports the real window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    // Mouse button 0, pressed and released by the host at a screen point; each is seen for one frame.
    public static class Input
    {
        public static Vector3 mousePosition;
        static bool down, up, pressed, released;

        /// <summary>
        /// The button argument is ignored, so every button number reads the host's one button;
        /// Unity keeps each button apart.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButtonUp(int button) => up;

        public static void Press(Vector3 at)
        {
            mousePosition = at;
            pressed = true;
        }

        public static void Release() => released = true;

        internal static void Next()
        {
            down = pressed;
            up = released;
            pressed = released = false;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// NextDouble stays below 1, so max is never returned; Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                while (v.magnitude > 1f);
                return v;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    // Kept in memory and written by Save to the file that PLAYERPREFS_PATH names (else beside the program).
    public static class PlayerPrefs
    {
        static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
        static Dictionary<string, string> prefs = File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        static string Get(string key, object value) => prefs.TryGetValue(key, out string v) ? v : Convert.ToString(value, CultureInfo.InvariantCulture);
        /// <summary>
        /// A value stored by SetString that is not a number makes this throw; Unity returns the
        /// default for a key saved as another type.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => int.Parse(Get(key, defaultValue), CultureInfo.InvariantCulture);
        public static float GetFloat(string key, float defaultValue = 0f) => float.Parse(Get(key, defaultValue), CultureInfo.InvariantCulture);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => prefs[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => prefs[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void Save() => File.WriteAllLines(path, prefs.Select(p => p.Key + "\t" + p.Value));
        public static void DeleteAll() => prefs.Clear();
    }

    // Finds path.* under Resources/ beside the program.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Load(path) as T;

        public static Object Load(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            string name = Path.GetFileName(path);
            byte[] bytes = File.ReadAllBytes(file);
            switch (Path.GetExtension(file))
            {
                case ".png":
                    // Width and height from the PNG header, 100 pixels a unit.
                    float Size(int at) => (bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3]) / 100f;
                    return new Sprite { name = name, bounds = new Bounds { size = new Vector3(Size(16), Size(20)) } };
                case ".mp3":
                case ".wav":
                    return new AudioClip { name = name };
                default:
                    return new TextAsset { name = name, bytes = bytes };
            }
        }
    }

    public class TextAsset : Object { public byte[] bytes; }
    public class Sprite : Object { public Bounds bounds; }
    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public float time;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Debug.Log($"music: {clip?.name} from {time:0.00}s at volume {volume}");
        }

        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip sound) => Debug.Log("sound: " + sound?.name);
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public float gravityScale = 1f;

        public void AddForce(Vector2 force) => velocity += force * (Time.fixedDeltaTime / mass);

        internal void Simulate()
        {
            velocity += Physics2D.gravity * (gravityScale * Time.fixedDeltaTime);
            transform.position += (Vector3)(velocity * Time.fixedDeltaTime);
        }
    }

    public class Collider2D : Component { }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collision2D(GameObject other) { gameObject = other; }
    }

    public class Animator : Component
    {
        public string state;
        public void Rebind() => state = null;
        public void Play(string name) => state = name;
    }

    public class ParticleSystem : Component
    {
        public MainModule main = new MainModule();
    }

    public class MainModule
    {
        public MinMaxCurve startLifetime;
    }

    public struct MinMaxCurve
    {
        public float constant;
    }

    public class TrailRenderer : Component { public float startWidth; }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f);
    }

    // An orthographic camera of size 5 on the 1280x720 screen.
    public class Camera : Component
    {
        public static Camera main => Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position
            + new Vector3((p.x / Screen.width - 0.5f) * 10f * Screen.width / Screen.height, (p.y / Screen.height - 0.5f) * 10f, p.z);
    }

    // Immediate-mode GUI: what was drawn this frame is kept in drawn; the host types text and clicks buttons.
    public static class GUILayout
    {
        public static List<string> drawn = new List<string>();
        public static string typed, clicked;

        public static void Label(string text) => drawn.Add(text);
        public static void Space(float pixels) { }

        public static string TextField(string text)
        {
            if (typed != null)
            {
                text = typed;
                typed = null;
            }
            drawn.Add("[" + text + "]");
            return text;
        }

        public static bool Button(string text)
        {
            drawn.Add("<" + text + ">");
            // A click goes to the first button drawn with that exact label, then clears; Unity
            // reacts to pointer input over the button.
            if (clicked != text) return false;
            clicked = null;
            return true;
        }
    }
}
