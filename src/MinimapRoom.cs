/*
 * Shows one room on the minimap. init stores the room, sizes the marker and listens for the room
 * being cleared. Start then marks the main room with the player icon or the exit room with the
 * exit icon. A static tunnel-exit event moves the player icon to whichever room the player
 * entered.
 */
using UnityEngine;

public class MinimapRoom : MonoBehaviour
{
    Room room;

    public GameObject roomClearMark;
    public GameObject playerHereMark;
    public GameObject exitRoomMark;

    public Transform view;

    void Start()
    {
        IdentifyMarks();
    }

    private void IdentifyMarks()
    {
        // The main room takes priority and returns early, so it never gets the exit mark.
        if (IsMainRoom())
        {
            ActivatePlayerIconMarkInMainRoom();
            return;
        }

        if (IsExitRoom())
        {
            ActivateExitRoomMark();
        }
    }

    bool IsMainRoom()
    {
        return room.GetComponent<MainRoom>() != null;
    }

    private void ActivatePlayerIconMarkInMainRoom()
    {
        playerHereMark.SetActive(true);
    }

    void ClearMarks()
    {
        roomClearMark.SetActive(false);
        playerHereMark.SetActive(false);
        exitRoomMark.SetActive(false);
    }

    bool IsExitRoom()
    {
        return room.GetComponent<ExitRoom>() != null;
    }

    void ActivateExitRoomMark()
    {
        ClearMarks();
        exitRoomMark.SetActive(true);
    }

    /// <summary>
    /// Called right after Instantiate, before this object's Start, so the marks set in Start are
    /// not wiped by this ClearMarks.
    /// </summary>
    public void init(Room refroom)
    {
        ClearMarks();

        // The room must be stored before the scale below, which is relative to the biggest room; a
        // room 12 wide against a biggest of 24 gets x scale 0.5.
        room = refroom;

        //scale
        view.transform.localScale =
            new Vector3(room.Size.x / Minimap.inst.BiggestRoomSize.x, 1, room.Size.z / Minimap.inst.BiggestRoomSize.z);

        room.roomClearEvent += onRoomClear;
    }

    void onRoomClear()
    {
        // Unsubscribes so the handler runs at most once per room.
        room.roomClearEvent -= onRoomClear;

        roomClearMark.gameObject.SetActive(true);
    }

    private void OnEnable()
    {
        // Subscribing in OnEnable means the handler is attached during Instantiate, before init
        // sets the room.
        Control.OnPlayerTunnelExit += onPlayerDoneTunnel;
    }
    private void OnDisable()
    {
        Control.OnPlayerTunnelExit -= onPlayerDoneTunnel;
    }

    void onPlayerDoneTunnel(Door toDoor)
    {
        // Only the room owning the destination door shows the player mark; every other marker
        // hides it.
        if (toDoor.OwnerRoom == room)
        {
            playerHereMark.gameObject.SetActive(true);
        }
        else
        {
            playerHereMark.gameObject.SetActive(false);
        }
    }
}
