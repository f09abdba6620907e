/*
 * Gives a spawner tile a footprint: sizeType picks the cell span that size returns and the offset
 * from the placed cell to the footprint centre that centerOffset returns. Both methods ignore
 * their tilemap and position arguments here, which overrides can use to read neighbours.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class PropTile : SpawnerTile
{
    public SizeType sizeType = SizeType._1x1;

    public Color col = Color.green;

    /// <summary>
    /// The Vector2 result widens to a Vector3 with z 0, and a size type not listed here returns
    /// zero.
    /// </summary>
    public virtual Vector3 size(Tilemap tilemap, Vector3Int position)
    {
        Vector2 tileScale = default(Vector2);

        if (sizeType == SizeType._1x1)
        {
			tileScale = new Vector2(1, 1);
		}

		if (sizeType == SizeType._1x2)
		{
			tileScale = new Vector2(1, 2);
		}

		if (sizeType == SizeType._1x3)
		{
			tileScale = new Vector2(1, 3);
		}

		if (sizeType == SizeType._2x1)
		{
			tileScale = new Vector2(2, 1);
		}

		if (sizeType == SizeType._2x2)
		{
			tileScale = new Vector2(2, 2);
		}

		if (sizeType == SizeType._3x1)
		{
			tileScale = new Vector2(3, 1);
		}

		return tileScale;
    }

    /// <summary>
    /// Each offset is half of each extra cell: for _2x2 the centre moves half a cell along +x and
    /// half along -y, so the footprint grows right and down from the placed cell.
    /// </summary>
    public virtual Vector3 centerOffset(Tilemap tilemap, Vector3Int position)
    {
        Vector2 tileScale = default(Vector2);

        if (sizeType == SizeType._1x1)
        {
            tileScale = new Vector2(0, 0);
        }

        if (sizeType == SizeType._1x2)
        {
            tileScale = new Vector2(0, -.5f);
        }

        if (sizeType == SizeType._1x3)
        {
            tileScale = new Vector2(0, -1);
        }

        if (sizeType == SizeType._2x1)
        {
            tileScale = new Vector2(.5f, 0);
        }

        if (sizeType == SizeType._2x2)
        {
            tileScale = new Vector2(.5f, -.5f);
        }

        if (sizeType == SizeType._3x1)
        {
            tileScale = new Vector2(1, 0);
        }

        return tileScale;
    }
}
