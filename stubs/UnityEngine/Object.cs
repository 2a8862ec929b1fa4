// Stand-in for Unity's object model (Object, GameObject, Component, Transform, MonoBehaviour),
// written from what the game calls. Fields marked [NonSerialized] are engine state that
// Instantiate does not copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] string objectName;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal bool destroyPending;

        public string name
        {
            get
            {
                return this is Component c ? c.gameObject.name : objectName;
            }
            set
            {
                if (this is Component c)
                {
                    c.gameObject.name = value;
                }
                else
                {
                    objectName = value;
                }
            }
        }

        internal static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool ax = Alive(x), ay = Alive(y);
            return ax && ay ? ReferenceEquals(x, y) : ax == ay;
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return Alive(exists);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static void Destroy(Object obj)
        {
            if (!Alive(obj) || obj.destroyPending)
            {
                return;
            }
            GameObject owner = obj as GameObject ?? (obj as Component)?.gameObject;
            if (owner != null && !owner.live)
            {
                Debug.LogError("Destroying assets is not permitted: " + obj.name);
                return;
            }
            obj.destroyPending = true;
            Engine.pendingDestroys.Add(obj);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Clone(original, parent, instantiateInWorldSpace, null, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Clone(original, parent, worldPositionStays, null, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Clone(original, parent, true, position, rotation);
        }

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (!Alive(original) || source == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null or not a GameObject/Component.");
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, (Component)pair.Value, map);
                }
            }
            copy.name = source.name + "(Clone)";
            Transform t = copy.transform;
            t.rotation = position.HasValue ? rotation : source.transform.rotation;
            Vector3 world = position ?? source.transform.position;
            t.SetParentInternal(parent);
            t.localPosition = position.HasValue || worldStays ? t.WorldToLocal(world) : source.transform.localPosition;
            if (parent == null || parent.gameObject.live)
            {
                Engine.MakeLive(copy);
                Engine.AwakeTree(copy);
            }
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform);
            go.tag = src.tag;
            go.SetActive(src.activeSelf);
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyValues(src.transform);
            foreach (Component c in src.components)
            {
                if (!(c is Transform))
                {
                    map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                }
            }
            foreach (Transform child in src.transform.children)
            {
                CopyTree(child.gameObject, map).transform.SetParentInternal(go.transform);
            }
            return go;
        }

        /// <summary>
        /// Every field not marked [NonSerialized] is copied, including private and readonly ones,
        /// while Unity copies only public or [SerializeField] fields. Lists, arrays and
        /// serializable classes, which Unity copies, keep the clone's initial value here.
        /// </summary>
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(all))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    object v = f.GetValue(src);
                    if (typeof(Object).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(dst, v != null && map.TryGetValue((Object)v, out Object m) ? m : v);
                    }
                    else if (f.FieldType.IsValueType || f.FieldType == typeof(string))
                    {
                        f.SetValue(dst, v);
                    }
                    // Other references (lists, events, delegates) keep the clone's own initial value.
                }
            }
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool live;
        [NonSerialized] bool active = true;
        [NonSerialized] readonly Transform tr;

        public GameObject(string name) : this(name, false)
        {
            Engine.MakeLive(this);
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            tr = rect ? new RectTransform() : new Transform();
            Attach(tr);
        }

        /// <summary>
        /// Any string is accepted as a tag, while Unity throws when a tag that is not in its tag
        /// list is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public Transform transform => tr;

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            // Deactivating only clears the flag here, while Unity also calls OnDisable on the
            // behaviours that become inactive.
            active = value;
            if (value)
            {
                Engine.AwakeTree(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            var c = Attach((Component)Activator.CreateInstance(type, true));
            if (live && activeInHierarchy && c is MonoBehaviour mb)
            {
                Engine.Awake(mb);
            }
            return c;
        }

        internal Component Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (live)
            {
                Engine.components.Add(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        internal Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default;
            }
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in tr.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public static GameObject Find(string name)
        {
            return Engine.FindActive(name);
        }

        /// <summary>
        /// No tag is rejected here, unlike Unity, which throws for a tag that is not in its tag
        /// list.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            Engine.Walk(go => { if (go.tag == tag) found.Add(go); });
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject => go;

        public Transform transform => go.transform;

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return go.GetComponentInChildren<T>();
        }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>
        /// Rotation is stored per transform and is not combined with the parent's, while Unity's
        /// rotation is the world rotation derived from the parent chain.
        /// </summary>
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            get
            {
                // Only the parent's position is added, and parent rotation and scale are ignored,
                // whereas Unity applies the parent's full transform.
                return parentT == null ? localPosition : parentT.position + localPosition;
            }
            set
            {
                localPosition = WorldToLocal(value);
            }
        }

        public Transform parent
        {
            get
            {
                return parentT;
            }
            set
            {
                Vector3 world = position;
                SetParentInternal(value);
                position = world;
                Engine.AwakeTree(gameObject);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = part.Length == 0 ? t : t.children.Find(c => c.gameObject.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public void SetAsFirstSibling()
        {
            Siblings().Remove(this);
            Siblings().Insert(0, this);
        }

        public void SetAsLastSibling()
        {
            Siblings().Remove(this);
            Siblings().Add(this);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        List<Transform> Siblings()
        {
            // For a root object the list is a throwaway, so SetAsFirstSibling and SetAsLastSibling
            // do nothing, unlike Unity, which reorders root objects in the scene.
            return parentT != null ? parentT.children : new List<Transform>();
        }

        internal Vector3 WorldToLocal(Vector3 world)
        {
            Vector3 p = parentT == null ? Vector3.zero : parentT.position;
            return new Vector3(world.x - p.x, world.y - p.y, world.z - p.z);
        }

        internal void SetParentInternal(Transform p)
        {
            if (parentT == p || p == this)
            {
                return;
            }
            if (parentT != null)
            {
                parentT.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(gameObject);
            }
            parentT = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            else if (gameObject.live)
            {
                Engine.roots.Add(gameObject);
            }
        }

        internal virtual void CopyValues(Transform src)
        {
            localPosition = src.localPosition;
            localScale = src.localScale;
            rotation = src.rotation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        /// <summary>
        /// The rect is always centred on the pivot and sized by sizeDelta, which Unity gives only
        /// for a pivot of (0.5, 0.5) with anchors that meet at one point.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        internal override void CopyValues(Transform src)
        {
            base.CopyValues(src);
            sizeDelta = ((RectTransform)src).sizeDelta;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Toggling enabled only sets the value, while Unity calls OnEnable or OnDisable when it
        /// changes on an active object.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
