// Stand-in for the Unity engine: the frame loop driver (Engine), Time, and SceneManagement.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static float step = 0.02f;
        public static Action<string> log = s => Console.WriteLine(s);
        public static bool deferAwakeInBuild = true;
        public static readonly List<Exception> exceptions = new List<Exception>();
        public static readonly List<string> errors = new List<string>();
        internal static event Action resetting;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Component> updaters = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object obj, double at)> pendingDestroys = new List<(Object, double)>();
        internal static int awakeSuspended;
        static bool dirty;
        static readonly Dictionary<Type, bool> updaterTypes = new Dictionary<Type, bool>();

        internal static void Register(Component c)
        {
            components.Add(c);
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            var t = c.GetType();
            if (!updaterTypes.TryGetValue(t, out bool u))
                updaterTypes[t] = u = t.GetMethod("EngineUpdate", BindingFlags.Instance | BindingFlags.NonPublic).DeclaringType != typeof(Component);
            if (u) updaters.Add(c);
        }

        public static void Frame()
        {
            Time.Advance(step);
            foreach (var b in behaviours.ToArray()) if (b.live && !b.started && !b.destroyed) b.RunStart();
            if (Time.timeScale > 0f)
            {
                RunMessage(0);
                // Here exactly one physics step and one FixedUpdate pass run per frame, using the
                // frame's own step. Unity runs FixedUpdate zero or more times per frame, depending
                // on the time that has passed.
                if (Physics.autoSimulation)
                    try { Physics.EngineStep(Time.fixedDeltaTime); } catch (Exception e) { Debug.LogException(e); }
                RunCoroutines(Coroutine.Wait.Fixed);
            }
            RunMessage(1);
            foreach (var i in invokes.ToArray())
            {
                if (i.cancelled) continue;
                if (i.owner.destroyed) { i.cancelled = true; continue; }
                if (Time.timeD >= i.due - 1e-6) i.Fire();
            }
            RunCoroutines(Coroutine.Wait.Frame);
            foreach (var c in updaters.ToArray())
                if (!c.destroyed && c.live) Component.Safe(c.EngineUpdate);
            RunMessage(2);
            RunCoroutines(Coroutine.Wait.EndOfFrame);
            ProcessDestroys();
            SceneManager.ProcessPending();
            Input.EndFrame();
            Compact();
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / step - 1e-4);
            for (int i = 0; i < n; i++) Frame();
        }

        static void RunMessage(int which)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (b.destroyed || !b.live) continue;
                if (!b.started) { b.RunStart(); if (b.destroyed || !b.live) continue; }
                var t = b.Msgs;
                var m = which == 0 ? t.FixedUpdate : which == 1 ? t.Update : t.LateUpdate;
                if (m != null) Messages.Call(b, m, null);
            }
        }

        static void RunCoroutines(Coroutine.Wait phase)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (!c.Ready(phase)) continue;
                if (c.owner.destroyed) { c.Finish(); continue; }
                c.Step();
            }
        }

        static void ProcessDestroys()
        {
            for (int pass = 0; pass < 8 && pendingDestroys.Count > 0; pass++)
            {
                double now = Time.timeD + 1e-6;
                var due = pendingDestroys.FindAll(p => p.at <= now);
                if (due.Count == 0) break;
                pendingDestroys.RemoveAll(p => p.at <= now);
                foreach (var p in due) DestroyNow(p.obj);
            }
        }

        static void Compact()
        {
            coroutines.RemoveAll(c => c.done);
            invokes.RemoveAll(i => i.cancelled);
            if (!dirty) return;
            dirty = false;
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(o => o.destroyed);
            updaters.RemoveAll(o => o.destroyed);
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            switch (o)
            {
                case GameObject g: DestroyTree(g); break;
                case Transform t: Debug.LogError("Destroying the transform component is not allowed ('" + t.name + "')."); break;
                case Component c:
                    Deactivate(c);
                    Kill(c);
                    c.go.comps.Remove(c);
                    break;
                default:
                    if (o is ScriptableObject)
                    {
                        Messages.CallByName(o, "OnDisable", typeof(ScriptableObject));
                        Messages.CallByName(o, "OnDestroy", typeof(ScriptableObject));
                    }
                    o.destroyed = true;
                    break;
            }
        }

        internal static void DestroyTree(GameObject g)
        {
            var list = new List<GameObject>();
            Gather(g, list);
            foreach (var x in list) foreach (var c in x.comps.ToArray()) Deactivate(c);
            foreach (var x in list)
            {
                foreach (var c in x.comps.ToArray()) Kill(c);
                x.destroyed = true;
            }
            var t = g.tr;
            if (t != null && t.parentT != null) { t.parentT.children.Remove(t); t.parentT = null; }
        }

        static void Gather(GameObject g, List<GameObject> list)
        {
            if (g.destroyed) return;
            list.Add(g);
            if (g.tr != null) foreach (var c in g.tr.children.ToArray()) Gather(c.go, list);
        }

        static void Deactivate(Component c)
        {
            if (c.destroyed) return;
            if (c.live) { c.live = false; c.MsgDisable(); Component.Safe(c.EngineDisable); }
            if (c is MonoBehaviour mb) mb.StopAllCoroutines();
        }

        static void Kill(Component c)
        {
            if (c.destroyed) return;
            if (c.awoken) c.MsgDestroy();
            Component.Safe(c.EngineDestroy);
            if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
            c.destroyed = true;
            dirty = true;
        }

        public static List<T> AllComponents<T>(bool includeInactive)
        {
            var res = new List<T>();
            foreach (var c in components)
                if (c is T t && !c.destroyed && c.go.InLoadedScene && (includeInactive || c.go.activeInHierarchy)) res.Add(t);
            return res;
        }

        // For the host: sends a message (e.g. "OnMouseDown", "OnValidate") to every MonoBehaviour of the object.
        public static void SendMessage(GameObject target, string methodName, object arg = null)
        {
            if (target) target.EngineSendMessage(methodName, arg);
        }

        public static GameObject Find(string name, bool includeInactive = false)
        {
            foreach (var g in objects)
                if (!g.destroyed && g.name == name && g.InLoadedScene && (includeInactive || g.activeInHierarchy)) return g;
            return null;
        }

        // Objects made here live in a hidden, never-active scene: templates for Instantiate (no Awake, not found by Find*).
        public static GameObject Prefab(string name, params Type[] components)
        {
            GameObject g = null;
            InPrefabs(() => g = new GameObject(name, components));
            return g;
        }

        public static void InPrefabs(Action build)
        {
            var saved = SceneManager.forced;
            SceneManager.forced = SceneManager.prefabs;
            try { build(); } finally { SceneManager.forced = saved; }
        }

        // Builds objects with Awake/OnEnable held back until build returns (like a scene load), so fields can be wired first.
        public static void Build(Action build)
        {
            awakeSuspended++;
            try { build(); }
            finally { awakeSuspended--; }
            if (awakeSuspended == 0) WakeAll();
        }

        internal static void WakeAll()
        {
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.tr != null && g.tr.parentT == null) g.RefreshTree();
        }

        public static void Reset()
        {
            foreach (var g in objects.ToArray())
                if (!g.destroyed && (g.tr == null || g.tr.parentT == null))
                    try { DestroyTree(g); } catch (Exception e) { Debug.LogException(e); }
            objects.Clear(); components.Clear(); behaviours.Clear(); updaters.Clear();
            coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear();
            awakeSuspended = 0;
            dirty = false;
            step = 0.02f;
            Time.Reset();
            SceneManager.ResetAll();
            Input.Reset();
            Screen.width = 1080; Screen.height = 1920;
            Application.Reset();
            PlayerPrefs.Forget();
            Camera.all.Clear();
            EventSystems.EventSystem.current = null;
            exceptions.Clear();
            errors.Clear();
            resetting?.Invoke();
        }
    }

    public static class Time
    {
        internal static double timeD, unscaledTimeD;
        static float dt, udt, scale = 1f;
        static int frames;

        public static float time => (float)timeD;
        public static float deltaTime => dt;
        public static float unscaledDeltaTime => udt;
        public static float unscaledTime => (float)unscaledTimeD;
        /// <summary>
        /// Setting fixedDeltaTime here also changes the length of every frame, because both read
        /// Engine.step. In Unity the fixed timestep does not set the frame time.
        /// </summary>
        public static float fixedDeltaTime { get => Engine.step; set => Engine.step = value; }
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        public static int frameCount => frames;

        internal static void Advance(float step)
        {
            frames++;
            udt = step;
            dt = step * scale;
            timeD += dt;
            unscaledTimeD += step;
        }

        internal static void Reset()
        {
            timeD = unscaledTimeD = 0;
            dt = udt = 0f;
            scale = 1f;
            frames = 0;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single exists here, so every load replaces all loaded scenes. Unity's LoadSceneMode
    /// also has Additive.
    /// </summary>
    public enum LoadSceneMode { Single = 0 }

    internal sealed class SceneData
    {
        static int handles;
        public readonly string name;
        public readonly int buildIndex;
        public readonly int handle = ++handles;
        public SceneData(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData d) { data = d; }

        public string name => data?.name;
        public int buildIndex => data?.buildIndex ?? -1;
        public int handle => data?.handle ?? 0;
        public override bool Equals(object o) => o is Scene s && s.data == data;
        public override int GetHashCode() => handle;
        public override string ToString() => name;
    }

    public static class SceneManager
    {
        sealed class Request { public string name; public int index; public Action build; public AsyncOperation op; }

        static readonly Dictionary<string, (int index, Action build)> registry = new Dictionary<string, (int, Action)>();
        static readonly List<Request> pending = new List<Request>();
        internal static readonly List<SceneData> loaded = new List<SceneData>();
        internal static SceneData ddol = new SceneData("DontDestroyOnLoad", -1), prefabs = new SceneData("[Prefabs]", -1);
        internal static SceneData active, forced;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static SceneData Current
        {
            get
            {
                if (forced != null) return forced;
                if (active == null) { active = new SceneData("Untitled", -1); loaded.Add(active); }
                return active;
            }
        }

        public static Scene GetActiveScene() { var f = forced; forced = null; var s = Current; forced = f; return new Scene(s); }

        public static void Register(string name, int buildIndex, Action build) => registry[name] = (buildIndex, build);

        public static void LoadScene(string sceneName) => Queue(sceneName, null);
        /// <summary>
        /// Here the load finishes at the end of the frame in which it was queued, unless
        /// allowSceneActivation is false. Unity spreads an async load over several frames and
        /// reports progress, which this AsyncOperation lacks.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => Queue(sceneName, new AsyncOperation());

        // Host start-up: loads a registered scene right away (not at the end of a frame).
        public static void LoadFirst(string name)
        {
            LoadScene(name);
            ProcessPending();
        }

        static AsyncOperation Queue(string name, AsyncOperation op)
        {
            if (!registry.TryGetValue(name, out var e))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            pending.Add(new Request { name = name, index = e.index, build = e.build, op = op });
            return op;
        }

        internal static void ProcessPending()
        {
            var batch = pending.ToArray();
            foreach (var r in batch)
            {
                if (r.op != null && !r.op.allowSceneActivation) break;
                pending.Remove(r);
                Load(r);
            }
        }

        static void Load(Request r)
        {
            var old = loaded.ToArray();
            for (int pass = 0; pass < 3; pass++)
                foreach (var g in Engine.objects.ToArray())
                    if (!g.destroyed && g.tr != null && g.tr.parentT == null && Array.IndexOf(old, g.ownScene) >= 0)
                        Engine.DestroyTree(g);
            loaded.Clear();
            var sd = new SceneData(r.name, r.index);
            loaded.Add(sd);
            active = sd;
            var saved = forced;
            forced = sd;
            bool defer = Engine.deferAwakeInBuild;
            if (defer) Engine.awakeSuspended++;
            try { r.build?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { forced = saved; if (defer) Engine.awakeSuspended--; }
            if (Engine.awakeSuspended == 0) Engine.WakeAll();
            var h = sceneLoaded;
            if (h != null)
                foreach (UnityAction<Scene, LoadSceneMode> d in h.GetInvocationList()) Fire(() => d(new Scene(sd), LoadSceneMode.Single));
            r.op?.Complete();
        }

        static void Fire(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        internal static void ResetAll()
        {
            registry.Clear();
            pending.Clear();
            loaded.Clear();
            active = null;
            forced = null;
            sceneLoaded = null;
        }
    }
}
