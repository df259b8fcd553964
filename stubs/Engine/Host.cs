// Stand-in for the game engine's player loop (UnityEngine). The host program (example/, tests/)
// registers a builder per scene, loads a scene and runs frames; each frame runs Start, FixedUpdate,
// OnTriggerEnter, Update and LateUpdate on the scene's scripts (in edit mode only on those marked
// ExecuteInEditMode), then due invokes and coroutines, then the destroys of that frame and a pending
// scene load.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static bool buildingAsset, cloning;
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(Object obj, float time)> delayedDestroys = new List<(Object, float)>();
        internal static readonly List<Invocation> invocations = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
        static string pendingScene;
        static AsyncOperation pendingOperation;
        static bool inFrame;

        /// <summary>Exceptions thrown by scripts; the engine logs them and goes on with the frame.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static string ActiveScene { get; private set; }
        public static event Action<string> SceneLoaded;

        internal class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float due, rate;
            internal bool cancelled;
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Empties the scene, the timers, PlayerPrefs and the registered scenes.</summary>
        public static void Reset()
        {
            foreach (GameObject g in sceneObjects.ToArray()) g.destroyed = true;
            sceneObjects.Clear(); destroyQueue.Clear(); delayedDestroys.Clear();
            invocations.Clear(); coroutines.Clear(); scenes.Clear(); Errors.Clear(); overlaps.Clear();
            pendingScene = null; ActiveScene = null; SceneLoaded = null;
            Time.Reset();
            PlayerPrefs.DeleteAll();
            Input.Reset();
            Resources.UnloadAll();
        }

        public static void RunFrames(int count, float deltaTime = 0.02f)
        {
            for (int i = 0; i < count; i++) Step(deltaTime);
        }

        public static void RunSeconds(float seconds, float deltaTime = 0.02f) =>
            RunFrames(Mathf.CeilToInt(seconds / deltaTime), deltaTime);

        public static void Step(float deltaTime)
        {
            inFrame = true;
            Time.Advance(deltaTime);
            MonoBehaviour[] scripts = sceneObjects.Where(g => !g.destroyed)
                .SelectMany(g => g.Live.OfType<MonoBehaviour>())
                .Where(mb => Application.isPlaying || mb.GetType().IsDefined(typeof(ExecuteInEditMode), true)).ToArray();
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.awoken && !mb.started && !mb.destroyed && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
                }
            }
            // FixedUpdate runs exactly once per frame here, with the frame's deltaTime, while the
            // engine runs it zero or more times per frame on its own fixed timestep.
            foreach (string message in new[] { "FixedUpdate", "Update", "LateUpdate" })
            {
                foreach (MonoBehaviour mb in scripts)
                    if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, message);
                if (message == "FixedUpdate") SendTriggerEnters();
            }

            foreach (Invocation inv in invocations.ToArray())
            {
                if (inv.cancelled || inv.owner.destroyed || inv.due > Time.time) continue;
                if (inv.rate < 0) { inv.cancelled = true; inv.owner.invokes.Remove(inv); }
                else inv.due += inv.rate;
                Call(inv.owner, inv.method);
            }
            invocations.RemoveAll(i => i.cancelled || i.owner.destroyed);

            // Coroutines resume here only after LateUpdate, while the engine resumes a coroutine
            // that yielded null or finished a WaitForSeconds after Update and before LateUpdate.
            foreach (Coroutine co in coroutines.ToArray())
                if (co.Ready && !co.owner.destroyed && co.owner.gameObject.activeInHierarchy) Guard(co.Advance);
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);

            foreach (var d in delayedDestroys.Where(d => d.time <= Time.time).ToArray())
            {
                delayedDestroys.Remove(d);
                Object.Destroy(d.obj);
            }
            FlushDestroys();
            inFrame = false;
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                Load(name, pendingOperation);
            }
        }

        /// <summary>
        /// OnTriggerEnter(Collider), to the scripts of both objects, once when two active boxes of
        /// which one is a trigger start to overlap.
        /// </summary>
        static void SendTriggerEnters()
        {
            // Only enabled BoxColliders are tested here, with no Rigidbody needed and no
            // OnTriggerStay or OnTriggerExit sent, whereas the engine needs a Rigidbody on one of
            // the pair and also sends stay and exit messages.
            BoxCollider[] boxes = Find(typeof(BoxCollider)).Cast<BoxCollider>().Where(b => b.enabled).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Length; i++)
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject || !a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    if (overlaps.Contains((a, b))) continue;
                    foreach (MonoBehaviour mb in a.gameObject.Live.OfType<MonoBehaviour>().ToArray()) Call(mb, "OnTriggerEnter", b);
                    foreach (MonoBehaviour mb in b.gameObject.Live.OfType<MonoBehaviour>().ToArray()) Call(mb, "OnTriggerEnter", a);
                }
            overlaps = now;
        }

        internal static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (!o.destroyed) DestroyNow(o);
            }
        }

        internal static void DestroyLater(Object obj, float time) => delayedDestroys.Add((obj, time));

        internal static void DestroyNow(Object obj)
        {
            switch (obj)
            {
                case GameObject g:
                    foreach (Transform t in g.transform.SelfAndDescendants().Reverse().ToArray())
                    {
                        GameObject go = t.gameObject;
                        foreach (Component c in go.Live.ToArray()) DestroyComponent(c);
                        go.destroyed = true;
                        sceneObjects.Remove(go);
                    }
                    g.transform.parentValue?.children.Remove(g.transform);
                    g.transform.parentValue = null;
                    break;
                case Component c:
                    DestroyComponent(c);
                    c.gameObject.components.Remove(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken && !mb.gameObject.isAsset)
            {
                if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
                mb.CancelInvoke();
                mb.StopAllCoroutines();
            }
            c.destroyed = true;
        }

        internal static void LoadScene(string name, AsyncOperation operation)
        {
            // Outside a frame the scene loads at once here, while the engine's LoadScene always
            // completes in the next frame.
            if (inFrame) { pendingScene = name; pendingOperation = operation; }
            else Load(name, operation);
        }

        static void Load(string name, AsyncOperation operation)
        {
            foreach (GameObject g in sceneObjects.Where(g => g.transform.parent == null).ToArray())
                if (!g.destroyed) DestroyNow(g);
            destroyQueue.Clear();
            ActiveScene = name;
            if (scenes.TryGetValue(name, out Action build)) Guard(build);
            else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            if (operation != null) operation.isDone = true;
            SceneLoaded?.Invoke(name);
        }

        internal static IEnumerable<Object> Find(Type type)
        {
            foreach (GameObject g in sceneObjects.ToArray())
            {
                if (g.destroyed || g.pendingDestroy || !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.Live.ToArray())
                    if (type.IsInstanceOfType(c) && !c.pendingDestroy) yield return c;
            }
        }

        /// <summary>Runs Awake and OnEnable, or OnDisable, where an object's active state changed.</summary>
        internal static void RefreshActive(GameObject root)
        {
            if (cloning || root.isAsset) return;
            foreach (Transform t in root.transform.SelfAndDescendants().ToArray())
            {
                GameObject go = t.gameObject;
                bool now = go.activeInHierarchy;
                if (go.destroyed || now == go.wasActive) continue;
                go.wasActive = now;
                foreach (MonoBehaviour mb in go.Live.OfType<MonoBehaviour>().ToArray())
                {
                    if (now) Activate(mb);
                    else if (mb.awoken)
                    {
                        if (mb.enabled) Call(mb, "OnDisable");
                        mb.StopAllCoroutines();
                    }
                }
            }
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static MethodInfo FindMethod(Type type, string name, params Type[] parameters)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, parameters, null);
            return methods[(type, name)] = m;
        }

        internal static object Call(MonoBehaviour mb, string name, Collider other = null)
        {
            MethodInfo m = other == null ? FindMethod(mb.GetType(), name) : FindMethod(mb.GetType(), name, typeof(Collider));
            if (m == null || mb.destroyed) return null;
            object result = null;
            Guard(() => result = m.Invoke(mb, other == null ? null : new object[] { other }));
            return result;
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Errors.Add(e);
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }
    }
}
