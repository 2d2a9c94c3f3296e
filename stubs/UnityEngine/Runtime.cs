// Stand-in for the Unity engine: the application, screen, time, log and input that the host sets.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath { get; internal set; }
        public static string streamingAssetsPath
        {
            get { return dataPath + "/StreamingAssets"; }
        }
        public static string persistentDataPath { get; internal set; }
        public static bool isMobilePlatform { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
    }

    public static class Time
    {
        public static float deltaTime
        {
            // Always one sixtieth of a second in this stub, unlike Unity, which gives the last
            // frame's real duration.
            get { return 1 / 60f; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended
    }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        internal static Touch[] currentTouches = new Touch[0];
        internal static bool isMouseDown;
        internal static bool wasMouseDown;

        public static Vector3 mousePosition { get; internal set; }
        public static Touch[] touches
        {
            get { return (Touch[])currentTouches.Clone(); }
        }
        public static int touchCount
        {
            get { return currentTouches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return currentTouches[index];
        }

        public static bool GetMouseButton(int button)
        {
            // Only button 0 is tracked; Unity also reports other buttons, which here always give
            // false.
            return button == 0 && isMouseDown;
        }

        // True only on the frame of the change.
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && isMouseDown && !wasMouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !isMouseDown && wasMouseDown;
        }
    }
}
