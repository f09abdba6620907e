/*
 * Tracks the rooms of one floor. init records the center and size, derives a grid of one-unit
 * nodes, and subscribes to LevelGenerator's finish event. When generation finishes, a coroutine
 * counts the rooms registered through addRoom once a second. It updates the cleared fraction and
 * marks the floor clear when every room is. inst points at the last LevelFloor to wake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelFloor : MonoBehaviour
{
    public static LevelFloor inst;
    Vector3 gridWorldSize;
    float nodeRadius = 0.5f;
    int gridSizeX, gridSizeZ;
    private float nodeDiameter;
    Vector3 center;
    private IEnumerator roomTracker;
    bool cleared;
    MainRoom mainRoom;
    ExitRoom exitRoom;
    float clearedPercentage;
    List<Room> rooms = new List<Room>(  );

    void Awake( ) {
        inst = this;
    }

    public void init( Vector3 _center, Vector3 size ) {
        center = _center;
        gridWorldSize = size;

        nodeDiameter = nodeRadius * 2;
        // nodeDiameter is 1, so a 20 by 10 area gives a 20 by 10 grid. Size reports these node
        // counts, not world units.
        gridSizeX = Mathf.RoundToInt( gridWorldSize.x / nodeDiameter );
        gridSizeZ = Mathf.RoundToInt( gridWorldSize.z / nodeDiameter );

        cleared = false;
        LevelGenerator.finishedGenerationEvent += onFinishedGeneratingLevel;
    }

    void onFinishedGeneratingLevel( ) {
        // Unsubscribing first means the handler runs once per init call. A previous tracker is
        // stopped so only one coroutine counts.
        LevelGenerator.finishedGenerationEvent -= onFinishedGeneratingLevel;
        if ( roomTracker != null )
            StopCoroutine( roomTracker );
        roomTracker = trackRooms(  );
        StartCoroutine( roomTracker );
    }

    public void setMainRoom( MainRoom _room ) {
        mainRoom = _room;
    }

    public void setExitRoom( ExitRoom _exitRoom ) {
        exitRoom = _exitRoom;
    }

    IEnumerator trackRooms( ) {
        bool allCleared = false;
        while ( !allCleared ) {
            int clearedRooms = 0;
            foreach ( Room room in rooms ) {
                if ( room.IsClear )
                    clearedRooms++;
            }
            // 3 cleared rooms out of 4 give 0.75. With no rooms registered, clearedRooms equals the count of
            // zero, so the floor is marked clear at once.
            clearedPercentage = Mathf.Clamp01( (float)clearedRooms / rooms.Count );
            if ( clearedRooms == rooms.Count ) {
                clearLevelFloor(  );
            }
            yield return new WaitForSeconds( 1f );
        }

        roomTracker = null;
    }

    void clearLevelFloor( ) {
        cleared = true;
    }

    public RoomObj RoomObjFromWorldPoint( Vector3 worldPosition ) {
        // Returns the RoomObj on whichever overlapping collider comes first in the array. It
        // returns null when nothing overlaps or that collider has no RoomObj.
        Collider[] cols = Physics.OverlapSphere( worldPosition, 0.5f );
        if ( cols.Length == 0 ) {
            return null;
        }
        return cols[ 0 ].GetComponent<RoomObj>(  );
    }

    public Vector3 Size {
        get {
            return new Vector3( gridSizeX, 0, gridSizeZ );
        }
    }

    public void addRoom( Room room ) {
        rooms.Add( room );
    }

    public float getClearedPercentAmount( ) {
        return clearedPercentage;
    }

    /// <summary>
    /// Stays true once set until init runs again.
    /// </summary>
    public bool IsClear {
        get {
            return cleared;
        }
    }
} 
