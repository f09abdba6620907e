// Stand-in for the Unity engine: physics value types (LayerMask, RaycastHit, Collision, ForceMode, RigidbodyConstraints, CollisionDetectionMode).
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public enum CollisionDetectionMode { ContinuousDynamic = 2 }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionY = 4,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public struct LayerMask
    {
        int mask;

        static readonly string[] names = NewNames();

        static string[] NewNames()
        {
            var n = new string[32];
            n[0] = "Default";
            n[1] = "TransparentFX";
            n[2] = "Ignore Raycast";
            n[4] = "Water";
            n[5] = "UI";
            return n;
        }

        public int value { get { return mask; } set { mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.mask; }

        public static implicit operator LayerMask(int intVal) { return new LayerMask { mask = intVal }; }

        // Host side: names a user layer (8..31), as the project's tag manager would.
        public static void Define(int layer, string name)
        {
            if (layer < 0 || layer > 31) throw new ArgumentOutOfRangeException(nameof(layer));
            names[layer] = name;
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            for (int i = 0; i < 32; i++)
                if (names[i] == layerName) return i;
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            if (layerNames == null) return 0;
            foreach (var n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) m |= 1 << l;
            }
            return m;
        }
    }

    public struct RaycastHit
    {
        internal Collider hitCollider;
        internal float hitDistance;
        internal Vector3 hitPoint;
        internal Vector3 hitNormal;

        public Collider collider { get { return hitCollider; } }
        /// <summary>
        /// Gives the collider's own transform; Unity's RaycastHit.transform gives the attached
        /// Rigidbody's transform when there is one, which may belong to a parent object.
        /// </summary>
        public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }
        public float distance { get { return hitDistance; } }
        public Vector3 point { get { return hitPoint; } }
        public Vector3 normal { get { return hitNormal; } }
    }

    public class Collision
    {
        readonly Collider other;

        internal Collision(Collider other) { this.other = other; }

        public Collider collider { get { return other; } }
    }
}
