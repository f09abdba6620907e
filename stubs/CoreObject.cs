// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, ScriptableObject, TextAsset (lifetime, Instantiate, Destroy, lookups).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public abstract class Object
    {
        static int lastId;
        internal int instanceId = ++lastId;
        internal static int NewId() => ++lastId;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get => objName; set => objName = value; }
        public int GetInstanceID() => instanceId;
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => instanceId;

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object exists) => !Dead(exists);
        public static bool operator ==(Object a, Object b)
        {
            bool an = Dead(a), bn = Dead(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, null, false, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, true, position, rotation);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (Dead(obj)) return;
            Engine.pendingDestroys.Add((obj, Time.timeD + Math.Max(0f, t)));
        }
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.go;
            if (Dead(g)) return;
            g.transform.root.go.ownScene = SceneManager.ddol;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type)
        {
            var all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
        public static Object[] FindObjectsOfType(Type type)
        {
            var res = new List<Object>();
            if (typeof(GameObject).IsAssignableFrom(type))
            {
                foreach (var g in Engine.objects)
                    if (!g.destroyed && g.InLoadedScene && g.activeInHierarchy) res.Add(g);
            }
            else
            {
                foreach (var c in Engine.components)
                    if (!c.destroyed && type.IsInstanceOfType(c) && c.go.InLoadedScene && c.go.activeInHierarchy) res.Add(c);
            }
            return res.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool activeSelfFlag = true;
        internal SceneData ownScene;
        string tagValue = "Untagged";

        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted and null becomes Untagged; Unity throws when the tag is not
        /// defined in its tag manager.
        /// </summary>
        public string tag { get => tagValue; set => tagValue = value ?? "Untagged"; }

        public GameObject(string name) : this(name, (Type[])null) { }
        public GameObject(string name, params Type[] components)
        {
            Init(name);
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            tr = rect ? new RectTransform() : new Transform();
            Attach(tr);
            if (components != null)
                foreach (var t in components)
                    if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, bool bare) { Init(name); }

        void Init(string n)
        {
            name = n;
            ownScene = SceneManager.Current;
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => tr;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy
        {
            get
            {
                if (tr == null) return activeSelfFlag && !destroyed;
                for (var t = tr; ; t = t.parentT)
                {
                    if (!t.go.activeSelfFlag || t.go.destroyed) return false;
                    if (t.parentT == null) return t.go.ownScene != SceneManager.prefabs;
                }
            }
        }
        internal SceneData SceneOf => tr == null ? ownScene : tr.root.go.ownScene;
        internal bool InLoadedScene { get { var s = SceneOf; return s != null && s != SceneManager.prefabs; } }

        public void SetActive(bool value)
        {
            if (destroyed || activeSelfFlag == value) return;
            activeSelfFlag = value;
            RefreshTree();
        }

        internal void RefreshTree()
        {
            if (destroyed) return;
            foreach (var c in comps.ToArray()) c.Refresh();
            if (tr != null)
                foreach (var ch in tr.children.ToArray()) ch.go.RefreshTree();
        }

        public bool CompareTag(string tag) => tagValue == tag;

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var res = new List<GameObject>();
            foreach (var g in Engine.objects)
                if (!g.destroyed && g.tagValue == tag && g.InLoadedScene && g.activeInHierarchy) res.Add(g);
            return res.ToArray();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: '" + componentType + "' is not a component type that can be added");
                return null;
            }
            if (componentType == typeof(RectTransform) && !(tr is RectTransform))
                return tr.ReplaceWith(new RectTransform());
            if (typeof(Transform).IsAssignableFrom(componentType)) return null;
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0 })
                    if (req != null && req != componentType && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            c.Refresh();
            return c;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            if (c is Transform t) { if (comps.Count > 0 && comps[0] is Transform) comps[0] = t; else comps.Insert(0, t); tr = t; }
            else comps.Add(c);
            Engine.Register(c);
            try { c.EngineAwake(); } catch (Exception e) { Debug.LogException(e); }
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t && !c.destroyed) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var res = new List<T>();
            foreach (var c in comps) if (c is T t && !c.destroyed) res.Add(t);
            return res.ToArray();
        }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var res = new List<T>();
            Collect(res, includeInactive, true);
            return res.Count > 0 ? res[0] : default;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var res = new List<T>();
            Collect(res, includeInactive, false);
            return res.ToArray();
        }
        bool Collect<T>(List<T> res, bool includeInactive, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy) return false;
            foreach (var c in comps)
                if (c is T t && !c.destroyed) { res.Add(t); if (firstOnly) return true; }
            foreach (var ch in tr.children.ToArray())
                if (ch.go.Collect(res, includeInactive, firstOnly) && firstOnly) return true;
            return false;
        }
        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (var t = tr; t != null; t = t.parentT)
                if (includeInactive || t.go.activeInHierarchy)
                    foreach (var c in t.go.comps) if (c is T r && !c.destroyed) return r;
            return default;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var res = new List<T>();
            for (var t = tr; t != null; t = t.parentT)
                if (includeInactive || t.go.activeInHierarchy)
                    foreach (var c in t.go.comps) if (c is T r && !c.destroyed) res.Add(r);
            return res.ToArray();
        }

        internal void EngineSendMessage(string methodName, object arg)
        {
            foreach (var c in comps.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour mb)) continue;
                var m = Messages.Find(c.GetType(), methodName, arg != null);
                if (m == null) continue;
                var ps = m.GetParameters();
                object a = arg;
                if (ps.Length == 1 && a != null && !ps[0].ParameterType.IsInstanceOfType(a)) continue;
                Messages.Call(mb, m, ps.Length == 0 ? null : new[] { a });
            }
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, live;

        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string tag) => go.CompareTag(tag);

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>(false);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => go.GetComponentsInParent<T>(includeInactive);

        internal virtual void EngineAwake() { }
        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }
        internal virtual void EngineDestroy() { }
        internal virtual void EngineUpdate() { }
        internal virtual void EngineCopyFrom(Component source) { }

        internal virtual bool EnabledFlag => true;
        internal virtual void MsgAwake() { }
        internal virtual void MsgEnable() { }
        internal virtual void MsgDisable() { }
        internal virtual void MsgDestroy() { }

        internal void Refresh()
        {
            if (destroyed || go == null) return;
            bool active = go.activeInHierarchy;
            if (active && !awoken)
            {
                if (Engine.awakeSuspended > 0) return;
                awoken = true;
                MsgAwake();
                if (destroyed) return;
                active = go.activeInHierarchy;
            }
            bool want = active && awoken && EnabledFlag;
            if (want != live)
            {
                live = want;
                if (want) { MsgEnable(); if (!destroyed && live) Safe(EngineEnable); }
                else { MsgDisable(); Safe(EngineDisable); }
            }
            if (!active && this is MonoBehaviour mb) mb.StopAllCoroutines();
        }

        internal static void Safe(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set { if (enabledFlag == value) return; enabledFlag = value; Refresh(); }
        }
        public bool isActiveAndEnabled => go != null && !destroyed && enabledFlag && go.activeInHierarchy;
        internal override bool EnabledFlag => enabledFlag;
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            so.Wake();
            return so;
        }
        internal void Wake()
        {
            Messages.CallByName(this, "Awake", typeof(ScriptableObject));
            Messages.CallByName(this, "OnEnable", typeof(ScriptableObject));
        }
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset(string text) { content = text ?? ""; }
        public string text => content;
        public override string ToString() => content;
    }

    // Instantiate: clones a GameObject hierarchy (or a single non-scene object) and points internal references at the copies.
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(GameObject), typeof(Transform) };

        internal static Object Clone(Object original, Transform parent, bool worldStays, bool hasPose, Vector3 pos, Quaternion rot)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!parent) parent = null;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)New(original.GetType());
                CopyFields(original, copy, map, true);
                if (copy.instanceId == 0) copy.instanceId = Object.NewId();
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) so.Wake();
                return copy;
            }
            var src = original as GameObject ?? ((Component)original).go;
            var pairs = new List<(Component src, Component dst)>();
            var root = CloneTree(src, map, pairs, null);
            root.name = src.name + "(Clone)";
            foreach (var (s, d) in pairs)
            {
                CopyFields(s, d, map, false);
                if (s is Behaviour sb) ((Behaviour)d).enabledFlag = sb.enabledFlag;
            }
            var rt = root.tr;
            if (parent != null) rt.SetParentRaw(parent);
            if (hasPose) { rt.position = pos; rt.rotation = rot; }
            else if (parent == null || worldStays) { rt.position = src.tr.position; rt.rotation = src.tr.rotation; }
            foreach (var (s, d) in pairs) Engine.Register(d);
            foreach (var (s, d) in pairs)
            {
                try { d.EngineCopyFrom(s); } catch (Exception e) { Debug.LogException(e); }
                try { d.EngineAwake(); } catch (Exception e) { Debug.LogException(e); }
            }
            root.RefreshTree();
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs, Transform parent)
        {
            var g = new GameObject(src.name, true) { layer = src.layer, tag = src.tag, activeSelfFlag = src.activeSelfFlag };
            map[src] = g;
            foreach (var c in src.comps)
            {
                if (c.destroyed) continue;
                var n = (Component)New(c.GetType());
                n.go = g;
                g.comps.Add(n);
                if (n is Transform t)
                {
                    var st = (Transform)c;
                    g.tr = t;
                    t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
                    if (parent != null) { t.parentT = parent; parent.children.Add(t); }
                }
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var ch in src.tr.children.ToArray())
                if (!ch.go.destroyed) CloneTree(ch.go, map, pairs, g.tr);
            return g;
        }

        static object New(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        static FieldInfo[] Fields(Type t)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(t, out var fs)) return fs;
                var list = new List<FieldInfo>();
                // Every instance field below the engine base types is collected, private and
                // NonSerialized ones included, so Instantiate copies state that Unity's
                // serialization-based Instantiate leaves at the field defaults.
                for (var b = t; b != null && b != typeof(object); b = b.BaseType)
                {
                    if (engineBases.Contains(b)) continue;
                    foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral) list.Add(f);
                }
                return fieldCache[t] = list.ToArray();
            }
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, bool includeName)
        {
            foreach (var f in Fields(src.GetType()))
            {
                var v = f.GetValue(src);
                if (v != null && IsOpaque(v.GetType()) && f.GetValue(dst) != null) continue;
                f.SetValue(dst, CloneValue(v, map));
            }
            if (includeName && src is Object so) ((Object)dst).name = so.name;
        }

        static bool IsOpaque(Type t) => !t.IsValueType && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsArray
            && !typeof(Delegate).IsAssignableFrom(t) && !IsList(t) && !IsCustomSerializable(t);
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        internal static bool IsCustomSerializable(Type t) => (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsPrimitive && !t.IsEnum && (t.Namespace == null || !t.Namespace.StartsWith("System"));

        static object CloneValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (v is Delegate d)
            {
                Delegate res = null;
                foreach (var x in d.GetInvocationList())
                    res = Delegate.Combine(res, x.Target is Object to && map.TryGetValue(to, out var nt) ? Delegate.CreateDelegate(d.GetType(), nt, x.Method) : x);
                return res;
            }
            if (map.TryGetValue(v, out var seen)) return seen;
            if (v is Array a)
            {
                if (a.Rank != 1) return a.Clone();
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map), i);
                return na;
            }
            if (IsList(t))
            {
                var src = (System.Collections.IList)v;
                var nl = (System.Collections.IList)Activator.CreateInstance(t, src.Count);
                map[v] = nl;
                foreach (var e in src) nl.Add(CloneValue(e, map));
                return nl;
            }
            if (t.IsValueType)
            {
                if (t.Namespace == "UnityEngine" || !IsCustomSerializable(t)) return v;
                var box = Activator.CreateInstance(t);
                foreach (var f in Fields(t)) f.SetValue(box, CloneValue(f.GetValue(v), map));
                return box;
            }
            if (IsCustomSerializable(t))
            {
                var n = New(t);
                map[v] = n;
                foreach (var f in Fields(t)) f.SetValue(n, CloneValue(f.GetValue(v), map));
                return n;
            }
            // Instances of classes that are not serializable can end up shared by reference
            // between the original and the copy; Unity leaves such fields at their defaults.
            return v;
        }
    }
}
