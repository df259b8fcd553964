// Stand-in for the game engine's object model (UnityEngine): Object, GameObject, Component,
// Behaviour and MonoBehaviour, with Instantiate as a deep clone, deferred Destroy, the
// Awake/OnEnable/Start lifecycle, Invoke and coroutines. The frame loop itself is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed, pendingDestroy;
        string objectName = string.Empty;
        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) =>
            IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return Cloner.Clone(go);
            if (original is Component c) return Cloner.Clone(c.gameObject, c);
            if (original is Material m) return new Material(m) { name = m.name + "(Clone)" };
            // Any other Object, such as a ScriptableObject, comes back as the same instance here,
            // whereas the engine returns a new copy.
            return original;
        }
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = Instantiate(original);
            Transform t = o is GameObject g ? g.transform : ((Component)o).transform;
            t.position = position;
            t.rotation = rotation;
            return o;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            T o = Instantiate(original);
            (o is GameObject g ? g.transform : (o as Component).transform).SetParent(parent, false);
            return o;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (t > 0) { Host.DestroyLater(obj, Time.time + t); return; }
            obj.pendingDestroy = true;
            if (obj is GameObject g) foreach (Transform c in g.transform.SelfAndDescendants()) c.gameObject.pendingDestroy = true;
            Host.destroyQueue.Add(obj);
        }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Host.DestroyNow(obj); }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Host.Find(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Host.Find(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            Object[] found = Host.Find(type).ToArray();
            Array arr = Array.CreateInstance(type, found.Length);
            Array.Copy(found, arr, found.Length);
            return (Object[])arr;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true, isAsset, wasActive;
        public Transform transform { get; internal set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = Host.buildingAsset;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            if (!isAsset) Host.sceneObjects.Add(this);
            wasActive = activeInHierarchy;
            foreach (Type t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            Host.RefreshActive(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (transform is RectTransform) return transform;
                var rt = new RectTransform();
                rt.TakeOver(transform);
                components[components.IndexOf(transform)] = rt;
                rt.gameObject = this;
                transform = rt;
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            c.OnAttached();
            if (c is MonoBehaviour mb && !isAsset && !Host.cloning && activeInHierarchy) Host.Activate(mb);
            return c;
        }

        internal IEnumerable<Component> Live => components.Where(c => !c.destroyed);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => Live.FirstOrDefault(c => type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => Live.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) =>
            (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) =>
            InChildren(type, includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            InChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        IEnumerable<Component> InChildren(Type type, bool includeInactive) =>
            transform.SelfAndDescendants()
                .Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.Live.Where(c => type.IsInstanceOfType(c)));

        public static GameObject Find(string name)
        {
            foreach (GameObject g in Host.sceneObjects.ToArray())
            {
                if (g.destroyed || g.pendingDestroy || !g.activeInHierarchy) continue;
                if (name.Contains('/'))
                {
                    if (g.transform.parent == null && g.transform.Find(name.Substring(name.IndexOf('/') + 1)) is Transform t
                        && g.name == name.Substring(0, name.IndexOf('/')) && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                else if (g.name == name) return g;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public virtual Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        internal virtual void OnAttached() { }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour mb && gameObject != null && !gameObject.isAsset && gameObject.activeInHierarchy && mb.awoken)
                    Host.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Host.Invocation> invokes = new List<Host.Invocation>();
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time) => Schedule(methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Schedule(methodName, time, repeatRate);
        void Schedule(string methodName, float time, float rate)
        {
            var inv = new Host.Invocation { owner = this, method = methodName, due = Time.time + time, rate = rate };
            invokes.Add(inv);
            Host.invocations.Add(inv);
        }
        public void CancelInvoke()
        {
            foreach (var i in invokes) i.cancelled = true;
            invokes.Clear();
        }
        public void CancelInvoke(string methodName)
        {
            foreach (var i in invokes.Where(i => i.method == methodName).ToArray()) { i.cancelled = true; invokes.Remove(i); }
        }

        public bool IsInvoking() => invokes.Count > 0;

        /// <summary>
        /// The routine starts here even when the GameObject is inactive, while the engine logs an
        /// error and doesn't start a coroutine on an inactive object.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            Host.coroutines.Add(co);
            co.Advance();
            return co;
        }
        public void StopAllCoroutines()
        {
            foreach (var co in coroutines) co.done = true;
            coroutines.Clear();
        }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress here is only 0 or 1, while the engine reports partial progress during a load.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        /// <summary>
        /// Host.Load never checks this flag, so a load finishes even when it is false, unlike the
        /// engine, which holds the load at 0.9 progress until activation is allowed.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly MonoBehaviour owner;
        internal bool done;
        float waitUntil;
        AsyncOperation waitOp;
        Coroutine waitCo;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready => !done && Time.time >= waitUntil && (waitOp == null || waitOp.isDone) && (waitCo == null || waitCo.done);

        internal void Advance()
        {
            waitOp = null; waitCo = null;
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext()) { stack.Pop(); continue; }
                switch (top.Current)
                {
                    case IEnumerator inner: stack.Push(inner); continue;
                    case WaitForSeconds w: waitUntil = Time.time + w.seconds; return;
                    case AsyncOperation op: waitOp = op; return;
                    case Coroutine c: waitCo = c; return;
                    default: return;
                }
            }
            done = true;
            owner.coroutines.Remove(this);
        }
    }

    // Makes the deep copy that Instantiate returns: the hierarchy with its components, references
    // inside the copy pointing into the copy.
    static class Cloner
    {
        internal static GameObject Clone(GameObject src) => (GameObject)Clone(src, null);

        internal static Object Clone(GameObject src, Component wanted)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            bool wasCloning = Host.cloning;
            Host.cloning = true;
            GameObject root;
            try
            {
                root = CloneTree(src, map, pairs);
                root.name = src.name + "(Clone)";
                foreach (var (from, to) in pairs) CopyFields(from, to, map);
            }
            finally { Host.cloning = wasCloning; }
            if (src.transform.parent != null && !src.isAsset) root.transform.SetParent(src.transform.parent, false);
            foreach (Transform t in root.transform.SelfAndDescendants()) t.gameObject.wasActive = false;
            Host.RefreshActive(root);
            return wanted == null ? root : (Object)map[wanted];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject go = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.activeSelfValue = src.activeSelfValue;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyPose(src.transform);
            foreach (Component c in src.Live)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in src.transform.children.ToArray())
            {
                if (child.gameObject.destroyed) continue;
                GameObject cc = CloneTree(child.gameObject, map, pairs);
                cc.transform.SetParent(go.transform, false);
            }
            pairs.Add((src.transform, go.transform));
            return go;
        }

        static readonly Type[] EngineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform) };

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            bool engineType = from.GetType().Namespace?.StartsWith("UnityEngine") == true;
            for (Type t = from.GetType(); t != null && !EngineBases.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    f.SetValue(to, Map(f.GetValue(from), map));
                }
            }
        }

        static object Map(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case Array a when !a.GetType().GetElementType().IsPrimitive:
                    Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copy.SetValue(Map(a.GetValue(i), map), i);
                    return copy;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) list.Add(Map(e, map));
                    return list;
                // Any other reference-typed value, such as an instance of a serializable class, is
                // shared between original and copy here, where the engine's Instantiate gives the
                // copy its own serialized copy of it.
                default: return v;
            }
        }
    }
}
