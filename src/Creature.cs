/*
 * Stores the RoomObj handed to init so the creature keeps a link to it.
 */
using UnityEngine;

public class Creature : MonoBehaviour
{
    private RoomObj roomObjComponent;

    public void init( RoomObj _roomObjComponent )
    {
        this.roomObjComponent = _roomObjComponent;
    }
} 
