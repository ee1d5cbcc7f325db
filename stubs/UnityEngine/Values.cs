// Stand-in for Unity's engine (UnityEngine): value types, time, screen, input, log and application
// calls src/ makes. Only the members src/ calls.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
    }

    // a rotation kept as its Euler angles: no quaternion arithmetic is called
    public struct Quaternion {
        public Vector3 eulerAngles;
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf {
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static int Max(int a, int b) { return Math.Max(a, b); }
        public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
        public const float PI = (float)Math.PI;
        public static int Abs(int v) { return Math.Abs(v); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
    }

    public static class Time {
        /// <summary>
        /// A fixed 0.02 seconds that tests may overwrite, unlike Unity, where deltaTime is
        /// read-only and measures the last frame.
        /// </summary>
        public static float deltaTime = 0.02f;
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
    public enum KeyCode { None, Escape }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }
    public enum Space { World, Self }

    public static class SleepTimeout {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen {
        /// <summary>
        /// Writable fields that start at 1024 by 768, unlike Unity, where width and height are
        /// read-only and report the real screen.
        /// </summary>
        public static int width = 1024;
        public static int height = 768;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class Input {
        public static DeviceOrientation deviceOrientation = DeviceOrientation.Unknown;
        internal static HashSet<KeyCode> keysDown_ = new HashSet<KeyCode>();

        // the player presses a key for the next frame
        public static void pressKey(KeyCode key) { keysDown_.Add(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown_.Contains(key); }
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application {
        public static void LoadLevel(int index) { Runtime.requestLevel(index); }
        public static void Quit() { Console.WriteLine("Application.Quit"); Runtime.quit = true; }
        /// <summary>
        /// Only prints the URL, unlike Unity, which opens it; tests read that printed line from the
        /// captured console output.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    public sealed class WaitForSeconds {
        internal float seconds;
        public WaitForSeconds(float s) { seconds = s; }
    }
}
