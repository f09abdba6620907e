// Stand-in for the Unity engine: rendering data holders (renderers, materials, shaders, meshes, sprites, particles, gizmos, canvas); nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public Shader(string name) { this.name = name; }

        public static Shader Find(string name)
        {
            // Unlike Unity, whose Shader.Find returns null when no shader has that name, this stub
            // makes and caches a new Shader for any name, so the result is never null.
            if (!shaders.TryGetValue(name, out var s) || !s) shaders[name] = s = new Shader(name);
            return s;
        }

        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
                return id;
            }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        static readonly int ColorId = Shader.PropertyToID("_Color");

        public Shader shader { get; set; }
        public Vector2 mainTextureOffset { get; set; }

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            mainTextureOffset = source.mainTextureOffset;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
        }

        public Color color { get => GetColor(ColorId); set => SetColor(ColorId, value); }
        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public void SetColor(int nameID, Color value) => colors[nameID] = value;
        public Color GetColor(int nameID) => colors.TryGetValue(nameID, out var c) ? c : Color.white;
        public void SetFloat(int nameID, float value) => floats[nameID] = value;
    }

    public class Renderer : Component
    {
        Material shared;
        bool ownMaterial;

        public Material sharedMaterial { get => shared; set { shared = value; ownMaterial = false; } }

        // Like Unity: the first read makes this renderer's own copy of the shared material.
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    shared = shared != null ? new Material(shared) { name = shared.name + " (Instance)" } : new Material(Shader.Find("Standard"));
                    ownMaterial = true;
                }
                return shared;
            }
            set { shared = value; ownMaterial = true; }
        }

        internal override void EngineCopyFrom(Component source) { ownMaterial = false; }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class LineRenderer : Renderer
    {
        /// <summary>
        /// This stub has two fixed points and no positionCount to change them, while Unity's
        /// LineRenderer lets positionCount set how many points the line has.
        /// </summary>
        Vector3[] points = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= points.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            points[index] = position;
        }
    }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        Vector3[] norms = new Vector3[0];
        Vector4[] tans = new Vector4[0];
        Vector2[] uvs = new Vector2[0];
        List<int[]> subMeshes = new List<int[]> { new int[0] };

        public Mesh() { }

        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])(value ?? new Vector3[0]).Clone(); }
        public Vector3[] normals { get => (Vector3[])norms.Clone(); set => norms = PerVertex(value, "normals"); }
        public Vector4[] tangents { get => (Vector4[])tans.Clone(); set => tans = PerVertex(value, "tangents"); }
        public Vector2[] uv { get => (Vector2[])uvs.Clone(); set => uvs = PerVertex(value, "uv"); }

        public int subMeshCount
        {
            get => subMeshes.Count;
            set
            {
                while (subMeshes.Count > Math.Max(1, value)) subMeshes.RemoveAt(subMeshes.Count - 1);
                while (subMeshes.Count < value) subMeshes.Add(new int[0]);
            }
        }

        public int[] triangles
        {
            get { var all = new List<int>(); foreach (var s in subMeshes) all.AddRange(s); return all.ToArray(); }
            set { if (!Valid(value)) return; subMeshes = new List<int[]> { (int[])value.Clone() }; }
        }

        public int[] GetTriangles(int submesh) => (int[])subMeshes[submesh].Clone();

        public void SetTriangles(int[] triangles, int submesh)
        {
            if (submesh < 0 || submesh >= subMeshes.Count) { Debug.LogError("Failed setting triangles. Submesh index is out of bounds."); return; }
            if (Valid(triangles)) subMeshes[submesh] = (int[])triangles.Clone();
        }

        public void Clear()
        {
            verts = new Vector3[0]; norms = new Vector3[0]; tans = new Vector4[0]; uvs = new Vector2[0];
            subMeshes = new List<int[]> { new int[0] };
        }

        /// <summary>
        /// Empty body in this stub, which keeps no bounds at all; Unity's RecalculateBounds
        /// computes the mesh bounds from its vertices.
        /// </summary>
        public void RecalculateBounds() { }

        internal Mesh Copy()
        {
            var m = new Mesh { name = name + " Instance", verts = verts, norms = norms, tans = tans, uvs = uvs };
            m.subMeshes = new List<int[]>(subMeshes);
            return m;
        }

        T[] PerVertex<T>(T[] value, string what)
        {
            value = value ?? new T[0];
            if (value.Length != 0 && value.Length != verts.Length)
            {
                Debug.LogError("Mesh." + what + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
                return what == "uv" ? (T[])(object)uvs : what == "normals" ? (T[])(object)norms : (T[])(object)tans;
            }
            return (T[])value.Clone();
        }

        bool Valid(int[] tris)
        {
            if (tris == null) return false;
            foreach (int i in tris)
                if (i < 0 || i >= verts.Length)
                {
                    Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
                    return false;
                }
            return true;
        }
    }

    public class MeshFilter : Component
    {
        Mesh current;
        bool ownMesh;

        // Like Unity: the first read makes this filter's own copy of the shared mesh (or a new empty one).
        public Mesh mesh
        {
            get
            {
                if (!ownMesh) { current = current != null ? current.Copy() : new Mesh(); ownMesh = true; }
                return current;
            }
            set { current = value; ownMesh = true; }
        }

        internal override void EngineCopyFrom(Component source) { ownMesh = false; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play and Stop only set isPlaying in this stub; Unity would also start or stop emitting
        /// and simulating particles.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        /// <summary>
        /// Empty body: Unity draws a wire box in the Scene view in Gizmos.color, while this stub
        /// draws nothing.
        /// </summary>
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public class Canvas : Behaviour { }
}
