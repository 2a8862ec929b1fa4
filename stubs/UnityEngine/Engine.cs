// Stand-in for Unity's player loop, input, time, application, logging and WWW, written from
// what the game calls. Engine is the host API (frames, input delivery, reset); the game never
// calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static string PersistentDataPath { get; set; }

        public static bool QuitRequested { get; internal set; }

        public static Action<string> LogHandler { get; set; }

        public static void Frame(float dt)
        {
            Time.deltaTime = dt;
            foreach (MonoBehaviour mb in pendingStarts.ToArray())
            {
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    pendingStarts.Remove(mb);
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    // Only Start and Update are called each frame. Unity also runs FixedUpdate and
                    // LateUpdate in its loop, and this stub calls neither.
                    Call(mb, "Update");
                }
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                Step(co);
            }
            while (pendingDestroys.Count > 0)
            {
                Object[] list = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (Object o in list)
                {
                    DestroyNow(o);
                }
            }
            components.RemoveAll(c => c.destroyed);
            pendingStarts.RemoveAll(c => c.destroyed);
        }

        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray())
            {
                MarkDestroyed(go);
            }
            roots.Clear();
            components.Clear();
            pendingStarts.Clear();
            pendingDestroys.Clear();
            coroutines.Clear();
            Resources.cache.Clear();
            QuitRequested = false;
            Time.deltaTime = 0;
        }

        public static GameObject LoadLayout(string file)
        {
            return Layout.Parse(file);
        }

        public static bool Click(GameObject go)
        {
            return Dispatch<IPointerClickHandler>(go, h => h.OnPointerClick(Pointer(Vector2.zero)));
        }

        public static bool PointerDown(GameObject go, Vector2 position)
        {
            return Dispatch<IPointerDownHandler>(go, h => h.OnPointerDown(Pointer(position)));
        }

        public static bool PointerUp(GameObject go, Vector2 position)
        {
            return Dispatch<IPointerUpHandler>(go, h => h.OnPointerUp(Pointer(position)));
        }

        public static bool PointerEnter(GameObject go)
        {
            return Dispatch<IPointerEnterHandler>(go, h => h.OnPointerEnter(Pointer(Vector2.zero)));
        }

        public static bool PointerExit(GameObject go)
        {
            return Dispatch<IPointerExitHandler>(go, h => h.OnPointerExit(Pointer(Vector2.zero)));
        }

        public static bool BeginDrag(GameObject go, Vector2 position)
        {
            return Dispatch<IBeginDragHandler>(go, h => h.OnBeginDrag(Pointer(position)));
        }

        public static bool Drag(GameObject go, Vector2 position)
        {
            return Dispatch<IDragHandler>(go, h => h.OnDrag(Pointer(position)));
        }

        public static bool EndDrag(GameObject go, Vector2 position)
        {
            return Dispatch<IEndDragHandler>(go, h => h.OnEndDrag(Pointer(position)));
        }

        public static bool MouseDown(GameObject go)
        {
            return SendMouse(go, "OnMouseDown");
        }

        public static bool MouseEnter(GameObject go)
        {
            return SendMouse(go, "OnMouseEnter");
        }

        public static bool MouseExit(GameObject go)
        {
            return SendMouse(go, "OnMouseExit");
        }

        static PointerEventData Pointer(Vector2 position)
        {
            return new PointerEventData { position = position };
        }

        static bool Dispatch<T>(GameObject go, Action<T> send) where T : class
        {
            for (Transform t = Object.Alive(go) ? go.transform : null; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy)
                {
                    continue;
                }
                bool handled = false;
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    if (c is T h && !c.destroyed && !(c is Behaviour b && !b.enabled))
                    {
                        handled = true;
                        Guard(() => send(h));
                    }
                }
                if (handled)
                {
                    return true;
                }
            }
            return false;
        }

        static bool SendMouse(GameObject go, string message)
        {
            bool handled = false;
            // Mouse messages go to every MonoBehaviour on the object that declares the method,
            // with no collider or raycast check. Unity sends OnMouse messages only to objects with
            // a Collider under the pointer.
            if (Object.Alive(go) && go.activeInHierarchy)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour && Method(c.GetType(), message) != null)
                    {
                        handled = true;
                        Call(c, message);
                    }
                }
            }
            return handled;
        }

        internal static void Write(string line)
        {
            if (LogHandler != null)
            {
                LogHandler(line);
            }
            else
            {
                Console.Out.WriteLine(line);
            }
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, name)] = m;
            }
            return m;
        }

        static void Call(Component c, string name)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m != null)
            {
                Guard(() => m.Invoke(c, null));
            }
        }

        internal static void MakeLive(GameObject go)
        {
            go.live = true;
            if (go.transform.parent == null && !roots.Contains(go))
            {
                roots.Add(go);
            }
            components.AddRange(go.components);
            foreach (Transform child in go.transform.children)
            {
                MakeLive(child.gameObject);
            }
        }

        internal static void AwakeTree(GameObject go)
        {
            if (!go.live || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Awake(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                AwakeTree(child.gameObject);
            }
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed)
            {
                return;
            }
            mb.awoken = true;
            pendingStarts.Add(mb);
            // Awake is not followed by OnEnable here, while Unity calls OnEnable right after Awake
            // on an active, enabled behaviour.
            Call(mb, "Awake");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (!coroutines.Contains(co))
            {
                return;
            }
            if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
            {
                coroutines.Remove(co);
                return;
            }
            // Only a CustomYieldInstruction holds the coroutine back, so any other yielded value,
            // a Coroutine included, resumes it next frame. Unity instead waits for a yielded
            // Coroutine to finish.
            if (co.routine.Current is CustomYieldInstruction wait && wait.keepWaiting)
            {
                return;
            }
            bool more = false;
            Guard(() => more = co.routine.MoveNext());
            if (!more)
            {
                coroutines.Remove(co);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            // Destroying only marks objects and unlinks them. No OnDisable or OnDestroy is called,
            // which Unity calls on destroyed behaviours.
            if (o is GameObject go)
            {
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                roots.Remove(go);
                MarkDestroyed(go);
            }
            else if (o is Component c && !(c is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                o.destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        internal static void Walk(Action<GameObject> visit)
        {
            foreach (GameObject root in roots.ToArray())
            {
                WalkActive(root, visit);
            }
        }

        static void WalkActive(GameObject go, Action<GameObject> visit)
        {
            if (!go.activeSelf)
            {
                return;
            }
            visit(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                WalkActive(child.gameObject, visit);
            }
        }

        internal static GameObject FindActive(string name)
        {
            string[] parts = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
            bool rootOnly = name.StartsWith("/");
            GameObject found = null;
            if (parts.Length > 0)
            {
                Walk(go =>
                {
                    if (found == null && go.name == parts[0] && (!rootOnly || go.transform.parent == null))
                    {
                        found = Match(go, parts, 1);
                    }
                });
            }
            return found;
        }

        static GameObject Match(GameObject go, string[] parts, int i)
        {
            if (i == parts.Length)
            {
                return go;
            }
            foreach (Transform child in go.transform.children)
            {
                GameObject m = child.gameObject.activeSelf && child.gameObject.name == parts[i] ? Match(child.gameObject, parts, i + 1) : null;
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key)
        {
            // Always false, so no key release is ever reported, while Unity returns true on the
            // frame the key is let go.
            return false;
        }
    }

    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        Android = 11,
    }

    public static class Application
    {
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static string persistentDataPath
        {
            get
            {
                string path = Engine.PersistentDataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "UnityStandIn", "Program");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Fixed to WindowsPlayer whatever system the host runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;

        public static void Quit()
        {
            // Only sets QuitRequested, which the host loops check in order to stop. Unity's Quit
            // ends the player and is ignored in the Editor.
            Engine.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Write(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            Engine.Write("ERROR: " + message);
        }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("http://") || url.StartsWith("https://"))
                {
                    // The request blocks inside the constructor, so isDone is already true on
                    // return. Unity's WWW downloads in the background and sets isDone later.
                    text = http.GetStringAsync(url).GetAwaiter().GetResult();
                }
                else
                {
                    string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
                    text = File.Exists(path) ? File.ReadAllText(path) : "";
                }
            }
            catch (Exception)
            {
                // A failed request or read leaves text empty and records no error, where Unity's
                // WWW fills in its error property.
                text = "";
            }
            isDone = true;
        }

        public bool isDone { get; }

        public string text { get; }

        public override bool keepWaiting => !isDone;
    }
}
