// Stand-in for the rest of the Unity engine that the game's scripts call: Time, Input, Debug, Gizmos,
// PlayerPrefs (kept in a file), Camera, Renderer, Material, Texture, Sprite and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    /// <summary>A key or tap pressed by the host reads as down for the one frame after it.</summary>
    public static class Input
    {
        public static bool GetKeyDown(string name) => Host.keysDown.Contains(name);
        public static bool GetMouseButtonDown(int button) => Host.keysDown.Contains("mouse" + button);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        /// <summary>Editor-only drawing: nothing is drawn.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    /// <summary>Editor-only drawing: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    /// <summary>Kept as key=value lines in the file at path, so values last from one start to the next.</summary>
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";

        static Dictionary<string, string> Load() => File.Exists(path)
            ? File.ReadAllLines(path).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
            : new Dictionary<string, string>();

        static void Save(string key, string value)
        {
            Dictionary<string, string> values = Load();
            values[key] = value;
            File.WriteAllLines(path, values.Select(pair => pair.Key + "=" + pair.Value));
        }

        public static int GetInt(string key, int defaultValue = 0) => Load().TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
        public static void SetInt(string key, int value) => Save(key, value.ToString());
        public static string GetString(string key, string defaultValue = "") => Load().TryGetValue(key, out string value) ? value : defaultValue;
        public static void SetString(string key, string value) => Save(key, value);
    }

    public class Camera : Component
    {
        /// <summary>The scene's camera.</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}
