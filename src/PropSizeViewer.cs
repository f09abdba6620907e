/*
 * Editor aid that draws wire boxes for prop tiles on the tilemap, using size and offset values the
 * tile computes for its cell. Wall props are checked before plain props.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class PropSizeViewer : MonoBehaviour
{
    public Tilemap tilemap;


    private void OnDrawGizmos()
    {
        if(tilemap == null) { return; }
        foreach(Vector3Int position in tilemap.cellBounds.allPositionsWithin)
        {
            TileBase tileBase = tilemap.GetTile(position);
            if(tileBase == null) { continue; }

            PropTile tileIsProp = null;
            // Each cast is tried separately, and a failure leaves that variable null, so one tile
            // can match either type or both.
            try { tileIsProp = (PropTile)tileBase; } catch { }

            WallPropTile tileIsWallProp = null;
            try { tileIsWallProp = (WallPropTile)tileBase; } catch { }

            if(tileIsWallProp != null)
            {
                Gizmos.color = tileIsProp.col;
                Gizmos.DrawWireCube(position + (Vector3)Vector2.one * 0.5f + tileIsWallProp.centerOffset(tilemap, position), tileIsWallProp.size(tilemap, position));
            }
            else if(tileIsProp != null)
            {
                Gizmos.color = tileIsProp.col;
                // The box is centred on the cell, shifted by 0.5 on x and y, and then moved by the
                // tile's own offset for this position.
                Gizmos.DrawWireCube(position + (Vector3)Vector2.one * 0.5f + tileIsProp.centerOffset(tilemap, position), tileIsProp.size(tilemap, position));
            }
        }
    }
}
