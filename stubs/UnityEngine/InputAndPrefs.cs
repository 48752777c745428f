// Stand-in for the Unity engine (not on these machines): Input that the host sets (held keys, keys
// pressed this frame, touches, the mouse button released this frame) and PlayerPrefs kept in memory
// and written to a file by Save(), read back on the next start.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Space, Escape, LeftArrow, RightArrow, LeftBracket, RightBracket,
        Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, F, O, T
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<int> mouseUp = new HashSet<int>();
        /// <summary>Touches on the screen; the host keeps them until it lifts them.</summary>
        public static readonly List<Touch> touches = new List<Touch>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonUp(int button) => mouseUp.Contains(button);
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        // The host's side.
        public static void SetKey(KeyCode key, bool isHeld) { if (isHeld) held.Add(key); else held.Remove(key); }
        /// <summary>The key goes down this frame (and is not held afterwards).</summary>
        public static void PressKey(KeyCode key) => down.Add(key);
        public static void ReleaseMouseButton(int button) => mouseUp.Add(button);
        public static void Touch(float x, float y) { touches.Clear(); touches.Add(new Touch { position = new Vector2(x, y) }); }

        internal static void EndFrame() { down.Clear(); mouseUp.Clear(); }
        internal static void Clear() { held.Clear(); EndFrame(); touches.Clear(); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
        /// <summary>The file Save() writes; settable by the host and the tests.</summary>
        public static string FilePath = "playerprefs.json";

        internal static void Reload()
        {
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                : new Dictionary<string, JsonElement>();
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) =>
            values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) =>
            values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static void SetInt(string key, int value) => values[key] = JsonSerializer.SerializeToElement(value);
        public static void SetString(string key, string value) => values[key] = JsonSerializer.SerializeToElement(value);
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
    }
}
