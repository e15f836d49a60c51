// Stand-in for Unity's player loop (no Unity type of this name exists): the registry of live objects, the
// lifecycle messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy),
// coroutines, Invoke, the animators' update, end-of-frame Destroy and scene loads, on a fixed frame step.
// The host program and the tests drive it with Step().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<GameObject> s_Pending = new List<GameObject>();
        private static readonly List<CoroutineState> s_Coroutines = new List<CoroutineState>();
        private static readonly List<InvokeState> s_Invokes = new List<InvokeState>();
        private static readonly List<Action> s_NextFrame = new List<Action>();
        private static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        private static int s_Suspended;

        /// <summary>Exceptions thrown by the game's code; the loop logs them and goes on, as Unity does.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Called once a frame after FixedUpdate (the physics stand-in's trigger pass).</summary>
        public static Action PhysicsStep;

        /// <summary>Objects created while this is set are assets (prefabs): never awake, never in a scene.</summary>
        public static bool BuildingAssets { get; set; }

        /// <summary>GameObjects created while this is set get a RectTransform.</summary>
        public static bool BuildingUI { get; set; }

        public static bool Suspended { get { return s_Suspended > 0; } }

        /// <summary>Defers Awake/OnEnable until disposed, as a scene or prefab file sets all fields before Awake.</summary>
        public static IDisposable Suspend()
        {
            s_Suspended++;
            return new Resume();
        }

        private sealed class Resume : IDisposable
        {
            private bool m_Done;

            public void Dispose()
            {
                if (m_Done) return;
                m_Done = true;
                if (--s_Suspended > 0) return;
                List<GameObject> pending = s_Pending.ToList();
                s_Pending.Clear();
                foreach (GameObject go in pending.Where(g => g.transform.parent == null || !pending.Contains(g.transform.parent.gameObject)))
                {
                    foreach (GameObject g in go.transform.Tree().ToList())
                    {
                        if (g.activeInHierarchy) WakeAll(g);
                    }
                }
            }
        }

        internal static void Register(GameObject go)
        {
            if (go.m_IsAsset) return;
            s_Objects.Add(go);
            if (Suspended) s_Pending.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects() { return s_Objects.Where(g => !g.m_Destroyed).ToList(); }

        // ---- messages ----

        private static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (s_Methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition);
            }
            s_Methods[key] = m;
            return m;
        }

        internal static bool HasMessage(Component c, string name) { return Method(c.GetType(), name) != null; }

        internal static object CallMessage(Component c, string name, object arg = null)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
                // Every message that returns an IEnumerator is started as a coroutine here, Update
                // included, while Unity rejects Update as a coroutine with a script error.
                if (result is IEnumerator routine && c is MonoBehaviour mb && mb.isActiveAndEnabled) StartCoroutine(mb, routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        private static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        private static void WakeAll(GameObject go)
        {
            foreach (Component c in go.m_Components.ToList())
            {
                if (!go.activeInHierarchy) return;
                Wake(c);
            }
        }

        internal static void Wake(Component c)
        {
            if (c.m_Destroyed) return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (c is MonoBehaviour) CallMessage(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.m_Destroyed) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            if (b is MonoBehaviour) CallMessage(b, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            if (b is MonoBehaviour) CallMessage(b, "OnDisable");
        }

        internal static void ActiveChanged(List<GameObject> tree, List<bool> before)
        {
            for (int i = 0; i < tree.Count; i++)
            {
                GameObject go = tree[i];
                bool now = go.activeInHierarchy;
                if (now == before[i]) continue;
                if (now)
                {
                    WakeAll(go);
                }
                else
                {
                    foreach (Component c in go.m_Components.ToList())
                    {
                        if (c is Behaviour b && b.enabled && c.m_Awoken) Disable(b);
                        if (c is MonoBehaviour mb) StopAllCoroutines(mb);
                    }
                }
            }
        }

        private static IEnumerable<Behaviour> ActiveBehaviours()
        {
            var list = new List<Behaviour>();
            foreach (GameObject go in s_Objects.ToList())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                {
                    if (c is MonoBehaviour b && b.enabled && c.m_Awoken && !c.m_Destroyed) list.Add(b);
                }
            }
            return list;
        }

        private static void Broadcast(string message, bool startedOnly)
        {
            foreach (Behaviour b in ActiveBehaviours())
            {
                if (b.m_Destroyed || !b.isActiveAndEnabled || (startedOnly && !b.m_Started)) continue;
                if (HasMessage(b, message)) CallMessage(b, message);
            }
        }

        // ---- the frame ----

        public static void Step()
        {
            Time.Advance();
            Action[] nextFrame = s_NextFrame.ToArray();
            s_NextFrame.Clear();
            foreach (Action call in nextFrame) { try { call(); } catch (Exception e) { Report(e); } }
            RunSceneLoads();
            // Unity runs FixedUpdate zero or several times a frame by its fixed timestep and calls
            // Start before it. Here it runs once per Step and only for started behaviours, so a
            // new behaviour first gets FixedUpdate in the frame after its Start.
            Broadcast("FixedUpdate", true);
            PhysicsStep?.Invoke();
            foreach (Behaviour b in ActiveBehaviours())
            {
                if (b.m_Started || b.m_Destroyed || !b.isActiveAndEnabled) continue;
                b.m_Started = true;
                CallMessage(b, "Start");
            }
            Broadcast("Update", true);
            RunInvokes();
            RunCoroutines(false);
            foreach (Animator a in LiveObjects().SelectMany(g => g.m_Components.OfType<Animator>()).ToList())
            {
                if (a.isActiveAndEnabled && !a.m_Destroyed) try { a.Evaluate(); } catch (Exception e) { Report(e); }
            }
            Broadcast("LateUpdate", true);
            RunDestroys();
            RunCoroutines(true);
            Input.EndFrame();
        }

        /// <summary>Runs frames until the given seconds of game time have passed.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.CeilToInt(seconds / Time.FixedFrameStep - 1e-4f);
            for (int i = 0; i < frames; i++) Step();
        }

        // ---- coroutines ----

        private sealed class CoroutineState
        {
            public MonoBehaviour Owner;
            public Coroutine Handle;
            public readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
            public object Wait;
            public float ResumeAt;
            public bool Done;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var state = new CoroutineState { Owner = owner, Handle = new Coroutine() };
            state.Stack.Push(routine);
            s_Coroutines.Add(state);
            Advance(state);
            return state.Handle;
        }

        private static void Finish(CoroutineState s)
        {
            s.Done = true;
            s.Handle.m_Done = true;
            s_Coroutines.Remove(s);
        }

        private static void Advance(CoroutineState s)
        {
            while (!s.Done)
            {
                IEnumerator top = s.Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Finish(s);
                    Report(e);
                    return;
                }
                if (s.Done) return;
                if (!more)
                {
                    s.Stack.Pop();
                    if (s.Stack.Count == 0) Finish(s);
                    continue;
                }
                object current = top.Current;
                if (current is CustomYieldInstruction || current is Coroutine || current is AsyncOperation || current is WaitForEndOfFrame)
                {
                    s.Wait = current;
                    return;
                }
                if (current is WaitForSeconds w)
                {
                    s.Wait = w;
                    s.ResumeAt = Time.time + w.m_Seconds;
                    return;
                }
                if (current is WaitForSecondsRealtime wr)
                {
                    s.Wait = wr;
                    s.ResumeAt = Time.unscaledTime + wr.waitTime;
                    return;
                }
                if (current is IEnumerator nested)
                {
                    s.Stack.Push(nested);
                    continue;
                }
                s.Wait = null;
                return;
            }
        }

        private static bool Ready(CoroutineState s, bool endOfFrame)
        {
            object w = s.Wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            // A WaitForFixedUpdate resumes here with the ordinary coroutines after Update, not
            // after FixedUpdate as in Unity.
            if (w == null || w is WaitForFixedUpdate) return true;
            if (w is WaitForSeconds) return Time.time >= s.ResumeAt - 1e-5f;
            if (w is WaitForSecondsRealtime) return Time.unscaledTime >= s.ResumeAt - 1e-5f;
            if (w is CustomYieldInstruction c) return !c.keepWaiting;
            if (w is Coroutine co) return co.m_Done;
            if (w is AsyncOperation op) return op.isDone;
            return true;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (CoroutineState s in s_Coroutines.ToList())
            {
                if (s.Done) continue;
                if (s.Owner == null) { Finish(s); continue; }
                if (Ready(s, endOfFrame)) Advance(s);
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (CoroutineState s in s_Coroutines.Where(x => ReferenceEquals(x.Owner, owner)).ToList()) Finish(s);
        }

        // ---- Invoke ----

        private sealed class InvokeState
        {
            public MonoBehaviour Owner;
            public string Method;
            public float At;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            s_Invokes.Add(new InvokeState { Owner = owner, Method = method, At = Time.time + time });
        }

        /// <summary>Calls back at the start of the next frame (a stand-in service answering later).</summary>
        internal static void NextFrame(Action call) { s_NextFrame.Add(call); }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(i => ReferenceEquals(i.Owner, owner) && (method == null || i.Method == method));
        }

        private static void RunInvokes()
        {
            foreach (InvokeState i in s_Invokes.ToList())
            {
                if (i.Owner == null) { s_Invokes.Remove(i); continue; }
                if (Time.time < i.At - 1e-5f || !s_Invokes.Contains(i)) continue;
                s_Invokes.Remove(i);
                // A method that cannot be found is passed over silently here, while Unity logs an
                // error for an Invoke whose method it cannot find.
                CallMessage(i.Owner, i.Method);
            }
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void RunDestroys()
        {
            foreach (var pair in s_Destroys.ToList())
            {
                if (Time.time < pair.Value - 1e-5f) continue;
                s_Destroys.Remove(pair);
                if (pair.Key) DestroyNow(pair.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    foreach (GameObject g in go.transform.Tree().ToList())
                    {
                        foreach (Component c in g.m_Components.ToList())
                        {
                            if (c is Behaviour b && b.enabled && c.m_Awoken) Disable(b);
                        }
                    }
                }
                foreach (GameObject g in go.transform.Tree().ToList())
                {
                    foreach (Component c in g.m_Components.ToList())
                    {
                        if (c.m_Awoken && c is MonoBehaviour) CallMessage(c, "OnDestroy");
                        if (c is MonoBehaviour mb) { StopAllCoroutines(mb); CancelInvoke(mb, null); }
                        c.m_Destroyed = true;
                    }
                    g.m_Destroyed = true;
                    s_Objects.Remove(g);
                }
                if (go.transform.parent != null) go.transform.parent.m_Children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                // Unity refuses to destroy a Transform and logs an error; this stub destroys the
                // whole GameObject instead.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is Behaviour b && b.enabled && c.m_Awoken && c.gameObject.activeInHierarchy) Disable(b);
                if (c.m_Awoken && c is MonoBehaviour) CallMessage(c, "OnDestroy");
                if (c is MonoBehaviour mb) { StopAllCoroutines(mb); CancelInvoke(mb, null); }
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        // ---- scenes ----

        private static readonly List<KeyValuePair<string, AsyncOperation>> s_SceneLoads = new List<KeyValuePair<string, AsyncOperation>>();

        internal static void QueueSceneLoad(string name, AsyncOperation op) { s_SceneLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op)); }

        private static void RunSceneLoads()
        {
            foreach (var load in s_SceneLoads.ToList())
            {
                s_SceneLoads.Remove(load);
                LoadSceneNow(load.Key);
                load.Value.Complete();
            }
        }

        /// <summary>Destroys what is not DontDestroyOnLoad and builds the scene registered under that name.</summary>
        public static void LoadSceneNow(string name)
        {
            // Unity logs this message as an error and carries on; this stub throws.
            if (!UnityEngine.SceneManagement.SceneManager.s_Builders.TryGetValue(name, out Action build))
                throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            foreach (GameObject root in LiveObjects().Where(g => g.transform.parent == null && !g.m_DontDestroyOnLoad).ToList())
            {
                DestroyNow(root);
            }
            UnityEngine.SceneManagement.SceneManager.s_ActiveScene = name;
            using (Suspend())
            {
                build();
            }
            UnityEngine.SceneManagement.SceneManager.RaiseLoaded(name);
        }

        /// <summary>The folder behind Application.persistentDataPath (the host's setting; default ./save).</summary>
        public static string DataFolder
        {
            get { return s_DataFolder; }
            set { s_DataFolder = value; PlayerPrefs.Forget(); }
        }

        private static string s_DataFolder = "save";

        public static bool QuitRequested { get; set; }

        /// <summary>Registers the code that builds a scene, as Unity would load it from its scene file.</summary>
        public static void RegisterScene(string name, Action build) { UnityEngine.SceneManagement.SceneManager.s_Builders[name] = build; }

        /// <summary>Registers an asset (a prefab) that Resources.Load returns under that path.</summary>
        public static void RegisterAsset(string path, Object asset) { Resources.s_Registered[path] = asset; }

        /// <summary>Forgets every object, coroutine and pending call (tests start each case from nothing).</summary>
        public static void Reset()
        {
            foreach (GameObject go in LiveObjects().Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            s_Objects.Clear();
            s_Pending.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_NextFrame.Clear();
            s_Destroys.Clear();
            s_SceneLoads.Clear();
            Exceptions.Clear();
            UnityEngine.SceneManagement.SceneManager.s_ActiveScene = "";
            Time.Reset();
            Input.Reset();
            Resources.ClearCache();
        }
    }
}
