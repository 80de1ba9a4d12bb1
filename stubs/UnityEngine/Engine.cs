// Stand-in for the Unity engine: time, application, input, logging, resources, audio and the plain
// value types. The host sets what a device would give (data path, language, touches).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset() { time = 0; deltaTime = 0; frameCount = 0; timeScale = 1f; }
    }

    public enum SystemLanguage { English, Korean, Japanese }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string version = "1.0";
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "tycoon");
        public static readonly List<string> openedURLs = new List<string>();

        // From the LANG setting: ko -> Korean, ja -> Japanese, else English.
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                if (lang.StartsWith("ko")) return SystemLanguage.Korean;
                if (lang.StartsWith("ja")) return SystemLanguage.Japanese;
                return SystemLanguage.English;
            }
        }

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Debug.Log("OpenURL " + url);
        }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen { public static int sleepTimeout; }

    public static class Debug
    {
        /// <summary>Every logged line goes here; the host prints it.</summary>
        public static Action<string> output = Console.WriteLine;
        public static void Log(object message) { output(message == null ? "Null" : message.ToString()); }
        public static void LogException(Exception ex)
        {
            string where = (ex.StackTrace ?? "").Split('\n')[0].Trim();
            output("Exception: " + ex.GetType().Name + ": " + ex.Message + " " + where);
        }
    }

    // Touches are given by the host: a button goes down on one frame and up on a later one.
    public static class Input
    {
        public static Vector3 mousePosition;
        static bool down, up;

        public static void Touch(bool press, Vector3 position)
        {
            mousePosition = position;
            if (press) down = true; else up = true;
        }

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        internal static void EndFrame() { down = false; up = false; }
        internal static void Reset() { down = up = false; mousePosition = Vector3.zero; }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public class RuntimeAnimatorController : Object { }

    // Resources/<path>.csv or .txt beside the game's assembly, as a TextAsset.
    public static class Resources
    {
        public static Object Load(string path)
        {
            foreach (string ext in new[] { ".csv", ".txt" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = path };
            }
            return null;
        }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
    }

    public class AudioClip : Object { }
    public class Renderer : Component { }
    public class BoxCollider : Behaviour { }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }


    // Records what would be drawn in the editor's scene view.
    public static class Gizmos
    {
        public static Color color;
        public static readonly List<string> drawn = new List<string>();
        public static void DrawLine(Vector3 from, Vector3 to) { Record("line " + from + " -> " + to); }
        public static void DrawWireSphere(Vector3 center, float radius) { Record("sphere " + center + " r " + radius); }
        static void Record(string s) { drawn.Add(s); Debug.Log("Gizmos " + s); }
    }
}

namespace UnityEngine.SceneManagement
{
    // The host builds the scene again when the game asks for it.
    public static class SceneManager
    {
        public static System.Action<int> loader;
        public static void LoadScene(int sceneBuildIndex) { loader?.Invoke(sceneBuildIndex); }
    }
}
