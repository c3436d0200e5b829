// The host's input, a stand-in for the user and the engine's event system: one command a line.
//   frames N                                 runs N frames of the player loop
//   click OBJECT Component.method [arg]      a button
//   set OBJECT Component.member value        typed text, a slider (\n in the value is a new line)
//   mouse down|drag|exit OBJECT x y          the mouse on an object, at that screen point
//   pick PATH|cancel                         answers the open file dialog
//   print OBJECT Component.member            prints a value
// A member may be a path (elementClass.text.Anim, elementClass.text.wordList.0.0.colorValue). Lines starting with # are comments.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using SimpleFileBrowser;
using UnityEngine;

public static class commandRunner
{
    static Regex member = new Regex(@"^(click|set|print) (.+?) (\w+)\.([\w.]+)(?: (.*))?$");
    static Regex mouse = new Regex(@"^mouse (down|drag|exit) (.+) (-?[\d.]+) (-?[\d.]+)$");

    // runs one command; returns what it prints, or null
    public static string run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return null;
        string[] words = line.Split(' ', 2);
        if (words[0] == "frames")
        {
            for (int i = int.Parse(words[1]); i > 0; i--) Engine.Frame();
            return null;
        }
        if (words[0] == "pick")
        {
            if (words[1] == "cancel") FileBrowser.Cancel();
            else FileBrowser.Pick(words[1]);
            return null;
        }
        Match m = mouse.Match(line);
        if (m.Success)
        {
            Input.mousePosition = new Vector3(number(m.Groups[3].Value), number(m.Groups[4].Value), 0);
            find(m.Groups[2].Value).SendMessage(m.Groups[1].Value == "down" ? "OnMouseDown" : m.Groups[1].Value == "drag" ? "OnMouseDrag" : "OnMouseExit");
            return null;
        }
        m = member.Match(line);
        if (!m.Success) throw new ArgumentException("unknown command: " + line);
        string[] path = m.Groups[4].Value.Split('.');
        object target = component(find(m.Groups[2].Value), m.Groups[3].Value);
        for (int i = 0; i < path.Length - 1; i++) target = get(target, path[i]);
        string last = path[path.Length - 1], arg = m.Groups[5].Success ? m.Groups[5].Value.Replace("\\n", "\n") : null;
        switch (m.Groups[1].Value)
        {
            case "click":
                MethodInfo method = target.GetType().GetMethods().First(x => x.Name == last && x.GetParameters().Length == (arg == null ? 0 : 1));
                method.Invoke(target, arg == null ? null : new[] { convert(arg, method.GetParameters()[0].ParameterType) });
                return null;
            case "set":
                FieldInfo f = target.GetType().GetField(last);
                if (f != null) f.SetValue(target, convert(arg, f.FieldType));
                else { PropertyInfo p = target.GetType().GetProperty(last); p.SetValue(target, convert(arg, p.PropertyType)); }
                return null;
            default:
                object value = get(target, last);
                if (value is IEnumerable list && !(value is string)) value = "[" + string.Join(", ", list.Cast<object>()) + "]";
                return m.Groups[2].Value + " " + m.Groups[3].Value + "." + m.Groups[4].Value + " = " + (value ?? "null");
        }
    }

    static GameObject find(string name)
    {
        GameObject g = GameObject.Find(name);
        if (g == null) throw new ArgumentException("no object " + name);
        return g;
    }

    static Component component(GameObject g, string typeName)
    {
        Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName) ?? a.GetType("UnityEngine." + typeName) ?? a.GetType("UnityEngine.UI." + typeName)).First(t => t != null);
        return g.GetComponent(type);
    }

    static object get(object target, string name)
    {
        if (target is IList list && int.TryParse(name, out int index)) return list[index];
        FieldInfo f = target.GetType().GetField(name);
        return f != null ? f.GetValue(target) : target.GetType().GetProperty(name).GetValue(target);
    }

    static float number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static object convert(string value, Type type)
    {
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }
}
