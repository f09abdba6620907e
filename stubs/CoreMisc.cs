// Stand-in for the Unity engine: Camera, EventSystem, UnityEvent/UnityAction, and the inspector/script attributes.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();
        float? aspectOverride;

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float aspect { get => aspectOverride ?? (float)Screen.width / Screen.height; set => aspectOverride = value; }
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        /// <summary>
        /// When no active camera is tagged MainCamera, this getter falls back to the first active
        /// camera in a loaded scene; Unity's Camera.main returns null in that case.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var c in all)
                {
                    if (c.destroyed || !c.isActiveAndEnabled || !c.go.InLoadedScene) continue;
                    if (c.go.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        internal override void EngineAwake() => all.Add(this);
        internal override void EngineDestroy() => all.Remove(this);

        float TanHalf => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Ray ScreenPointToRay(Vector3 pos) => ViewportPointToRay(ScreenToViewportPoint(pos));
        public Ray ViewportPointToRay(Vector3 v)
        {
            float x = v.x * 2f - 1f, y = v.y * 2f - 1f;
            var t = transform;
            if (orthographic)
                return new Ray(t.position + t.rotation * new Vector3(x * orthographicSize * aspect, y * orthographicSize, nearClipPlane), t.forward);
            var dir = t.rotation * new Vector3(x * TanHalf * aspect, y * TanHalf, 1f);
            return new Ray(t.position + dir * nearClipPlane, dir);
        }
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var t = transform;
            var l = Quaternion.Inverse(t.rotation) * (position - t.position);
            if (orthographic)
                return new Vector3((l.x / (orthographicSize * aspect) + 1f) * 0.5f, (l.y / orthographicSize + 1f) * 0.5f, l.z);
            float z = Mathf.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
            return new Vector3((l.x / (z * TanHalf * aspect) + 1f) * 0.5f, (l.y / (z * TanHalf) + 1f) * 0.5f, l.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 position) => new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// These attribute constructors keep none of their arguments, so no header, height, tooltip
        /// or range can be read back; Unity's attributes store them in public fields.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute() { }
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Only one required type is held; Unity's RequireComponent also has constructors taking
        /// two or three types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        /// <summary>
        /// This is always false in this stub; Unity's EventSystem checks whether the pointer is
        /// over a UI object.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) => false;
        internal override void EngineEnable() { if (current == null) current = this; }
        internal override void EngineDisable() { if (current == this) current = null; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();
        internal void Add(Delegate d) { if (d != null) calls.Add(d); }
        internal void Remove(Delegate d) { calls.RemoveAll(c => c.Equals(d)); }
        internal Delegate[] Snapshot() => calls.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { foreach (UnityAction c in Snapshot()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in Snapshot()) c(arg0); }
    }
}
