/*
 * Editor aid that, for every spawner tile on the tilemap, draws a wire box of the tile's spawn
 * area size and colour.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class AreaSizeViewer : MonoBehaviour
{
    public Tilemap tilemap;


    private void OnDrawGizmos()
    {
        if (tilemap == null) { return; }
        foreach (Vector3Int position in tilemap.cellBounds.allPositionsWithin)
        {
            TileBase tileBase = tilemap.GetTile(position);
            if (tileBase == null) { continue; }

            SpawnerTile tileIsSpawner = null;
            // A failed cast throws InvalidCastException. The empty catch turns that into null, so
            // tiles of other kinds are skipped.
            try { tileIsSpawner = (SpawnerTile)tileBase; } catch { }

            if (tileIsSpawner != null)
            {
                Gizmos.color = tileIsSpawner.spawnAreaColor;
                // Adding half a unit moves the box from the cell's corner to its centre. For
                // example, cell (2,3) gives (2.5,3.5,0).
                Gizmos.DrawWireCube(position + (Vector3)Vector2.one * 0.5f, tileIsSpawner.spawnAreaSize);
            }
        }
    }
}
