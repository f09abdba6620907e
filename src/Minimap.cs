/*
 * Builds a minimap from the level generator's events. One marker is instantiated per room, sized
 * against the largest room, and a line is drawn for each tunnel. World positions are mapped onto a
 * rectangle the size of the orthographic camera's view. The subscriptions last only until
 * generation finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class Minimap : MonoBehaviour {
    public static Minimap inst;

    public Camera minimapRendCam;

    public MinimapRoom miniroomInst;
    public MinimapRoomConnection minitunnelInst;

    List<MinimapRoom> minirooms = new List<MinimapRoom>();
    List<MinimapRoomConnection> minitunnels = new List<MinimapRoomConnection>();

    /// <summary>
    /// Full width and height of the camera view in the XZ plane, computed once in Awake, so later
    /// screen size changes are not reflected.
    /// </summary>
    Vector3 minimapArea;

    Vector3 levelFloorSize;
    Vector3 biggestRoomSize;

    float height
    {
        get
        {
            // An orthographic size is half the view height, so this is a half-height.
            return minimapRendCam.orthographicSize;
        }
    }

    float width
    {
        get
        {
            // Half-width from the screen aspect; for 1920 × 1080 with size 5 this is about 8.9.
            return Screen.width * height / Screen.height;
        }
    }

    private void Awake()
    {
        inst = this;
        minimapArea = new Vector3(width, 0, height) * 2;
    }

    private void Start()
    {
        // LevelGenerator.inst must already exist when Start runs.
        LevelGenerator.finishedGenerationEvent += onDoneGenerating;

        LevelGenerator.inst.roomsReadyEvent += createMinirooms;
        LevelGenerator.inst.createdTunnelEvent += createMinitunnel;
    }

    void onDoneGenerating()
    {
        // Unsubscribing here makes all three handlers one-shot for a single generation.
        LevelGenerator.finishedGenerationEvent -= onDoneGenerating;

        LevelGenerator.inst.roomsReadyEvent -= createMinirooms;
        LevelGenerator.inst.createdTunnelEvent -= createMinitunnel;
    }

    void createMinirooms(Vector3 levelFloorSize, List<Room> rooms)
    {
        this.levelFloorSize = levelFloorSize;

        // The largest x and z sizes are gathered first because MinimapRoom.init reads
        // BiggestRoomSize during instantiation below.
        foreach (Room room in rooms)
        {
            if (room.Size.x > biggestRoomSize.x)
            {
                biggestRoomSize.x = room.Size.x;
            }
            if (room.Size.z > biggestRoomSize.z)
            {
                biggestRoomSize.z = room.Size.z;
            }
        }

        foreach (Room room in rooms)
        {
            Vector3 minimappos = worldPosToMinimap(room.transform.position);
            MinimapRoom miniroom = Instantiate(miniroomInst, minimappos, Quaternion.identity, transform);

            miniroom.init(room);

            minirooms.Add(miniroom);
        }
    }

    void createMinitunnel(Tunnel tunnel)
    {
        var minitunnel = Instantiate(minitunnelInst, Vector3.zero, Quaternion.identity, transform);
        minitunnel.init(tunnel);

        minitunnels.Add(minitunnel);
    }

    /// <summary>
    /// Assumes the floor is centred on the world origin. With a floor 100 wide and area 20 wide, x
    /// = 25 maps to 75 / 100 = 0.75, then 15 - 10 = 5 right of the minimap centre; world height is
    /// discarded.
    /// </summary>
    public Vector3 worldPosToMinimap(Vector3 worldPos)
    {
        Vector3 worldPosFromFloor = worldPos + levelFloorSize / 2;
        Vector3 FloorRelativePos = new Vector3(worldPosFromFloor.x / levelFloorSize.x, 0, worldPosFromFloor.z / levelFloorSize.z);

        return transform.position + 
            new Vector3(minimapArea.x * FloorRelativePos.x, 0, minimapArea.z * FloorRelativePos.z) 
            - minimapArea / 2;
    }

    public Vector3 BiggestRoomSize
    {
        get
        {
            return biggestRoomSize;
        }
    }
}
