// Host example: a stand-in for the Unity player. It builds the objects of the game's one scene,
// runs frames (dt 0.02 s) and reads the user's commands from standard input (see README.md).
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public const float Dt = 0.02f;

    /// <summary>
    /// The scene's objects: Canvas, Main Camera, the world-space field "Battle " and the object
    /// with MusicMgr and GameMgr, whose Awake starts the game.
    /// </summary>
    public static void Boot()
    {
        new GameObject("Canvas");
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var field = UnityEngine.Object.Instantiate(Engine.LoadLayout(Path.Combine(AppContext.BaseDirectory, "Battle.prefab")), null, false) as GameObject;
        field.name = "Battle ";
        var mgr = new GameObject("GameMgr");
        mgr.AddComponent<Game.MusicMgr>();
        mgr.AddComponent<GameMgr>();
        Engine.Frame(Dt);
    }

    public static void Wait(float seconds)
    {
        for (float t = 0; t < seconds && !Engine.QuitRequested; t += Dt)
        {
            Engine.Frame(Dt);
        }
    }

    /// <summary>
    /// An object by its path, from the root or from Canvas; a step "name#n" is the n-th active
    /// child of that name (clones in a list share one name).
    /// </summary>
    public static GameObject Find(string path)
    {
        var m = Regex.Match(path, @"^((.*)/)?([^/]*)#(\d+)(/.*)?$");
        if (m.Success)
        {
            var parent = Find(m.Groups[1].Success ? m.Groups[2].Value : "Canvas");
            var child = parent == null ? null : parent.transform.Cast<Transform>().Where(c => c.gameObject.activeSelf && c.name == m.Groups[3].Value).ElementAtOrDefault(int.Parse(m.Groups[4].Value) - 1);
            child = child == null || m.Groups[5].Value == "" ? child : child.Find(m.Groups[5].Value.Substring(1));
            return child == null ? null : child.gameObject;
        }
        return GameObject.Find(path) ?? GameObject.Find("Canvas/" + path);
    }

    public static string Show(Transform t, string indent = "")
    {
        var sb = new StringBuilder();
        foreach (Transform child in t)
        {
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            var text = child.GetComponent<Text>();
            var slider = child.GetComponent<Slider>();
            var toggle = child.GetComponent<Toggle>();
            sb.AppendLine(indent + child.name + (text != null && text.text != "" ? ": " + text.text.Replace("\n", " / ") : "")
                + (slider != null ? " = " + slider.value : "") + (toggle != null ? (toggle.isOn ? " [on]" : " [off]") : ""));
            sb.Append(Show(child, indent + "  "));
        }
        return sb.ToString();
    }

    /// <summary>
    /// Runs one command line; false for quit.
    /// </summary>
    public static bool Command(string line)
    {
        var m = Regex.Match(line.Trim(), @"^(\w+)\s*(.*)$");
        string cmd = m.Groups[1].Value, arg = m.Groups[2].Value;
        GameObject go = null;
        switch (cmd)
        {
            case "":
                return true;
            case "quit":
                return false;
            case "show":
                go = arg == "" ? Find("Canvas") : Find(arg);
                Console.Write(go == null ? "no object " + arg + "\n" : Show(go.transform));
                return true;
            case "wait":
                Wait(float.Parse(arg));
                return true;
            case "set":
                var s = Regex.Match(arg, @"^(.*)\s(\S+)$");
                go = Find(s.Groups[1].Value);
                if (go.GetComponent<Slider>() != null)
                {
                    go.GetComponent<Slider>().value = float.Parse(s.Groups[2].Value);
                }
                else if (go.GetComponent<Toggle>().isOn != (s.Groups[2].Value == "on"))
                {
                    Engine.Click(go);
                }
                break;
            case "drag":
                var d = Regex.Match(arg, @"^(.*?)\s(-?[\d.]+)\s(-?[\d.]+)(\s(.*))?$");
                go = Find(d.Groups[1].Value);
                var to = new Vector2(float.Parse(d.Groups[2].Value), float.Parse(d.Groups[3].Value));
                Engine.BeginDrag(go, go.transform.position);
                Engine.Frame(Dt);
                if (d.Groups[5].Value != "")
                {
                    Engine.PointerEnter(Find(d.Groups[5].Value));
                    Engine.MouseEnter(Find(d.Groups[5].Value));
                }
                Engine.Drag(go, to);
                Engine.Frame(Dt);
                Engine.EndDrag(go, to);
                break;
            default:
                go = Find(arg);
                if (go == null)
                {
                    Console.WriteLine("no object " + arg);
                    return true;
                }
                switch (cmd)
                {
                    case "click": Engine.Click(go); break;
                    case "down": Engine.PointerDown(go, go.transform.position); break;
                    case "up": Engine.PointerUp(go, go.transform.position); break;
                    case "enter": Engine.PointerEnter(go); break;
                    case "exit": Engine.PointerExit(go); break;
                    case "mousedown": Engine.MouseDown(go); break;
                    case "mouseenter": Engine.MouseEnter(go); break;
                    case "mouseexit": Engine.MouseExit(go); break;
                    default: Console.WriteLine("unknown command " + cmd); return true;
                }
                break;
        }
        Engine.Frame(Dt);
        return true;
    }

    public static void Main()
    {
        Boot();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && Command(line))
        {
        }
    }
}
