/*
 * Level config asset holding the start level number, which room sizes may be used, and per-floor
 * room counts and enemy lists. setting is replaced from LevelConfigMan by SetupSetting, which
 * generate calls before building.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LevelConfig", menuName = "ScrObjects/LevelConfig")]
public class LevelScrObj : ScriptableObject
{
    [Space(10)]
    public int startLevelNumber;

    public LevelSetting setting;

    public void SetupSetting()
    {
        setting = LevelConfigMan.instance.GetSetting();
    }

    [Header("Room Sizes")]
    public bool smallRooms = true;
    public bool mediumRooms = true;
    public bool bigRooms = true;

    [Space(10)]
    public List<LevelFloorConfig> levelFloors = new List<LevelFloorConfig>();
}

[System.Serializable]
public class LevelFloorConfig
{
    /// <summary>
    /// Number of rooms added besides the main and exit rooms.
    /// </summary>
    public int roomsAmount = 1;
    public List<EnemyTypeConfig> enemies = new List<EnemyTypeConfig>();
}

[System.Serializable]
public class EnemyTypeConfig
{
    public EnemyType type;

    public int amount = 1;
}
