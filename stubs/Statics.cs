// Stand-in for the engine's static services (Time, Screen, Application, PlayerPrefs, Input), the
// touch and message types and the coroutine waits. The host sets the screen, the language, the
// touches and the mouse buttons; PlayerPrefs are kept in memory for the whole run.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum SystemLanguage { English, Russian, Italian, French, Spanish, German, Chinese, Portuguese, Japanese }

    public static class Time
    {
        public static float deltaTime, time;
        public static float timeScale = 1;
    }

    public static class Screen
    {
        public static int width = 800, height = 480;
    }

    public static class Application
    {
        public static SystemLanguage systemLanguage = SystemLanguage.English;

        /// <summary>There is no editor here, so no editor unlock applies.</summary>
        public static bool isEditor => false;

        public static int loadedLevel => Engine.level;

        public static string loadedLevelName => Engine.scenes[Engine.level].name;

        /// <summary>The load happens at the end of the frame.</summary>
        public static void LoadLevel(int index) => Engine.pending = index;

        public static void LoadLevel(string name) => Engine.pending = Engine.scenes.FindIndex(s => s.name == name);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => values[key] = value;

        public static void SetFloat(string key, float value) => values[key] = value;

        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;

        public static float GetFloat(string key) => values.TryGetValue(key, out object v) && v is float f ? f : 0;

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void DeleteAll() => values.Clear();
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
        public int fingerId;
    }

    public static class Input
    {
        /// <summary>Set by the host: the touches of the frames to come.</summary>
        public static Touch[] touches = new Touch[0];
        static readonly bool[] down = new bool[3], up = new bool[3];

        public static int touchCount => touches.Length;

        public static bool GetMouseButtonDown(int button) => down[button];

        public static bool GetMouseButtonUp(int button) => up[button];

        /// <summary>The host presses or releases a mouse button; the next frame sees it.</summary>
        public static void SetMouseButton(int button, bool pressed) => (pressed ? down : up)[button] = true;

        internal static void Clear()
        {
            System.Array.Clear(down);
            System.Array.Clear(up);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame
    {
    }
}
