// Stand-in for the Unity engine: UnityEngine.Tilemaps (tile assets and a tilemap of cells).
using System;
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    [Flags]
    public enum TileFlags { LockColor = 1, LockTransform = 2 }

    public struct TileData
    {
        public Sprite sprite;
        public Color color;
        public Matrix4x4 transform;
        public TileFlags flags;
        public Tile.ColliderType colliderType;
    }

    public abstract class TileBase : ScriptableObject
    {
        public virtual void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData) { }
    }

    public class Tile : TileBase
    {
        public enum ColliderType { None = 0, Sprite = 1 }

        public Sprite sprite;
        public Color color = Color.white;
        public Matrix4x4 transform = Matrix4x4.identity;
        public TileFlags flags = TileFlags.LockColor;
        public ColliderType colliderType = ColliderType.Sprite;

        public override void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData)
        {
            tileData.sprite = sprite;
            tileData.color = color;
            tileData.transform = transform;
            tileData.flags = flags;
            tileData.colliderType = colliderType;
        }
    }

    public class ITilemap
    {
        readonly Tilemap map;
        public TileBase GetTile(Vector3Int position) => map.GetTile(position);
    }

    public class Tilemap : Behaviour
    {
        Dictionary<Vector3Int, TileBase> cells = new Dictionary<Vector3Int, TileBase>();
        BoundsInt bounds;

        public BoundsInt cellBounds => bounds;
        public Vector3Int size => bounds.size;

        public TileBase GetTile(Vector3Int position) => cells.TryGetValue(position, out var t) && t ? t : null;

        /// <summary>
        /// Unlike Unity, which grows cellBounds when a tile is set outside it, this stub leaves the
        /// bounds as they are until CompressBounds recomputes them.
        /// </summary>
        public void SetTile(Vector3Int position, TileBase tile) => cells[position] = tile;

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
            bounds = s.bounds;
        }
    }
}
