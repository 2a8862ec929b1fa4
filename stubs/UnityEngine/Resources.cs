// Stand-in for Unity's Resources, written from what the game calls. Prefabs are plain-text
// layout files (<app folder>/Resources/<path>.prefab) parsed into template objects; textures,
// sprites and audio clips are blank placeholders, since the game ships no art.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            // Textures come back as new blank images for any path, even one with no file behind
            // it, and each call makes a new one; Unity returns null for a missing asset and the
            // same object for repeated loads.
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                return Blank(path);
            }
            if (type == typeof(Sprite))
            {
                Texture2D tex = Blank(path);
                return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
            }
            // An AudioClip is returned for any path, even one with nothing behind it, where Unity
            // returns null.
            if (type == typeof(AudioClip))
            {
                return new AudioClip { name = path };
            }
            GameObject go = Template(path);
            if (go != null)
            {
                return type.IsInstanceOfType(go) ? go : typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
            }
            // Where Unity would return whatever asset is stored at the path, an untyped load here
            // gives a blank texture only for paths under Image/ or Ui/, and null for every other
            // path without a prefab.
            bool picture = path.StartsWith("Image/") || path.StartsWith("Ui/");
            return type == typeof(Object) && picture ? Blank(path) : null;
        }

        static Texture2D Blank(string path)
        {
            return new Texture2D { name = path, width = 64, height = 64 };
        }

        static GameObject Template(string path)
        {
            if (!cache.TryGetValue(path, out GameObject go))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
                if (File.Exists(file))
                {
                    go = cache[path] = Layout.Parse(file);
                }
            }
            return go;
        }
    }

    // Reads the layout format (one statement a line):
    //   path: Comp1, Comp2 [- inactive]     an object (created with its parents) and its components
    //   a/b.field = c/d | . | "literal"     wires a field or property; `.tag = x` sets a tag
    internal static class Layout
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static GameObject Parse(string file)
        {
            // The prefab root, like every object Layout creates, gets a RectTransform, while Unity
            // gives non-UI prefabs a plain Transform.
            var root = new GameObject(Path.GetFileNameWithoutExtension(file), true);
            string[] lines = File.ReadAllLines(file);
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                string where = file + ":" + (i + 1);
                int eq = line.IndexOf('='), colon = line.IndexOf(':');
                if (line.Length == 0 || line[0] == '#')
                {
                    continue;
                }
                if (eq >= 0 && (colon < 0 || eq < colon))
                {
                    Wire(root, line.Substring(0, eq).TrimEnd(), line.Substring(eq + 1).Trim(), where);
                }
                else if (colon >= 0)
                {
                    Declare(root, line.Substring(0, colon), line.Substring(colon + 1).Trim(), where);
                }
                else
                {
                    throw new FormatException(where + ": cannot read the line '" + line + "'");
                }
            }
            return root;
        }

        static void Declare(GameObject root, string path, string rest, string where)
        {
            GameObject go = At(root, path, true, where);
            if (rest.EndsWith("- inactive"))
            {
                go.SetActive(value: false);
                rest = rest.Substring(0, rest.Length - "- inactive".Length);
            }
            foreach (string part in rest.Split(','))
            {
                string name = part.Trim();
                if (name.Length == 0)
                {
                    continue;
                }
                Type type = FindType(name);
                if (type == null || !typeof(Component).IsAssignableFrom(type))
                {
                    throw new InvalidOperationException(where + ": unknown component '" + name + "'");
                }
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    go.AddComponent(type);
                }
            }
        }

        static void Wire(GameObject root, string left, string right, string where)
        {
            int dot = left.LastIndexOf('.');
            if (dot < 0)
            {
                throw new FormatException(where + ": expected 'path.field = value'");
            }
            GameObject target = dot == 0 ? root : At(root, left.Substring(0, dot), false, where);
            string member = left.Substring(dot + 1).Trim();
            bool literal = right.Length >= 2 && right[0] == '"' && right[right.Length - 1] == '"';
            if (member == "tag")
            {
                target.tag = literal ? right.Substring(1, right.Length - 2) : right;
                return;
            }
            object value = literal ? right.Substring(1, right.Length - 2) : right == "." ? root : At(root, right, false, where);
            var ordered = new List<Component>(target.components.FindAll(c => c.GetType().Assembly != typeof(Object).Assembly));
            ordered.AddRange(target.components.FindAll(c => c.GetType().Assembly == typeof(Object).Assembly));
            foreach (Component c in ordered)
            {
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    FieldInfo f = t.GetField(member, Members);
                    PropertyInfo p = f == null ? t.GetProperty(member, Members) : null;
                    if (f != null || (p != null && p.CanWrite))
                    {
                        Type type = f != null ? f.FieldType : p.PropertyType;
                        object v = literal ? Convert((string)value, type, where) : Resolve((GameObject)value, type, where);
                        if (f != null)
                        {
                            f.SetValue(c, v);
                        }
                        else
                        {
                            p.SetValue(c, v);
                        }
                        return;
                    }
                }
            }
            throw new InvalidOperationException(where + ": no component on '" + target.name + "' has a field '" + member + "'");
        }

        static object Convert(string text, Type type, string where)
        {
            try
            {
                return type.IsEnum ? Enum.Parse(type, text) : System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                throw new InvalidOperationException(where + ": cannot convert \"" + text + "\" to " + type.Name, e);
            }
        }

        static object Resolve(GameObject go, Type type, string where)
        {
            if (type.IsInstanceOfType(go))
            {
                return go;
            }
            if (type.IsInstanceOfType(go.transform))
            {
                return go.transform;
            }
            return go.GetComponent(type) ?? throw new InvalidOperationException(where + ": '" + go.name + "' has no " + type.Name);
        }

        static GameObject At(GameObject root, string path, bool create, string where)
        {
            if (path.Trim() == ".")
            {
                return root;
            }
            Transform t = root.transform;
            foreach (string name in path.Split('/'))
            {
                Transform next = t.children.Find(c => c.gameObject.name == name);
                if (next == null)
                {
                    if (!create)
                    {
                        throw new InvalidOperationException(where + ": no object '" + path + "' declared above");
                    }
                    next = new GameObject(name, true).transform;
                    next.SetParentInternal(t);
                }
                t = next;
            }
            return t.gameObject;
        }

        static Type FindType(string name)
        {
            if (name.IndexOf('.') < 0)
            {
                foreach (Type t in typeof(Object).Assembly.GetExportedTypes())
                {
                    if (t.Name == name && !t.IsNested && typeof(Component).IsAssignableFrom(t))
                    {
                        return t;
                    }
                }
            }
            for (int pass = 0; pass < 2; pass++)
            {
                Assembly[] loaded = AppDomain.CurrentDomain.GetAssemblies();
                foreach (Assembly a in loaded)
                {
                    Type t = a.GetType(name);
                    if (t != null)
                    {
                        return t;
                    }
                }
                // Not found: load the assemblies the loaded ones reference, then look again.
                foreach (Assembly a in loaded)
                {
                    foreach (AssemblyName n in a.GetReferencedAssemblies())
                    {
                        try
                        {
                            Assembly.Load(n);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            return null;
        }
    }
}
