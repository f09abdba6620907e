/*
 * Keeps the player's level and floor in memory and in PlayerPrefs, on one object that survives
 * scene loads. Floor numbers count up from 1 until the last regular floor, then become -1 for the
 * boss floor. SaveNextFloor and SaveNextLevel advance and persist that sequence. getCurrentConfig
 * picks the level config by start level. The owned Setting rerolls the level theme when
 * UpdateSetting is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelConfigMan : MonoBehaviour
{
    /// <summary>
    /// The first instance to wake claims this; later ones destroy their own object.
    /// </summary>
    public static LevelConfigMan instance;
    public static bool isInitialized => instance != null;

    [Header("Level Configs")]
    public List<LevelScrObj> levelConfigs = new List<LevelScrObj>(  );

    public static int levelFromZero => GetLevelFromZero(  );

    public bool isBossRoom => levelFloor == BOSS_FLOOR;

    public bool isRoomBeforeBoss => ItIsRoomBeforeBoss(  );

    public bool isNotBossRoom => !isBossRoom;

    /// <summary>
    /// True on the last regular floor. With a config of 3 floors, floor 3 is the one whose next
    /// step is the boss.
    /// </summary>
    bool ItIsRoomBeforeBoss(  ) {
        return isNotBossRoom && levelFloor == GetLevelFloorsCount(  );
    }

    /// <summary>
    /// Cycles the level through a six-step index, 0 when there is no instance. Level 1 gives 0 and
    /// level 5 gives 4. Level 6 gives 0 via the bump to 1, and level 7 also gives 0.
    /// </summary>
    static int GetLevelFromZero(  ) {

        if ( isInitialized == false )
            return 0;

        int l = instance.level;
        l = l % 6; //store only level index
        if ( l == 0 )
            l++;
        return l = l - 1;
    }

    /// <summary>
    /// level starts at 1. levelFloor is 1-based, with BOSS_FLOOR marking the boss floor.
    /// </summary>
    int level;
    int levelFloor;

    Setting setting;

    const string PREF_KEY_LEVEL = "level";
    const string PREF_KEY_LEVEL_FLOOR = "levelFloor";
    const int BOSS_FLOOR = -1;

    /// <summary>
    /// Defaults are set first, then Load overwrites them with stored values.
    /// </summary>
    void Awake( ) {
        CreateSingleton(  );
        Initialize(  );
        Load(  );
    }

    void CreateSingleton( ) {
        if ( instance == null ) {
            instance = this;
            DontDestroyOnLoad( gameObject );
        }
        else {
            DestroyImmediate( gameObject );
        }
    }

    void Initialize( ) {
        level = 1;
        levelFloor = 1;
        setting = new Setting(  );
        // Passing true turns on Setting's debug logging, and Setting loads its own stored theme
        // here.
        setting.Initialize( true );
    }

    void Load( ) {
        level = LoadLevelInfo( PREF_KEY_LEVEL );
        levelFloor = LoadLevelInfo( PREF_KEY_LEVEL_FLOOR );

        Debug.Log( "level is: " + level );
        Debug.Log( "level floor is: " + levelFloor );
    }

    /// <summary>
    /// A missing key is written as 1 first, so a fresh start reads level 1, floor 1.
    /// </summary>
    int LoadLevelInfo( string prefKey ) {
        if ( PlayerPrefs.HasKey( prefKey ) == false ) {
            PlayerPrefs.SetInt( prefKey, 1 );
        }
        return PlayerPrefs.GetInt( prefKey );
    }

    /// <summary>
    /// The setters change memory only. The save methods persist separately, and the methods below
    /// call them in pairs.
    /// </summary>
    public void setLevel( int levelNumber ) {
        level = levelNumber;
    }

    public void setLevelFloor( int levelFloorNumber ) {
        levelFloor = levelFloorNumber;
    }

    public int getLevel( ) {
        return level;
    }

    public int getLevelFloor( ) {
        return levelFloor;
    }

    public int GetLevelFloorsCount( ) {
        return getCurrentConfig(  ).levelFloors.Count;
    }

    /// <summary>
    /// On the boss floor every floor counts as complete. Otherwise only lower floors do: at floor
    /// 3, floors 1 and 2 are complete.
    /// </summary>
    public bool IsFloorComplete( int _levelFloor ) {
        if ( levelFloor < 0 ) {
            return true;
        }
        return _levelFloor < levelFloor;
    }

    public void saveLevel( int levelNumber ) {
        PlayerPrefs.SetInt( PREF_KEY_LEVEL, levelNumber );
        Debug.Log( "saved level: " + levelNumber );
    }

    public void saveLevelFloor( int levelFloorNumber ) {
        PlayerPrefs.SetInt( PREF_KEY_LEVEL_FLOOR, levelFloorNumber );
        Debug.Log( "saved level floor: " + levelFloorNumber );
    }

    public bool hasMoreFloors( ) {
        return levelFloor < getCurrentConfig(  ).levelFloors.Count;
    }

    /// <summary>
    /// Picks the config with the highest startLevelNumber not above level. Starts of 1, 4 and 8
    /// with level 5 give the start-4 entry. The list must be non-empty, and its first entry should
    /// have the lowest start, because an entry replaces config only when its start is higher.
    /// </summary>
    public LevelScrObj getCurrentConfig( ) {
        LevelScrObj config = levelConfigs[ 0 ];

        foreach ( LevelScrObj configObj in levelConfigs ) {
            if ( level >= configObj.startLevelNumber ) {
                if ( configObj.startLevelNumber > config.startLevelNumber ) {
                    config = configObj;
                }
            }
        }

        return config;
    }

    /// <summary>
    /// Resets both values in memory and in PlayerPrefs.
    /// </summary>
    [ContextMenu( "Reset Level And Floor" )]
    public void resetLevelAndFloor( ) {
        setLevel( 1 );
        saveLevel( 1 );
        setLevelFloor( 1 );
        saveLevelFloor( 1 );
        Debug.Log( "level and floor were reset to 1" );
    }

    [ContextMenu( "Increase level for test" )]
    void IncreaseLevelForTest( ) {
        setLevel( level + 1 );
        setLevelFloor( 1 );
        saveLevel( level );
        saveLevelFloor( levelFloor );
    }

    [ContextMenu( "Set floor boss for test" )]
    void IncreaseFloorForTest( ) {
        // Jumps to level 1, floor 2, and saves both.
        setLevel( 1 );
        setLevelFloor( 2 );
        saveLevel( level );
        saveLevelFloor( levelFloor );
    }

    public LevelSetting GetSetting( ) {
        return setting.GetSetting(  );
    }

    /// <summary>
    /// The level is passed so Setting rerolls the theme only when the level differs from the one it
    /// last stored.
    /// </summary>
    public void UpdateSetting( ) {
        setting.UpdateSetting( level );
    }

    [ContextMenu( "Reset setting" )]
    void ResetSetting( ) {
        Setting.ResetSetting( );
    }

    /// <summary>
    /// With 3 floors the sequence runs 1, 2, 3, then -1 for the boss. After the boss comes the next
    /// level at floor 1.
    /// </summary>
    public void SaveNextFloor( ) {
        if ( isBossRoom ) {
            SaveNextLevel(  );
        }
        else if ( isRoomBeforeBoss ) {
            setLevelFloor( BOSS_FLOOR );
            saveLevelFloor( BOSS_FLOOR );
        }
        else {
            int _levelFloor = levelFloor + 1;
            setLevelFloor( _levelFloor );
            saveLevelFloor( _levelFloor );
        }
    }

    /// <summary>
    /// Increments the level and resets the floor to 1, persisting both.
    /// </summary>
    public void SaveNextLevel( ) {
        int _level = level + 1;
        setLevel( _level );
        saveLevel( _level );

        int _floorLevel = 1;
        setLevelFloor( _floorLevel );
        saveLevelFloor( _floorLevel );
    }
} 
