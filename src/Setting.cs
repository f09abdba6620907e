/*
 * Keeps the current level theme and the level it was chosen for, both stored in PlayerPrefs. On
 * load, the default passed to Loader is a random theme. UpdateSetting switches to a different
 * theme only when the level changes, and always raises OnSettingChanged afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Setting
{
    public delegate void SettingUpdateHanler( LevelSetting newSetting );
    public static event SettingUpdateHanler OnSettingChanged;
    const string PREF_KEY_SETTING = "SETTING";
    const string PREF_KEY_SETTING_LEVEL = "SETTING_LEVEL";

    LevelSetting curSetting;
    int curLevel;

    bool debugMode;

    public void Initialize( bool _debugMode = false ) {
        debugMode = _debugMode;
        LoadSetting(  );
        LoadLevel(  );
    }

    void LoadSetting( ) {
        // Enum.Parse throws if the stored string is not a LevelSetting name.
        string setting = Loader.LoadString( PREF_KEY_SETTING, GetRandomSetting(  ).ToString(  ) );
        curSetting = (LevelSetting)Enum.Parse( typeof( LevelSetting ), setting );
    }

    LevelSetting GetRandomSetting( ) {
        // The int Range excludes max, so every index from 0 to count-1 can come up. Every member
        // is reachable only when the enum values run consecutively from 0.
        int max = Enum.GetNames( typeof( LevelSetting ) ).Length;
        return (LevelSetting)UnityEngine.Random.Range( 0, max );
    }

    void LoadLevel( ) {
        curLevel = Loader.LoadInteger( PREF_KEY_SETTING_LEVEL, 1 );
        Log( "Setting loaded: " + curSetting );
    }

    public void UpdateSetting( int level ) {
        // Calling again with the same level keeps the theme. Going from level 2 to 3 rerolls it.
        if ( level != curLevel ) {
            curSetting = GetRandomSettingExceptCurrent(  );
            curLevel = level;
            Save(  );
            Log( "New setting setupped: " + curSetting );
        }
        // This fires even when nothing changed, so listeners receive the current theme on every
        // call.
        NotifyAboutUpdatingSetting( curSetting );
    }

    void NotifyAboutUpdatingSetting( LevelSetting newSetting ) {
        if ( OnSettingChanged != null ) {
            OnSettingChanged( newSetting );
        }
    }

    /// <summary>
    /// Removing the current theme guarantees a change, which needs at least two members.
    /// </summary>
    LevelSetting GetRandomSettingExceptCurrent( ) {
        List<LevelSetting> listSettings = new List<LevelSetting>( ( LevelSetting[] ) Enum.GetValues( typeof( LevelSetting ) ) );
        listSettings.Remove( curSetting );
        int id = UnityEngine.Random.Range( 0, listSettings.Count );
        return listSettings[ id ];
    }

    void Save( ) {
        PlayerPrefs.SetString( PREF_KEY_SETTING, curSetting.ToString( ) );
        PlayerPrefs.SetInt( PREF_KEY_SETTING_LEVEL, curLevel );
    }

    void Log( string text ) {
        if ( debugMode )
            Debug.Log( text );
    }

    public LevelSetting GetSetting( ) {
        return curSetting;
    }

    /// <summary>
    /// After the keys are deleted, the next Initialize falls back to the defaults given to Loader,
    /// including a new random theme.
    /// </summary>
    public static void ResetSetting( ) {
        PlayerPrefs.DeleteKey( PREF_KEY_SETTING );
        PlayerPrefs.DeleteKey( PREF_KEY_SETTING_LEVEL );
    }
} 
