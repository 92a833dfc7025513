// Stand-in for Unity's engine types (UnityEngine): maths, physics, rendering, sound, camera, input,
// time, random numbers, saved preferences and JSON, with only the members that are called. No
// renderer and no sound output: sprites, particles and sounds only keep their state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// Exact equality of each component, unlike Unity, where == also holds for vectors that
        /// differ by tiny amounts.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        public Sprite sprite;
    }

    public enum RigidbodyConstraints2D { FreezePositionY = 2 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1, mass = 1;
        public RigidbodyConstraints2D constraints;
        public void AddForce(Vector2 force) => velocity = new Vector2(velocity.x + force.x / mass * Time.fixedDeltaTime, velocity.y + force.y / mass * Time.fixedDeltaTime);

        /// <summary>Moves the body, but not along a frozen Y.</summary>
        public void MovePosition(Vector2 p)
        {
            Vector3 now = transform.position;
            // Sets the position at once, where Unity moves the body during the next physics step.
            transform.position = new Vector3(p.x, constraints == RigidbodyConstraints2D.FreezePositionY ? now.y : p.y, now.z);
        }
    }

    /// <summary>In this stand-in every collider is a circle of radius about its object.</summary>
    public class Collider2D : Component
    {
        public bool enabled = true;
        public float radius = 0.5f;
        internal bool holds(Vector3 p, float r)
        {
            Vector3 c = transform.position;
            return (c.x - p.x) * (c.x - p.x) + (c.y - p.y) * (c.y - p.y) < (radius + r) * (radius + r);
        }
    }

    public class BoxCollider2D : Collider2D { }
    public class PolygonCollider2D : Collider2D { }

    /// <summary>Alive from Play for duration seconds, or until Stop.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1;
        double until = -1;
        public void Play() => until = Engine.now + duration;
        /// <summary>
        /// IsAlive turns false at once here, while in Unity particles already emitted live on after
        /// Stop.
        /// </summary>
        public void Stop(bool withChildren) => until = -1;
        public bool IsAlive(bool withChildren) => Engine.now < until;
    }

    public class AudioSource : Component
    {
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, unlike Unity, where it turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>Orthographic: the screen's height shows 2 × orthographicSize world units.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// Takes the first active object that has a Camera, where Unity looks for an enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        float unit => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 720 × 1280 screen, where Unity reports the real one.
        /// </summary>
        public static int width = 720, height = 1280;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool down, up;
        /// <summary>
        /// The button number is ignored here: down and up hold for every button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButtonUp(int button) => up;
    }

    public static class Time
    {
        public static float time, deltaTime;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => Math.Max(a, b);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static float value => (float)random.NextDouble();
        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
        public static float Range(float min, float max) => min + value * (max - min);

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                while (v.x * v.x + v.y * v.y + v.z * v.z > 1);
                return v;
            }
        }
    }

    /// <summary>Kept in memory, read from PlayerPrefs.txt in the working folder at first use; Save writes it.</summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, string> saved;
        static Dictionary<string, string> prefs => saved ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value.ToString();
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void Save() => File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value));
        public static void DeleteAll() => prefs.Clear();
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// Keeps nothing, so adding a component never adds the required ones as Unity does.
        /// </summary>
        public RequireComponent(Type type) { }
    }
}
