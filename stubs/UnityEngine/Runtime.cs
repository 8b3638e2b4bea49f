// Stand-in for Unity's Time, Input, Debug, Cursor and Application, driven by Engine's fixed frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, A, D, E, J, S, W, X, Z, Escape
    }

    public static class Time
    {
        public static float deltaTime => Engine.deltaTime;
        public static float time => Engine.frame * Engine.deltaTime;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> before = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> now = new HashSet<KeyCode>();
        static float horizontal;
        static float vertical;

        internal static void Reset()
        {
            before.Clear();
            now.Clear();
            horizontal = vertical = 0f;
        }

        internal static void Update()
        {
            before.Clear();
            before.UnionWith(now);
            now.Clear();
            now.UnionWith(Engine.held);
            // Axes move toward the keys' direction at 3 a second, and back to rest at 3.
            horizontal = Mathf.MoveTowards(horizontal, Direction(KeyCode.D, KeyCode.A), 3f * Time.deltaTime);
            vertical = Mathf.MoveTowards(vertical, Direction(KeyCode.W, KeyCode.S), 3f * Time.deltaTime);
        }

        static float Direction(KeyCode positive, KeyCode negative) => (now.Contains(positive) ? 1f : 0f) - (now.Contains(negative) ? 1f : 0f);

        public static bool GetKey(KeyCode key) => now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !before.Contains(key);

        /// <summary>
        /// An unknown axis name gives 0 in this stub, unlike Unity, which throws an
        /// ArgumentException.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : axisName == "Vertical" ? vertical : 0f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }
}
