// Stand-in for the Unity engine: the plain values, time, input and application calls of the race scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 zero => new Vector2(0, 0);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Time
    {
        /// <summary>Game time of the current frame's step: Engine.Step times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode { A, D, K, M, S, W }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new(), pressed = new(), released = new();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetKeyUp(KeyCode key) => released.Contains(key);

        /// <summary>The host presses a key; GetKeyDown is true in the next frame.</summary>
        public static void Press(KeyCode key) { if (held.Add(key)) pressed.Add(key); }

        /// <summary>The host releases a key; GetKeyUp is true in the next frame.</summary>
        public static void Release(KeyCode key) { if (held.Remove(key)) released.Add(key); }

        internal static void EndFrame() { pressed.Clear(); released.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>Set by Quit: tells the host to end.</summary>
        public static bool quitRequested;

        public static void Quit() => quitRequested = true;
    }
}
