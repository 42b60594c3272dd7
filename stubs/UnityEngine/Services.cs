// Stands in for the Unity engine (not rebuilt): camera, input, logging, application, player
// preferences, resources and the script attributes. It draws nothing; the player sets the input.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class Camera : Behaviour
    {
        /// <summary>Stand-in only: the fixed screen, in pixels.</summary>
        public const float screenWidth = 800, screenHeight = 600;
        public float orthographicSize = 5;

        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera. This stub takes the first
        /// camera on any active object, with no tag or enabled check.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 world = transform.position + new Vector3(p.x - screenWidth / 2, p.y - screenHeight / 2, 0) * (2 * orthographicSize / screenHeight);
            world.z = transform.position.z + p.z;
            return world;
        }
    }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
    }

    public enum KeyCode { None, R, S }

    /// <summary>What the player sets for the current frame; the one-frame parts clear after it.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld, mouseDown;
        public static float scrollWheel;
        public static Touch[] touches = new Touch[0];
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        /// <summary>
        /// Only button 0 is modelled; Unity also reports buttons 1 and 2, which here always read
        /// false.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static float GetAxis(string axis) => axis == "Mouse ScrollWheel" ? scrollWheel : 0;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        internal static void EndFrame()
        {
            mouseDown = false;
            scrollWheel = 0;
            keysDown.Clear();
            for (int i = 0; i < touches.Length; i++) touches[i].deltaPosition = default;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static string persistentDataPath;
        /// <summary>Stand-in only: set by Quit; the player ends after the frame.</summary>
        public static bool quitting;
        public static void Quit() => quitting = true;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this process, while Unity's PlayerPrefs keep them on disk
        /// across runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int n ? n : 0;
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Resources
    {
        /// <summary>Stand-in only: the assets that Load finds, by path.</summary>
        public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out Object o) ? o as T : null;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}
