// Stand-in for the Unity engine: Transform and RectTransform (hierarchy, local/world pose).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;

        internal Transform() { }

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public bool IsChildOf(Transform parent)
        {
            for (var t = this; t != null; t = t.parentT) if (ReferenceEquals(t, parent)) return true;
            return false;
        }

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (!parent) parent = null;
            if (ReferenceEquals(parent, parentT)) return;
            if (parent != null && parent.IsChildOf(this)) { Debug.LogError("SetParent: '" + name + "' can't be parented under its own child"); return; }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool wasActive = go.activeInHierarchy;
            SetParentRaw(parent);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var ps = parentT == null ? Vector3.one : parentT.lossyScale;
                ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (wasActive != go.activeInHierarchy) go.RefreshTree();
        }

        internal void SetParentRaw(Transform parent)
        {
            var scene = go.SceneOf;
            parentT?.children.Remove(this);
            parentT = parent;
            if (parent != null) parent.children.Add(this); else go.ownScene = scene;
        }

        internal Transform ReplaceWith(Transform n)
        {
            n.lp = lp; n.lr = lr; n.ls = ls;
            n.parentT = parentT;
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = n;
            foreach (var c in children) { c.parentT = n; n.children.Add(c); }
            children.Clear();
            parentT = null;
            destroyed = true;
            go.Attach(n);
            return n;
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetSiblingIndex(int index)
        {
            // A transform with no parent is left where it is in this stub, unlike Unity, which
            // also reorders root objects among the scene's root transforms.
            if (parentT == null) return;
            var l = parentT.children;
            l.Remove(this);
            l.Insert(Mathf.Clamp(index, 0, l.Count), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => parentT == null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? lr : parentT.rotation * lr;
            set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value, Vector3.up); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = lp + lr * Vector3.Scale(ls, p);
            return parentT == null ? v : parentT.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = parentT == null ? p : parentT.InverseTransformPoint(p);
            v = Quaternion.Inverse(lr) * (v - lp);
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) lr = lr * q; else rotation = q * rotation;
        }

        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d, worldUp);
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        /// <summary>
        /// The rect here comes only from sizeDelta and pivot, with no anchors, unlike Unity, where
        /// the rect size is sizeDelta plus the anchors' share of the parent rect; the two agree
        /// only when the anchors coincide. For example, the default 100 by 100 size with pivot
        /// (0.5, 0.5) gives a rect from (-50, -50) that is 100 wide and 100 high.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }
}
