/*
 * A prop tile that orients itself to a neighbouring wall. GetTileData scans the 3x3 block around
 * the cell for the first SpawnerTile with a face direction, rotates the sprite about z to match
 * and locks that transform. size and centerOffset scan the same block and, when its first faced
 * tile is a left or right face, swap width and height so the footprint runs along that wall;
 * otherwise they fall back to the base footprint. One GetNearFacingDir overload takes the ITilemap
 * that tile rendering passes in, and the other takes the Tilemap used by the footprint queries.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class WallPropTile : PropTile
{
    /// <summary>
    /// The scan runs row by row from the bottom-left cell (-1,-1) to the top-right, so the first
    /// faced tile in that order decides the rotation. The centre cell is this tile itself, and
    /// because it is a SpawnerTile its own faceDir counts when the scan reaches it.
    /// </summary>
    public override void GetTileData(Vector3Int location, ITilemap tilemap, ref TileData tileData)
    {
        tileData.sprite = sprite;

        tileData.color = Color.white;

        // Matrix4x4 is a struct, so this copy is changed by SetTRS and must be written back to
        // tileData for the rotation to take effect.
        Matrix4x4 transform = tileData.transform;

        Quaternion rot = Quaternion.identity;

        bool endLoop = false;

        for (var yd = -1; yd <= 1; yd++)
        {
            for (var xd = -1; xd <= 1; xd++)
            {

                Vector3Int newPos = new Vector3Int(location.x + xd, location.y + yd, location.z);

                WallFace nearWallFace = GetNearFacingDir(tilemap, newPos);

                // Rotations about z: back 0, forward -180, left -90, right -270 degrees; a none
                // face leaves the scan going.
                if (nearWallFace == WallFace.back)
                {
                    rot = Quaternion.Euler(0, 0, 0);
                    endLoop = true;
                }
                else if (nearWallFace == WallFace.forward)
                {
                    rot = Quaternion.Euler(0, 0, -180);
                    endLoop = true;
                }
                else if (nearWallFace == WallFace.left)
                {
                    rot = Quaternion.Euler(0, 0, -90);
                    endLoop = true;
                }
                else if (nearWallFace == WallFace.right)
                {
                    rot = Quaternion.Euler(0, 0, -270);
                    endLoop = true;
                }

                if (endLoop) break;
                
            }
            if (endLoop) break;
        }

        transform.SetTRS(Vector3.zero, rot, Vector3.one);
        
        tileData.transform = transform;

        // LockTransform keeps the tilemap from replacing the rotation set here, and
        // ColliderType.None gives the cell no collider.
        tileData.flags = TileFlags.LockTransform;

        tileData.colliderType = ColliderType.None;
    }

    /// <summary>
    /// An empty cell gives null, and the empty catch turns a failed cast from a non-spawner tile
    /// into null as well, so both cases report none.
    /// </summary>
    static WallFace GetNearFacingDir(ITilemap tilemap, Vector3Int position)
    {
        TileBase tileBase = tilemap.GetTile(position);

        SpawnerTile newSpawnerTile = null;

        try
        {
            newSpawnerTile = (SpawnerTile)tileBase;
        }
        catch { }

        if(newSpawnerTile != null)
        {
            return newSpawnerTile.faceDir;
        }
        else
        {
            return WallFace.none;
        }
    }

    /// <summary>
    /// The same lookup against a concrete Tilemap, for the footprint queries.
    /// </summary>
    static WallFace GetNearFacingDir(Tilemap tilemap, Vector3Int position)
    {
        TileBase tileBase = tilemap.GetTile(position);

        SpawnerTile newSpawnerTile = null;

        try
        {
            newSpawnerTile = (SpawnerTile)tileBase;
        }
        catch { }

        if (newSpawnerTile != null)
        {
            return newSpawnerTile.faceDir;
        }
        else
        {
            return WallFace.none;
        }
    }

    public override Vector3 size(Tilemap tilemap, Vector3Int position)
    {
        Vector2 tileScale = default(Vector2);

        bool endLoop = false;

        for (var yd = -1; yd <= 1; yd++)
        {
            for (var xd = -1; xd <= 1; xd++)
            {

                Vector3Int newPos = new Vector3Int(position.x + xd, position.y + yd, position.z);

                WallFace nearWallFace = GetNearFacingDir(tilemap, newPos);

                // The first faced tile decides, as in GetTileData: a back or forward face keeps
                // the base footprint, a left or right face swaps it. For example, _1x2 becomes 2
                // by 1, so a two-cell prop beside a side wall spans x instead of y.
                if (nearWallFace == WallFace.back || nearWallFace == WallFace.forward)
                {
                    tileScale = base.size(tilemap, position);
                    endLoop = true;
                }
                else if (nearWallFace == WallFace.left || nearWallFace == WallFace.right)
                {
                    if (sizeType == SizeType._1x1)
                    {
                        tileScale = new Vector2(1, 1);
                    }

                    if (sizeType == SizeType._1x2)
                    {
                        tileScale = new Vector2(2, 1);
                    }

                    if (sizeType == SizeType._1x3)
                    {
                        tileScale = new Vector2(3, 1);
                    }

                    if (sizeType == SizeType._2x1)
                    {
                        tileScale = new Vector2(1, 2);
                    }

                    if (sizeType == SizeType._2x2)
                    {
                        tileScale = new Vector2(2, 2);
                    }

                    if (sizeType == SizeType._3x1)
                    {
                        tileScale = new Vector2(1, 3);
                    }

                    endLoop = true;
                }

                if (endLoop) break;

            }
            if (endLoop) break;
        }

        // No faced neighbour was found, so the unrotated base footprint applies.
        if(!endLoop)
        {
            tileScale = base.size(tilemap, position);
        }
        
        return tileScale;
    }

	public override Vector3 centerOffset(Tilemap tilemap, Vector3Int position)
	{
		Vector2 centerOffset = default(Vector2);

        bool endLoop = false;

		for (var yd = -1; yd <= 1; yd++)
		{
			for (var xd = -1; xd <= 1; xd++)
			{

				Vector3Int newPos = new Vector3Int(position.x + xd, position.y + yd, position.z);

                WallFace nearWallFace = GetNearFacingDir(tilemap, newPos);

                // Mirrors the swap in size: the base _1x2 offset (0,-0.5) becomes (0.5,0), moving
                // the centre along x to match the 2 by 1 footprint. _3x1 becomes (0,-1) to match
                // its 1 by 3 span. A back or forward face first keeps the base offset.
                if (nearWallFace == WallFace.back || nearWallFace == WallFace.forward)
                {
                    centerOffset = base.centerOffset(tilemap, position);
                    endLoop = true;
                }
                else if (nearWallFace == WallFace.left || nearWallFace == WallFace.right)
                {

                    if (sizeType == SizeType._1x1)
                    {
                        centerOffset = new Vector2(0, 0);
                    }

                    if (sizeType == SizeType._1x2)
                    {
                        centerOffset = new Vector2(.5f, 0);
                    }

                    if (sizeType == SizeType._1x3)
                    {
                        centerOffset = new Vector2(1, 0);
                    }

                    if (sizeType == SizeType._2x1)
                    {
                        centerOffset = new Vector2(0, -.5f);
                    }

                    if (sizeType == SizeType._2x2)
                    {
                        centerOffset = new Vector2(.5f, -.5f);
                    }

                    if (sizeType == SizeType._3x1)
                    {
                        centerOffset = new Vector2(0, -1);
                    }

                    endLoop = true;
                }

                if (endLoop) break;

			}
			if (endLoop) break;
		}

        if(!endLoop)
        {
            centerOffset = base.centerOffset(tilemap, position);   
        }

		return centerOffset;
	}
}
