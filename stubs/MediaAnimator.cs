// Stand-in for the Unity engine: Animator, AnimationClip and host-built animator controllers (states, clips, events).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal = 0, UnscaledTime = 2 }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    // Host-side controller: states in order, the first is the default one.
    //   var c = new RuntimeAnimatorController("screen");
    //   c.AddState("idle");
    //   c.AddState("out", length: 0.3f, trigger: "out").AddEvent(0.3f, "doneOut");
    //   c.AddState("hit", 0.5f, trigger: "hit", next: AnimatorState.Default);
    //   c.AddState("walk", 1f, loop: true, boolName: "walk");
    public class RuntimeAnimatorController : Object
    {
        public readonly List<AnimatorState> states = new List<AnimatorState>();

        public RuntimeAnimatorController(string name) { this.name = name; }

        public AnimatorState AddState(string name, float length = 0f, bool loop = false, string trigger = null,
            string boolName = null, bool boolValue = true, string intName = null, int intValue = 0, string next = null)
        {
            var s = new AnimatorState
            {
                name = name, length = length, loop = loop, trigger = trigger,
                boolName = boolName, boolValue = boolValue, intName = intName, intValue = intValue, next = next
            };
            states.Add(s);
            return s;
        }

        public AnimatorState Find(string name) => states.Find(s => s.name == name);
    }

    public class AnimatorState
    {
        public const string Default = "<default>";

        public string name;
        public float length;
        public bool loop;
        public string trigger;                  // entered when this trigger is set (consumed)
        public string boolName; public bool boolValue = true;   // entered when the bool becomes boolValue
        public string intName; public int intValue;             // entered when the int becomes intValue
        public string next;                     // on finish (non-loop): that state, Default, or null to hold
        public readonly List<(float time, string function, object arg)> events = new List<(float, string, object)>();

        public AnimatorState AddEvent(float time, string function, object arg = null)
        {
            events.Add((time, function, arg));
            events.Sort((a, b) => a.time.CompareTo(b.time));
            return this;
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public AnimatorUpdateMode updateMode = AnimatorUpdateMode.Normal;

        RuntimeAnimatorController controller;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly HashSet<string> triggers = new HashSet<string>();
        AnimatorState current;
        float stateTime;
        bool fresh, finished;
        int entries;
        bool[] held;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set { controller = value; held = null; if (isActiveAndEnabled) EnterDefault(); else current = null; }
        }

        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        /// <summary>
        /// Unknown parameter names pass silently here: SetBool and SetInteger create the parameter,
        /// and the getters give false or 0, whereas Unity warns that the parameter does not exist
        /// and ignores the write.
        /// </summary>
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            // A state name the controller lacks is ignored without a message here, unlike Unity,
            // which logs a warning; a found state is entered at once instead of on the animator's
            // next update as in Unity.
            var s = controller?.Find(stateName);
            if (s == null) return;
            Enter(s);
            if (normalizedTime > 0f && !float.IsInfinity(normalizedTime))
            {
                stateTime = normalizedTime * s.length;
                fresh = false;
            }
        }

        internal override void EngineEnable() => EnterDefault();

        internal override void EngineDisable()
        {
            // Like Unity's rebind: parameters and state go back to their defaults.
            bools.Clear(); ints.Clear(); triggers.Clear();
            current = null;
        }

        void EnterDefault()
        {
            held = null;
            current = null;
            if (controller != null && controller.states.Count > 0) Enter(controller.states[0]);
        }

        void Enter(AnimatorState s)
        {
            current = s;
            entries++;
            stateTime = 0f;
            fresh = true;
            finished = false;
        }

        AnimatorState GoTo(string name) => name == AnimatorState.Default
            ? (controller.states.Count > 0 ? controller.states[0] : null) : controller.Find(name);

        internal override void EngineUpdate()
        {
            if (controller == null) return;
            var states = controller.states;
            if (held == null || held.Length != states.Count)
            {
                held = new bool[states.Count];
                if (current != null && states.Count > 0 && current == states[0]) held[0] = Holds(states[0]);
            }
            AnimatorState chosen = null;
            for (int i = 0; i < states.Count; i++)
            {
                var s = states[i];
                if (s.trigger != null)
                {
                    if (chosen == null && triggers.Remove(s.trigger)) chosen = s;
                    continue;
                }
                bool now = Holds(s);
                if (!now) held[i] = false;
                else if (!held[i] && chosen == null) { held[i] = true; chosen = s; }
            }
            if (chosen != null) Enter(chosen);
            float dt = (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
            if (dt > 0f) Advance(dt);
        }

        bool Holds(AnimatorState s) => s.boolName != null ? GetBool(s.boolName) == s.boolValue
            : s.intName != null && GetInteger(s.intName) == s.intValue;

        void Advance(float dt)
        {
            var s = current;
            if (s == null) return;
            float from = stateTime, to = stateTime + dt;
            bool incl = fresh;
            fresh = false;
            if (s.loop && s.length > 0f)
            {
                for (int guard = 0; guard < 1000; guard++)
                {
                    if (!Fire(s, from, Math.Min(to, s.length), incl)) return;
                    if (to < s.length) break;
                    to -= s.length; from = 0f; incl = true;
                }
                stateTime = to;
                return;
            }
            if (finished) { stateTime = to; return; }
            if (!Fire(s, from, Math.Min(to, s.length), incl)) return;
            stateTime = to;
            if (to >= s.length)
            {
                finished = true;
                var n = s.next != null ? GoTo(s.next) : null;
                if (n != null) Enter(n);
            }
        }

        // Sends the events in [from or (from, to]; false when a handler changed the state or stopped the animator.
        bool Fire(AnimatorState s, float from, float to, bool inclusive)
        {
            int mark = entries;
            foreach (var e in s.events.ToArray())
            {
                if (e.time > to || e.time < from || (!inclusive && e.time == from)) continue;
                gameObject.EngineSendMessage(e.function, e.arg);
                if (entries != mark || !isActiveAndEnabled) return false;
            }
            return true;
        }
    }
}
