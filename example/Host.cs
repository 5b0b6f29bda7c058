// The host's part of the game: what Unity's player would do. It registers the scene builders and the
// prefabs, starts the first scene, steps frames and turns the typed commands (the player's taps and
// swipes) into input. Tests drive the game through the same calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    public const float Frame = 1f / 60f;

    /// <summary>Resets the world, opens the prefs file and loads the first scene.</summary>
    public static void Boot(string prefsFile = null)
    {
        Engine.Reset();
        Engine.PrefsFile = prefsFile;
        Scenes.Register();
        Engine.LoadScene("LogoScene");
    }

    public static void Wait(float seconds) { Engine.Advance(seconds); }

    /// <summary>
    /// The active object at PATH, as GameObject.Find finds it; a step NAME#N (below the first) takes
    /// the N-th child of that name, counted from 1 in sibling order, so rows that repeat can be named.
    /// </summary>
    public static GameObject Find(string path)
    {
        var steps = path.Split('/');
        int first = Array.FindIndex(steps, s => s.Contains('#'));
        if (first < 1) return GameObject.Find(path);
        var parent = GameObject.Find(string.Join("/", steps, 0, first));
        Transform t = parent == null ? null : parent.transform;
        for (int i = first; i < steps.Length && t != null; i++)
        {
            var nameAt = steps[i].Split('#');
            int n = nameAt.Length > 1 ? int.Parse(nameAt[1]) : 1;
            Transform found = null;
            foreach (Transform child in t)
                if (child.name == nameAt[0] && --n == 0) { found = child; break; }
            t = found;
        }
        return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
    }

    /// <summary>Clicks the active object at PATH: a Button's onClick or any IPointerClickHandler.</summary>
    public static bool Click(string path)
    {
        var go = Find(path);
        if (go == null) { Console.WriteLine("no active object " + path); return false; }
        var handlers = go.GetComponents<IPointerClickHandler>();
        if (handlers.Length == 0) { Console.WriteLine("nothing to click at " + path); return false; }
        var data = new PointerEventData(EventSystem.current) { pointerPress = go };
        foreach (var h in handlers)
        {
            try { h.OnPointerClick(data); }
            catch (Exception e) { Debug.LogException(e); }
        }
        Engine.Step(Frame);
        return true;
    }

    /// <summary>Presses at (x1, y1), drags to (x2, y2) over a few frames and lets go.</summary>
    public static void Swipe(float x1, float y1, float x2, float y2)
    {
        Engine.SetMouse(new Vector3(x1, y1, 0f), true);
        Engine.Step(Frame);
        const int moves = 6;
        for (int i = 1; i <= moves; i++)
        {
            float t = (float)i / moves;
            Engine.SetMouse(new Vector3(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t, 0f), true);
            Engine.Step(Frame);
        }
        Engine.SetMouse(new Vector3(x2, y2, 0f), false);
        Engine.Step(Frame);
    }

    public static void Key(string name)
    {
        KeyCode key;
        if (Enum.TryParse(name, true, out key)) Engine.PressKey(key);
        else Console.WriteLine("the game takes no key " + name);
        Engine.Step(Frame);
    }

    public static void VideoIcon()
    {
        if (!Adunion4Unity.TapVideoIcon()) Console.WriteLine("no video icon shows");
        Engine.Step(Frame);
    }

    /// <summary>The active scene, then each active Text and each active Button.</summary>
    public static string Show()
    {
        var sb = new StringBuilder();
        sb.Append("scene: ").Append(Engine.ActiveScene).Append('\n');
        foreach (var go in Engine.LiveObjects())
        {
            if (!go.activeInHierarchy) continue;
            var text = go.GetComponent<Text>();
            if (text != null && text.enabled) sb.Append(PathOf(go)).Append(": ").Append(text.text).Append('\n');
            var button = go.GetComponent<Button>();
            if (button != null && button.enabled) sb.Append("[button] ").Append(PathOf(go)).Append('\n');
        }
        return sb.ToString();
    }

    public static string PathOf(GameObject go)
    {
        var parts = new List<string>();
        for (var t = go.transform; t != null; t = t.parent) parts.Insert(0, t.gameObject.name);
        return string.Join("/", parts);
    }

    /// <summary>Runs one typed command; false for quit.</summary>
    public static bool Run(string line)
    {
        var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        var inv = CultureInfo.InvariantCulture;
        switch (words[0])
        {
            case "wait": Wait(float.Parse(words[1], inv)); break;
            case "click": Click(string.Join(" ", words.Skip(1))); break;
            case "swipe": Swipe(float.Parse(words[1], inv), float.Parse(words[2], inv), float.Parse(words[3], inv), float.Parse(words[4], inv)); break;
            case "key": Key(words[1]); break;
            case "videoicon": VideoIcon(); break;
            case "show": Console.Write(Show()); break;
            case "quit": Application.Quit(); break;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
        return !Engine.QuitRequested;
    }

    // ---------------------------------------------------------------- building helpers

    /// <summary>A new object under parent (null: a root), with the given components.</summary>
    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    public static T Make<T>(string name, Transform parent) where T : Component
    {
        return Make(name, parent, typeof(T)).GetComponent<T>();
    }

    /// <summary>A Text child showing text.</summary>
    public static Text Label(string name, Transform parent, string text = "")
    {
        var t = Make<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>A Button child whose click runs action.</summary>
    public static Button Button(string name, Transform parent, UnityEngine.Events.UnityAction action)
    {
        var b = Make(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        if (action != null) b.onClick.AddListener(action);
        return b;
    }

    /// <summary>
    /// Fills each serialized field of the game's components under root that is still unassigned with a
    /// blank placeholder named after the field: a child object (with the component the field wants) or
    /// a blank asset. Missing art is a blank placeholder.
    /// </summary>
    public static void Fill(GameObject root)
    {
        foreach (var c in root.GetComponentsInChildren<MonoBehaviour>(true))
        {
            var type = c.GetType();
            if (type.Assembly != typeof(GameManager).Assembly) continue;
            for (var t = type; t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    // PanelManager opens initiallyOpen when it is set; left empty, it opens nothing.
                    if (f.IsInitOnly || f.GetValue(c) != null || f.Name == "initiallyOpen") continue;
                    object value = Placeholder(f.FieldType, f.Name, c.transform);
                    if (value != null) f.SetValue(c, value);
                }
        }
    }

    static object Placeholder(Type type, string name, Transform parent)
    {
        if (type == typeof(GameObject)) return Make(name, parent);
        if (type == typeof(Transform) || type == typeof(RectTransform)) return Make(name, parent).transform;
        if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
        {
            var go = Make(name, parent);
            if (type.Assembly == typeof(GameManager).Assembly) go.SetActive(false);
            return go.AddComponent(type);
        }
        if (type == typeof(Sprite)) return Sprite.Create(name, 100f, 100f);
        if (type == typeof(AudioClip)) return new AudioClip(name);
        if (type == typeof(Material)) return new Material(name);
        if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
        if (type == typeof(string)) return "";
        return null;
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        string prefs = null;
        for (int i = 0; i < args.Length; i++)
            if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
        Host.Boot(prefs);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!Host.Run(line)) break;
        }
        PlayerPrefs.Save();
        return 0;
    }
}
