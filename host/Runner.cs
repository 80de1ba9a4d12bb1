// The example's player: reads the README's commands and does Unity's part (the loop, the
// touches, the buttons' handlers) on the scene. It decides nothing the game decides.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Runner
{
    /// <summary>Starts the game with dir as the save folder.</summary>
    public static void Start(string dir)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Application.persistentDataPath = dir;
        SceneManager.loader = index => Scene.Load();
        Scene.Load();
        PlayerLoop.Frame(); // the first frame runs Start before the player can touch anything

    }

    public static void Wait(float seconds)
    {
        int frames = (int)Math.Round(seconds * Application.targetFrameRate);
        for (int i = 0; i < frames; i++) PlayerLoop.Frame();
    }

    /// <summary>The object at path: an active one wins over an inactive one.</summary>
    public static GameObject Find(string path)
    {
        var all = PlayerLoop.FindAll(path).ToList();
        GameObject go = all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault();
        if (go == null) throw new ArgumentException("no object " + path);
        return go;
    }

    /// <summary>What a button does: sends method to the object at path, with arg as its parameter.</summary>
    public static void Tap(string path, string method, string arg = null)
    {
        GameObject go = Find(path);
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = PlayerLoop.FindMethod(mb.GetType(), method, arg == null ? 0 : 1);
            if (m == null) continue;
            PlayerLoop.Call(mb, m, arg == null ? new object[0] : new[] { Convert(arg, m.GetParameters()[0].ParameterType) });
            return;
        }
        throw new ArgumentException("no handler " + method + " on " + path);
    }

    static object Convert(string arg, Type t)
    {
        if (t == typeof(int)) return int.Parse(arg);
        if (t == typeof(float)) return float.Parse(arg, CultureInfo.InvariantCulture);
        if (t == typeof(bool)) return bool.Parse(arg);
        if (t == typeof(string)) return arg;
        GameObject go = Find(arg);
        return t == typeof(GameObject) ? go : (object)go.GetComponent(t);
    }

    public static void Swipe(bool left)
    {
        Input.Touch(true, new Vector3(left ? 600 : 100, 500, 0));
        PlayerLoop.Frame();
        Input.Touch(false, new Vector3(left ? 100 : 600, 500, 0));
        PlayerLoop.Frame();
    }

    public static void Type(string path, string text) { Find(path).GetComponent<UIInput>().value = text; }

    /// <summary>Each active label under path with its text, each active sprite with its name and fill.</summary>
    public static string Show(string path)
    {
        GameObject root = Find(path);
        var sb = new StringBuilder();
        foreach (GameObject g in root.GetComponentsInChildren<Transform>().Select(t => t.gameObject))
        {
            string name = g == root ? g.name : g.path.Substring(root.path.Length - root.name.Length);
            if (g.GetComponent<UILabel>() is UILabel l && l.enabled) sb.AppendLine(name + ": " + l.text);
            if (g.GetComponent<UISprite>() is UISprite s && s.enabled) sb.AppendLine(name + " [" + s.spriteName + "] " + s.fillAmount.ToString("0.##"));
        }
        return sb.ToString();
    }

    /// <summary>Runs one command line; false on quit.</summary>
    public static bool Run(string line)
    {
        string[] w = Split(line);
        if (w.Length == 0) return true;
        try
        {
            switch (w[0])
            {
                case "quit": return false;
                case "wait": Wait(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
                case "tap": Tap(w[1], w[2], w.Length > 3 ? w[3] : null); break;
                case "swipe": Swipe(w[1] == "left"); break;
                case "type": Type(w[1], string.Join(" ", w.Skip(2))); break;
                case "show": Console.Write(Show(w[1])); break;
                default: Console.WriteLine("unknown command " + w[0]); break;
            }
        }
        catch (Exception ex) when (ex is ArgumentException || ex is IndexOutOfRangeException || ex is FormatException) { Console.WriteLine(ex.Message); }
        return true;
    }

    // Words, with double quotes around a name that holds a space.
    static string[] Split(string line)
    {
        var words = new System.Collections.Generic.List<string>();
        var cur = new StringBuilder();
        bool quoted = false;
        foreach (char c in line.Trim())
        {
            if (c == '"') { quoted = !quoted; continue; }
            if (c == ' ' && !quoted) { if (cur.Length > 0) { words.Add(cur.ToString()); cur.Clear(); } continue; }
            cur.Append(c);
        }
        if (cur.Length > 0) words.Add(cur.ToString());
        return words.ToArray();
    }
}
