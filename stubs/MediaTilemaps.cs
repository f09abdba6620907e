// Stand-in for the Unity engine: UnityEngine.Tilemaps (tile assets and a tilemap of cells filled by the host).
using System;
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    [Flags]
    public enum TileFlags { None = 0, LockColor = 1, LockTransform = 2, LockAll = 3, InstantiateGameObjectRuntimeOnly = 4 }

    public struct TileData
    {
        public Sprite sprite;
        public Color color;
        public Matrix4x4 transform;
        public GameObject gameObject;
        public TileFlags flags;
        public Tile.ColliderType colliderType;
    }

    public abstract class TileBase : ScriptableObject
    {
        public virtual void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData) { }
    }

    public class Tile : TileBase
    {
        public enum ColliderType { None = 0, Sprite = 1, Grid = 2 }

        public Sprite sprite;
        public Color color = Color.white;
        public Matrix4x4 transform = Matrix4x4.identity;
        public GameObject gameObject;
        public TileFlags flags = TileFlags.LockColor;
        public ColliderType colliderType = ColliderType.Sprite;

        public override void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData)
        {
            tileData.sprite = sprite;
            tileData.color = color;
            tileData.transform = transform;
            tileData.gameObject = gameObject;
            tileData.flags = flags;
            tileData.colliderType = colliderType;
        }
    }

    public class ITilemap
    {
        readonly Tilemap map;
        internal ITilemap(Tilemap map) { this.map = map; }
        public TileBase GetTile(Vector3Int position) => map.GetTile(position);
        public T GetTile<T>(Vector3Int position) where T : TileBase => map.GetTile(position) as T;
    }

    public class Tilemap : Behaviour
    {
        Dictionary<Vector3Int, TileBase> cells = new Dictionary<Vector3Int, TileBase>();
        Dictionary<Vector3Int, TileData> data = new Dictionary<Vector3Int, TileData>();
        BoundsInt bounds;

        public BoundsInt cellBounds => bounds;
        public Vector3Int origin => bounds.position;
        public Vector3Int size => bounds.size;

        public TileBase GetTile(Vector3Int position) => cells.TryGetValue(position, out var t) && t ? t : null;
        public T GetTile<T>(Vector3Int position) where T : TileBase => GetTile(position) as T;

        // Host: fills a cell (null empties it); the bounds grow to hold it, as in Unity.
        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null) { cells.Remove(position); data.Remove(position); return; }
            cells[position] = tile;
            Grow(position);
            var td = new TileData { color = Color.white, transform = Matrix4x4.identity };
            try { tile.GetTileData(position, new ITilemap(this), ref td); data[position] = td; }
            catch (Exception e) { Debug.LogException(e); }
        }

        // Host/test: what the tile reported for its cell (sprite, color, transform...).
        public TileData GetTileData(Vector3Int position) => data.TryGetValue(position, out var d) ? d : default;

        public void CompressBounds()
        {
            bounds = new BoundsInt();
            bool first = true;
            foreach (var kv in cells)
            {
                if (!kv.Value) continue;
                if (first) { bounds = new BoundsInt(kv.Key, Vector3Int.one); first = false; }
                else Grow(kv.Key);
            }
        }

        void Grow(Vector3Int p)
        {
            if (bounds.size.x <= 0 || bounds.size.y <= 0 || bounds.size.z <= 0) { bounds = new BoundsInt(p, Vector3Int.one); return; }
            var lo = new Vector3Int(Math.Min(bounds.xMin, p.x), Math.Min(bounds.yMin, p.y), Math.Min(bounds.zMin, p.z));
            var hi = new Vector3Int(Math.Max(bounds.xMax, p.x + 1), Math.Max(bounds.yMax, p.y + 1), Math.Max(bounds.zMax, p.z + 1));
            bounds = new BoundsInt(lo, hi - lo);
        }

        internal override void EngineCopyFrom(Component source)
        {
            var s = (Tilemap)source;
            cells = new Dictionary<Vector3Int, TileBase>(s.cells);
            data = new Dictionary<Vector3Int, TileData>(s.data);
            bounds = s.bounds;
        }
    }
}
