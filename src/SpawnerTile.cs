/*
 * Holds per-theme prop lists for a tile and picks one for a LevelSetting. When useLabObjForAll is
 * set, the lab list serves every theme; otherwise the list matching the setting is used.
 * getFirstObj returns that list's first entry and getRandomObj a uniformly random one. Both return
 * null for a setting not listed, and log an error and return null for an empty list.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class SpawnerTile : Tile {

    // objs to spawn for each level

	public RoomObj[] labObjsToSpawn;
    public RoomObj[] libraryObjsToSpawn;
    public RoomObj[] sewerageObjsToSpawn;
    public RoomObj[] cyberObjsToSpawn;

    [Space(40)]

	public bool useLabObjForAll = true;

	[Space(20)]

	public WallFace faceDir;

	/// <summary>
	/// Area and colour data kept for code that reads them; WallPropTile reads faceDir from
	/// neighbouring spawner tiles.
	/// </summary>
	public Vector3 spawnAreaSize;

    public Color spawnAreaColor = Color.gray;

	public RoomObj getFirstObj(LevelSetting setting)
	{
		RoomObj[] retArray = labObjsToSpawn;

		if (!useLabObjForAll)
        {
            if (setting.Equals(LevelSetting.laboratory))
            {
                retArray = labObjsToSpawn;
            }
            else if (setting.Equals(LevelSetting.library))
            {
                retArray = libraryObjsToSpawn;
            }
            else if (setting.Equals(LevelSetting.sewerage))
            {
                retArray = sewerageObjsToSpawn;
            }
            else if (setting.Equals(LevelSetting.cyber))
            {
                retArray = cyberObjsToSpawn;
            }
            else
            {
                return null;
			}

		}

        if(retArray.Length == 0)
        {
            Debug.LogError("no objs to spawn for a tile: " + this.name);
            return null;
        }

		return retArray[0];
	}

    public RoomObj getRandomObj(LevelSetting setting)
    {
		RoomObj[] retArray = labObjsToSpawn;

		if (!useLabObjForAll)
		{
			if (setting.Equals(LevelSetting.laboratory))
			{
				retArray = labObjsToSpawn;
			}
			else if (setting.Equals(LevelSetting.library))
			{
				retArray = libraryObjsToSpawn;
			}
			else if (setting.Equals(LevelSetting.sewerage))
			{
				retArray = sewerageObjsToSpawn;
			}
			else if (setting.Equals(LevelSetting.cyber))
			{
				retArray = cyberObjsToSpawn;
			}
            else
			{
				return null;
			}
		}
        
		if (retArray.Length == 0)
		{
			Debug.LogError("no objs to spawn for a tile: " + this.name);
			return null;
		}

		// The integer Random.Range excludes its upper bound, so a list of 3 yields index 0, 1 or
		// 2.
		return retArray[Random.Range(0, retArray.Length)];
    }

}
