// Stand-in for the Unity engine: MonoBehaviour messages, coroutines, Invoke, yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();
        MessageTable table;
        internal MessageTable Msgs => table ??= MessageTable.For(GetType());

        internal override void MsgAwake() => Messages.Call(this, Msgs.Awake, null);
        internal override void MsgEnable() => Messages.Call(this, Msgs.OnEnable, null);
        internal override void MsgDisable() => Messages.Call(this, Msgs.OnDisable, null);
        internal override void MsgDestroy() => Messages.Call(this, Msgs.OnDestroy, null);
        internal void RunStart()
        {
            started = true;
            if (Msgs.Start == null) return;
            var r = Messages.Call(this, Msgs.Start, null);
            if (r is IEnumerator e && !destroyed) StartCoroutine(e);
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Messages.Find(GetType(), methodName, value != null);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!CanStart()) return null;
            var r = Messages.Call(this, m, m.GetParameters().Length == 1 ? new[] { value } : null) as IEnumerator;
            return r == null ? null : Begin(r, methodName);
        }

        bool CanStart()
        {
            if (go != null && go.activeInHierarchy && !destroyed) return true;
            Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            return false;
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (methodName == null && !CanStart()) return null;
            var c = new Coroutine { owner = this, root = routine, methodName = methodName };
            c.stack.Push(routine);
            routines.Add(c);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.Finish(); }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in routines.ToArray()) if (ReferenceEquals(c.root, routine)) c.Finish();
        }
        public void StopCoroutine(string methodName)
        {
            foreach (var c in routines.ToArray()) if (c.methodName == methodName) c.Finish();
        }
        public void StopAllCoroutines()
        {
            if (routines.Count == 0) return;
            foreach (var c in routines.ToArray()) c.Finish();
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);
        /// <summary>
        /// Here a repeatRate of zero or less gives a single call with no error. Unity's
        /// InvokeRepeating instead rejects a repeat rate that is not above a small positive
        /// minimum.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Invocation { owner = this, method = methodName, due = Time.timeD + time, rate = repeatRate });
        }
        public void CancelInvoke()
        {
            foreach (var i in Engine.invokes) if (i.owner == this) i.cancelled = true;
        }
        public void CancelInvoke(string methodName)
        {
            foreach (var i in Engine.invokes) if (i.owner == this && i.method == methodName) i.cancelled = true;
        }
    }

    internal sealed class Invocation
    {
        public MonoBehaviour owner;
        public string method;
        public double due;
        public float rate;
        public bool cancelled;

        internal void Fire()
        {
            if (rate > 0f) due += rate; else cancelled = true;
            var m = Messages.Find(owner.GetType(), method, false);
            if (m == null || m.GetParameters().Length != 0)
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
            else Messages.Call(owner, m, null);
        }
    }

    internal sealed class MessageTable
    {
        static readonly Dictionary<Type, MessageTable> cache = new Dictionary<Type, MessageTable>();
        public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy;

        public static MessageTable For(Type t)
        {
            lock (cache)
            {
                if (cache.TryGetValue(t, out var m)) return m;
                return cache[t] = new MessageTable
                {
                    Awake = Messages.Find(t, "Awake", false, true),
                    OnEnable = Messages.Find(t, "OnEnable", false, true),
                    Start = Messages.Find(t, "Start", false, true),
                    Update = Messages.Find(t, "Update", false, true),
                    FixedUpdate = Messages.Find(t, "FixedUpdate", false, true),
                    LateUpdate = Messages.Find(t, "LateUpdate", false, true),
                    OnDisable = Messages.Find(t, "OnDisable", false, true),
                    OnDestroy = Messages.Find(t, "OnDestroy", false, true),
                };
            }
        }
    }

    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        // Walks the runtime type up to the engine's base classes; prefers a 1-parameter method when an argument is given.
        internal static MethodInfo Find(Type type, string name, bool withArg, bool onlyParameterless = false)
        {
            lock (cache)
            {
                var key = (type, name, onlyParameterless ? 2 : withArg ? 1 : 0);
                if (cache.TryGetValue(key, out var found)) return found;
                MethodInfo zero = null, one = null;
                for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                {
                    foreach (var m in t.GetMethods(Flags))
                    {
                        if (m.Name != name || m.IsGenericMethodDefinition) continue;
                        int n = m.GetParameters().Length;
                        if (n == 0 && zero == null) zero = m;
                        else if (n == 1 && one == null && !onlyParameterless) one = m;
                    }
                    if (zero != null && (one != null || !withArg || onlyParameterless)) break;
                }
                return cache[key] = withArg && !onlyParameterless ? one ?? zero : zero ?? one;
            }
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            if (m == null) return null;
            try
            {
                if (args == null && m.GetParameters().Length == 1) args = new object[] { null };
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        internal static void CallByName(object target, string name, Type stop)
        {
            for (var t = target.GetType(); t != null && t != stop; t = t.BaseType)
            {
                var m = t.GetMethod(name, Flags, null, Type.EmptyTypes, null);
                if (m != null) { Call(target, m, null); return; }
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Scaled, Realtime, Fixed, EndOfFrame, Poll }
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Wait wait;
        internal double until;
        internal int frame;
        internal object waitOn;

        internal Coroutine() { }

        internal void Finish()
        {
            if (done) return;
            done = true;
            owner.routines.Remove(this);
        }

        internal bool Ready(Wait phase)
        {
            if (done) return false;
            switch (wait)
            {
                case Wait.Frame: return phase == Wait.Frame && Time.frameCount > frame;
                case Wait.Scaled: return phase == Wait.Frame && Time.frameCount > frame && Time.timeD >= until - 1e-6;
                case Wait.Realtime: return phase == Wait.Frame && Time.frameCount > frame && Time.unscaledTimeD >= until - 1e-6;
                case Wait.Poll:
                    if (phase != Wait.Frame) return false;
                    switch (waitOn)
                    {
                        case Coroutine c: return c.done;
                        case AsyncOperation op: return op.isDone;
                        case CustomYieldInstruction cy: return !cy.keepWaiting;
                    }
                    return true;
                default: return phase == wait;
            }
        }

        void ResumeWaiters()
        {
            foreach (var c in Engine.coroutines.ToArray())
                if (!c.done && c.wait == Wait.Poll && ReferenceEquals(c.waitOn, this) && !c.owner.destroyed) c.Step();
        }

        internal void Step()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(); return; }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Finish(); ResumeWaiters(); return; }
                    continue;
                }
                frame = Time.frameCount;
                var y = top.Current;
                switch (y)
                {
                    case null: wait = Wait.Frame; return;
                    case WaitForSeconds w: wait = Wait.Scaled; until = Time.timeD + w.seconds; return;
                    case WaitForSecondsRealtime w: wait = Wait.Realtime; until = Time.unscaledTimeD + w.waitTime; return;
                    case WaitForFixedUpdate _: wait = Wait.Fixed; return;
                    case WaitForEndOfFrame _: wait = Wait.EndOfFrame; return;
                    case Coroutine _:
                    case AsyncOperation _:
                    case CustomYieldInstruction _: wait = Wait.Poll; waitOn = y; return;
                    case IEnumerator e: stack.Push(e); continue;
                    default: wait = Wait.Frame; return;
                }
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        double until = -1;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.unscaledTimeD + waitTime;
                if (Time.unscaledTimeD < until - 1e-6) return true;
                until = -1;
                return false;
            }
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    /// <summary>
    /// Here only isDone and allowSceneActivation exist, and isDone becomes true only through
    /// Complete. Unity's AsyncOperation also has progress, priority and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        bool allow = true;
        public bool isDone => done;
        public bool allowSceneActivation { get => allow; set => allow = value; }
        internal void Complete()
        {
            done = true;
        }
    }
}
