// Stand-in for the Unity engine: values, assets, time, input and the parts that draw, sound or
// animate; those only keep their values, nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Rect
    {
        public float width;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Font : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public float time;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Component
    {
        Dictionary<string, int> values = new Dictionary<string, int>();
        public void SetBool(string name, bool value) => values[name] = value ? 1 : 0;
        public void SetInteger(string name, int value) => values[name] = value;
        /// <summary>
        /// A name never set reads as false or 0 here without a warning, and bools and integers
        /// share one store; Unity warns about an unknown parameter.
        /// </summary>
        public bool GetBool(string name) => GetInteger(name) != 0;
        public int GetInteger(string name) => values.GetValueOrDefault(name);

        internal override void Copied(Dictionary<Object, Object> map)
        {
            base.Copied(map);
            values = new Dictionary<string, int>(values);
        }
    }

    public static class Time
    {
        // Each frame advances game time by this fixed step.
        public static float deltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public enum KeyCode { Space, LeftControl }

    public static class Input
    {
        internal static KeyCode[] keys = new KeyCode[0];
        public static string inputString { get; internal set; } = "";
        /// <summary>
        /// Only enum names parse here, so space works but Unity's left ctrl throws.
        /// </summary>
        public static bool GetKeyDown(string name) => GetKeyDown(Enum.Parse<KeyCode>(name, true));
        public static bool GetKeyDown(KeyCode key) => Array.IndexOf(keys, key) >= 0;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * random.Next(16777217) / 16777216f;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute { }
}
