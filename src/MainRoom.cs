/*
 * Component on the main room that registers itself as the static inst and caches its Room in
 * Awake. enter marks the room entered and runs the in-sucker's makeOut, detaching its handler once
 * the sucker reports done. lightUp forwards to the room.
 */
using ZenroTia;
using UnityEngine;

public class MainRoom : MonoBehaviour
{
    public static MainRoom inst;
    public Sucker inSucker;

    private Room room;

    private void Awake()
    {
        inst = this;
        room = GetComponent<Room>();
    }

    public Room GetRoom { get { return room; } }

    public void enter()
    {
        room.enterRoom();
        inSucker.goneOutEvent += onSuckerOut;
        inSucker.makeOut();
    }

    private void onSuckerOut()
    {
        inSucker.goneOutEvent -= onSuckerOut;
    }

    public void lightUp()
    {
        room.lightUp();
    }
}
