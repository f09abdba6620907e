/*
 * Builds a dungeon floor procedurally. generate stores the config and starts generateProcess with
 * floor index = saved floor − 1, and an index below 0 means a boss floor. The coroutine places the
 * main room (index 0) and exit room (index 1) at the origin and scatters the other rooms at random
 * points within radius 10. It steps physics until every room sleeps, then sizes a square
 * LevelFloor to fit the furthest room and activates the rooms. Room centres are joined by a
 * Delaunay triangulation cut down by Kruskal to a minimum spanning tree, and each tree edge
 * becomes a Tunnel whose end doors are dug by raycasting from one room toward the other. Events
 * fire when rooms are ready, for each tunnel, and at the end.
 */
using Delaunay;
using KruskalStuff;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;


public class LevelGenerator : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; findAndMakeDoor reads roomObjInstances through it.
    /// </summary>
    public static LevelGenerator inst;
    public LayerMask swapWallForTileMask;
    public LayerMask doorClearMask;

    public LevelFloor levelFloorInst;

    [Space(10)]
    public Tunnel tunnelInst;

    LevelFloor currLevelFloor;

    [Space(10)]
    public Room mainRoomInst;
    public Room exitRoomInst;

    [Header("Rooms")]
    public List<Room> smallRoomsInsts = new();
    public List<Room> mediumRoomsInsts = new();
    public List<Room> bigRoomsInsts = new();

    public List<Room> bossRooms = new();
    /// <summary>
    /// Every room of the floor in creation order; used by physics settling, floor sizing, index
    /// lookup and IsWorldPointInsideRoom.
    /// </summary>
    List<Room> rooms = new List<Room>();

    public List<RoomObj> roomObjInstances = new List<RoomObj>();

    LevelScrObj levelConfig;
    int levelFloorIndex;

    public static event Action finishedGenerationEvent;
    public event Action<Vector3, List<Room>> roomsReadyEvent;
    public event Action<Tunnel> createdTunnelEvent;


    void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// Splits the text on '/' and drops empty pieces, e.g. "a//b/" gives ["a", "b"].
    /// </summary>
    List<string> TextAssetToList(TextAsset ta)
    {
        List<string> allArtId = new List<string>();
        string[] arts = ta.text.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (var a in arts)
        {
            allArtId.Add(a);
        }
        return allArtId;
    }

    public void load()
    {
        generate(LevelConfigMan.instance.getCurrentConfig());
    }


    public void generate(LevelScrObj _levelConfig)
    {
        levelConfig = _levelConfig;
        levelConfig.SetupSetting();

        // The saved floor is 1-based: floor 1 gives index 0, which reads levelFloors[0], while
        // floor 0 or below gives a negative index and so a boss floor.
        StartCoroutine(generateProcess(LevelConfigMan.instance.getLevelFloor() - 1));
    }

    IEnumerator generateProcess(int _levelFloorIndex)
    {
        levelFloorIndex = _levelFloorIndex;
        bool isBossFloor = levelFloorIndex < 0;

        currLevelFloor = Instantiate(levelFloorInst, Vector3.zero, Quaternion.identity);

        var mainRoom = createRoom(mainRoomInst, Vector3.zero, 0);
        LevelFloor.inst.setMainRoom(mainRoom.GetComponent<MainRoom>());
        rooms.Add(mainRoom);

        var exitRoom = createRoom(exitRoomInst, Vector3.zero, 1);
        LevelFloor.inst.setExitRoom(exitRoom.GetComponent<ExitRoom>());
        rooms.Add(exitRoom);

        // Bit mask of allowed sizes: bit 2 small, bit 1 medium, bit 0 big; e.g. small and big only
        // gives 0b101 = 5.
        int availableRoomSizes = 0;
        if (levelConfig.smallRooms) { availableRoomSizes |= (1 << 2); }
        if (levelConfig.mediumRooms) { availableRoomSizes |= (1 << 1); }
        if (levelConfig.bigRooms) { availableRoomSizes |= (1 << 0); }

        // With no size allowed, the coroutine yields forever, so generation halts here and
        // finishedGenerationEvent never fires.
        if (availableRoomSizes == 0)
        {
            Debug.LogError("there is no possible room sizes. quit and check your config properly");
            while (true)
                yield return null; ;
        }

        List<Room> roomInstancesAvailable = new List<Room>();
        if ((availableRoomSizes & (1 << 2)) != 0)
        {
            roomInstancesAvailable.AddRange(smallRoomsInsts);
        }
        if ((availableRoomSizes & (1 << 1)) != 0)
        {
            roomInstancesAvailable.AddRange(mediumRoomsInsts);
        }
        if ((availableRoomSizes & (1 << 0)) != 0)
        {
            roomInstancesAvailable.AddRange(bigRoomsInsts);
        }

        // A boss floor gets one extra room from bossRooms; otherwise the count comes from this
        // floor's config entry and rooms are drawn from the allowed size lists.
        int roomCount = 1;
        List<Room> availableRooms;
        if (isBossFloor)
        {
            roomCount = 1;
            availableRooms = bossRooms;
        }
        else
        {
            roomCount = levelConfig.levelFloors[levelFloorIndex].roomsAmount;
            availableRooms = roomInstancesAvailable;
        }

        // Indices start at 2 because 0 and 1 belong to the main and exit rooms; e.g. roomsAmount 4
        // gives rooms 2 to 5.
        for (int i = 2; i < roomCount + 2; i++)
        {
            // Positions come back rounded to whole units, so rooms start on integer coordinates.
            var pos = getRandomPointInCircle(10);
            var r = createRoom(availableRooms[Random.Range(0, availableRooms.Count)], pos, i);
            rooms.Add(r);
        }
        // Waits until simulatePhysics reports every room asleep before any room position is read.
        yield return StartCoroutine(simulatePhysics());

        // Each room's position is pushed out by its full Size along the sign of each axis, and the
        // point of largest magnitude is kept; e.g. a room at (6,0,-4) with size (10,0,8) gives
        // (16,0,-12). Unity's Mathf.Sign returns 1 for 0.
        Vector3 levelFloorSize = new Vector3(100, 0, 100);
        Vector3 furthestRoomPos = default;
        foreach (var r in rooms)
        {
            Vector3 roomPos = r.transform.position;
            roomPos += new Vector3(r.Size.x * Mathf.Sign(roomPos.x), 0, r.Size.z * Mathf.Sign(roomPos.z));
            if (roomPos.magnitude > furthestRoomPos.magnitude)
            {
                furthestRoomPos = roomPos;
            }
        }

        // The 100 by 100 start value is overwritten: twice the furthest point per axis, e.g. 32 by
        // 24, which the next step squares up to 32 by 32.
        levelFloorSize.x = Mathf.Abs(furthestRoomPos.x) * 2;
        levelFloorSize.z = Mathf.Abs(furthestRoomPos.z) * 2;

        if (levelFloorSize.x > levelFloorSize.z)
        {
            levelFloorSize.z = levelFloorSize.x;
        }
        else
        {
            levelFloorSize.x = levelFloorSize.z;
        }

        currLevelFloor.init(Vector3.zero, levelFloorSize);

        foreach (var r in rooms)
        {
            currLevelFloor.addRoom(r);
        }

        // Listeners get the floor size and rooms before the rooms are activated and before any
        // tunnel exists.
        if (roomsReadyEvent != null)
        {
            roomsReadyEvent(levelFloorSize, rooms);
        }

        //generate and activate rooms after we spawn them
        foreach (var r in rooms)
        {
            r.activate();
        }

        //generate doors

        List<Door> allDoors = new List<Door>();
        foreach (var r in rooms)
        {
            allDoors.AddRange(r.getDoors());
        }

        // Triangulates all rooms; each triangle vertex carries its owner room, whose Index becomes
        // a graph vertex.
        List<Triangle> triangulation = DelaunayStuff.TriangulateByFlippingEdges(rooms);

        // Each triangle adds its three edges weighted by centre distance, so an edge shared by two
        // triangles appears twice; usedVertex gathers distinct room indices to give the vertex
        // count.
        List<GraphInputInfo> preMST = new List<GraphInputInfo>();
        List<int> usedVertex = new List<int>();
        foreach (var t in triangulation)
        {
            float dist = (t.v1.position - t.v2.position).magnitude;
            preMST.Add(new GraphInputInfo(t.v1.ownerRoom.Index, t.v2.ownerRoom.Index, dist));
            if (!usedVertex.Contains(t.v1.ownerRoom.Index))
                usedVertex.Add(t.v1.ownerRoom.Index);
            if (!usedVertex.Contains(t.v2.ownerRoom.Index))
                usedVertex.Add(t.v2.ownerRoom.Index);

            dist = (t.v2.position - t.v3.position).magnitude;
            preMST.Add(new GraphInputInfo(t.v2.ownerRoom.Index, t.v3.ownerRoom.Index, dist));
            if (!usedVertex.Contains(t.v2.ownerRoom.Index))
                usedVertex.Add(t.v2.ownerRoom.Index);
            if (!usedVertex.Contains(t.v3.ownerRoom.Index))
                usedVertex.Add(t.v3.ownerRoom.Index);

            dist = (t.v3.position - t.v1.position).magnitude;
            preMST.Add(new GraphInputInfo(t.v3.ownerRoom.Index, t.v1.ownerRoom.Index, dist));
            if (!usedVertex.Contains(t.v3.ownerRoom.Index))
                usedVertex.Add(t.v3.ownerRoom.Index);
            if (!usedVertex.Contains(t.v1.ownerRoom.Index))
                usedVertex.Add(t.v1.ownerRoom.Index);
        }

        // Kruskal fills graph.mst with edges whose u and v are room indices.
        var graph = new Graph(preMST, usedVertex.Count);
        graph.MST_Kruskal();

        List<Tunnel> tunnels = new List<Tunnel>();

        // should be nodeCount-1
        for (int i = 0; i < usedVertex.Count - 1; i++)
        {
            // MST endpoints are room indices, mapped back to rooms by linear search.
            var roomA = getRoomByIndex(graph.mst[i].u);
            var roomB = getRoomByIndex(graph.mst[i].v);

            // Tunnels are created and announced before any door exists; doors are attached later
            // by digTunnel.
            var tunnelGO = Instantiate(tunnelInst, Vector3.zero, Quaternion.identity);
            tunnelGO.r1 = roomA;
            tunnelGO.r2 = roomB;
            tunnels.Add(tunnelGO);
            if (createdTunnelEvent != null)
            {
                createdTunnelEvent(tunnelGO);
            }
        }

        // Digging runs only after every tunnel is created, one tunnel at a time, so later raycasts
        // see doors and clearings made by earlier ones.
        foreach (var t in tunnels)
        {
            digTunnel(t, t.r1, t.r2);
        }

        // Runs after every tunnel is dug and before finishedGenerationEvent.
        foreach (var r in rooms)
        {
            r.onDoneLightingDown();
        }

        if (finishedGenerationEvent != null)
        {
            finishedGenerationEvent();
        }
    }

    /// <summary>
    /// Checks an undirected link, so (2,5) matches an entry stored as (5,2).
    /// </summary>
    bool doesGraphInputContainConnection(List<GraphInputInfo> listToCheck, int d1Index, int d2Index)
    {
        foreach (var t in listToCheck)
        {
            if ((t.room1 == d1Index && t.room2 == d2Index) ||
                (t.room1 == d2Index && t.room2 == d1Index))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Digs one door into each room by casting from its centre toward the other room's centre, then
    /// hands both doors to the tunnel.
    /// </summary>
    void digTunnel(Tunnel tunnel, Room r1, Room r2)
    {
        var diff = r2.transform.position - r1.transform.position;
        var diffPerpendicularCW = new Vector3(diff.z, 0, -diff.x).normalized * 0.75f;

        Door door1 = null;
        Door door2 = null;

        // Space in front of the first door is cleared before the second cast, so that cast sees
        // the cleared area.
        door1 = findAndMakeDoor(r1.transform.position, r2.transform.position);
        clearSpaceInFrontOfDoor(door1);

        door2 = findAndMakeDoor(r2.transform.position, r1.transform.position);
        clearSpaceInFrontOfDoor(door2);

        tunnel.init(door1, door2);
    }

    /// <summary>
    /// Casts a ray from p1 toward p2 and turns the wall it meets into a door. If the first hit is a
    /// wall or corner wall inside a room and lies within 2.4 units of the room's corner along that
    /// wall, the ray is steered and recast until it is not. The final cast decides whether to
    /// replace a wall, add a door over another object, or return an existing door.
    /// </summary>
    Door findAndMakeDoor(Vector3 p1, Vector3 p2)
    {

        RoomObj doorTileInst = null;

        // Both points are raised half a unit so the rays run at wall height rather than along the
        // floor.
        p1 += Vector3.up * 0.5f;
        p2 += Vector3.up * 0.5f;
        var dir = p2 - p1;
        Vector3 doorFaceDirect = Vector3.forward;

        // Snaps the direction to an axis when within about 25 degrees of it (dot above 0.9);
        // otherwise it stays forward.
        if (Vector3.Dot(dir.normalized, Vector3.forward) > 0.9f)
        {
            doorFaceDirect = Vector3.forward;
        }
        else if (Vector3.Dot(dir.normalized, Vector3.back) > 0.9f)
        {
            doorFaceDirect = Vector3.back;
        }
        else if (Vector3.Dot(dir.normalized, Vector3.left) > 0.9f)
        {
            doorFaceDirect = Vector3.left;
        }
        else if (Vector3.Dot(dir.normalized, Vector3.right) > 0.9f)
        {
            doorFaceDirect = Vector3.right;
        }

        var perpendicularToDoorFaceDirect = new Vector3(-doorFaceDirect.z, 0, doorFaceDirect.x).normalized; //  normal rotation

        RoomObjType roomObjType = RoomObjType.door;

        // The loop keeps overwriting, so the last door-type entry in roomObjInstances is the
        // prefab used.
        foreach (var r in inst.roomObjInstances)
        {
            if (r.type == roomObjType)
            {
                doorTileInst = r;
            }
        }

        Door door = null;

        Ray ray = new Ray(p1, dir);
        Debug.DrawRay(p1, dir, Color.cyan, 100);
        RaycastHit hit = new RaycastHit();

        bool move = true;

        bool movedOnce = false;

        while (move)
        {

            var hasHit = Physics.Raycast(ray, out hit, 100, swapWallForTileMask);
            if (hasHit)
            {

                var wall = hit.collider.GetComponent<RoomObj>();

                if (wall != null && (wall.type == RoomObjType.wall || wall.type == RoomObjType.cornerwall)
                && wall.type != RoomObjType.door && wall.type != RoomObjType.tunnel
                && IsWorldPointInsideRoom(wall.transform.position))
                {
                    var room = wall.OwnerRoom;

                    float horOrVertPos = 0;
                    float roomHalfSize = 0;
                    bool isHorWall = false;

                    // Wall and corner wall objects are cast to Wall to read FaceDir; back and
                    // forward walls run along local x, left and right ones along local z.
                    if (((Wall)wall).FaceDir == WallFace.back || ((Wall)wall).FaceDir == WallFace.forward)
                    {
                        horOrVertPos = wall.transform.localPosition.x;
                        roomHalfSize = room.TemplateSize.x / 2;
                        isHorWall = true;
                    }
                    else if (((Wall)wall).FaceDir == WallFace.left || ((Wall)wall).FaceDir == WallFace.right)
                    {
                        horOrVertPos = wall.transform.localPosition.z;
                        roomHalfSize = room.TemplateSize.z / 2;
                        isHorWall = false;
                    }
                    else
                    {
                        Debug.Log("ERROR! what the face dir: " + ((Wall)wall).FaceDir);
                    }

                    // Distance from the wall piece to the room's corner along the wall; e.g. a
                    // back wall at local x 4.5 in a room 10 wide gives |4.5 − 5| = 0.5.
                    var diffBetweenZeroZero = Mathf.Abs(Mathf.Abs(horOrVertPos) - roomHalfSize);

                    // Too close to a corner: on the first pass the ray is re-aimed flat at that
                    // wall piece, then each pass adds 0.5 toward the room's centre line (sign
                    // opposite to the local position) and casts again.
                    if (diffBetweenZeroZero < 2.4f)
                    {
                        move = true;
                        if (!movedOnce)
                        {
                            movedOnce = true;
                            dir = (wall.transform.position - p1);
                            dir.y = 0;
                        }

                        float coefVelocity = -Mathf.Sign(horOrVertPos);

                        dir = dir + new Vector3(isHorWall ? coefVelocity * 0.5f : 0f, 0f, isHorWall ? 0f : coefVelocity * 0.5f);
                        ray.direction = dir;

                        continue;
                    }
                    move = false;
                }

                move = false;
            }
            else
            {
                move = false;
            }
        }

        // The final cast is limited to dir's length: the distance to the other room's centre, or
        // after steering to the aimed wall piece plus the offsets.
        var hasHit2 = Physics.Raycast(ray, out hit, dir.magnitude, swapWallForTileMask);
        if (hasHit2)
        {

            var wall = hit.collider.GetComponent<RoomObj>();

            if (wall == null)
            {
                wall = hit.collider.GetComponentInParent<RoomObj>();
            }

            // A room wall is swapped for a door and destroyed; any other hit that is neither a
            // door nor a rock gets a door placed at it and is kept.
            if (wall != null && (wall.type == RoomObjType.wall || wall.type == RoomObjType.cornerwall)
                && IsWorldPointInsideRoom(wall.transform.position))
            {
                door = CreateDoor(wall, doorTileInst);
                Destroy(wall.gameObject);
            }
            else if (wall != null && wall.type != RoomObjType.door && wall.type != RoomObjType.rock)
            {
                door = CreateDoor(wall, doorTileInst);
            }
            else
            {
                // A hit door or rock returns the Door found on it or its parents, or null; a
                // missed cast also ends with null.
                return wall != null ? wall.GetComponentInParent<Door>() : null;
            }

        };

        return door;
    }


    /// <summary>
    /// Spawns the door prefab under the wall's parent at the wall's local position, sets it up for
    /// the wall's room and the level setting, and gives the Door the wall's facing; removing the
    /// wall is left to the caller.
    /// </summary>
    Door CreateDoor(RoomObj wall, RoomObj doorTileInst)
    {
        var roomParentTransform = wall.transform.parent;
        var room = wall.OwnerRoom;

        var doorObj = Instantiate(doorTileInst, wall.transform.position, Quaternion.identity);
        doorObj.transform.SetParent(roomParentTransform);
        doorObj.transform.localPosition = wall.transform.localPosition;
        doorObj.init(room, levelConfig.setting);
        doorObj.activate();
        var door = doorObj.GetComponent<Door>();

        var wallComp = wall.GetComponent<Wall>();
        door.init(doorObj, wallComp.FaceDir, levelConfig.setting);

        return door;
    }

    /// <summary>
    /// Removes room objects on doorClearMask inside an axis-aligned box at the door, sized by the
    /// extents of its clearArea, so the tunnel mouth stays open. A null door is logged and skipped.
    /// </summary>
    private void clearSpaceInFrontOfDoor(Door door)
    {
        if (door == null)
        {
            Debug.LogError("Door is null!");
            return;
        }

        Vector3 worldCenterPosition = door.transform.position;
        Bounds bounds = door.clearArea.bounds;

        Collider[] objectInOtherRoomCollider = Physics.OverlapBox(worldCenterPosition, bounds.extents, Quaternion.identity, doorClearMask);
        foreach (var objCollider in objectInOtherRoomCollider)
        {
            // Skips the door itself and its direct children only.
            if (objCollider.transform.parent != door.transform && objCollider.transform != door.transform)
            {
                RoomObj roomObject = GetRoomObject(objCollider);

                if (roomObject != null)
                {
                    Destroy(roomObject.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Finds the RoomObj on the collider or a parent, then drops corner walls and doors so those
    /// survive the clearing.
    /// </summary>
    private RoomObj GetRoomObject(Collider objCollider)
    {
        RoomObj roomObject = TryToFindRoomObj(objCollider);
        roomObject = ExcludeCornerWall(roomObject);
        roomObject = ExcludeDoor(roomObject);
        return roomObject;
    }

    private RoomObj TryToFindRoomObj(Collider collider)
    {
        RoomObj outRoomObj = collider.GetComponent<RoomObj>();
        if (outRoomObj == null)
        {
            outRoomObj = collider.GetComponentInParent<RoomObj>();
        }
        return outRoomObj;
    }

    private RoomObj ExcludeCornerWall(RoomObj potentialWall)
    {
        if (potentialWall != null && potentialWall.type == RoomObjType.cornerwall)
            return null;
        else
            return potentialWall;
    }

    private RoomObj ExcludeDoor(RoomObj potentialDoor)
    {
        if (potentialDoor != null && potentialDoor.type == RoomObjType.door)
            return null;
        else
            return potentialDoor;
    }

    /// <summary>
    /// Returns the first room with that index, or null when none matches.
    /// </summary>
    Room getRoomByIndex(int index)
    {
        foreach (var r in rooms)
        {
            if (r.Index == index)
                return r;
        }

        return null;
    }


    /// <summary>
    /// Turns off automatic physics and steps it by hand once per fixed update until every room
    /// reports sleeping, then stops each room's simulation and turns automatic physics back on.
    /// </summary>
    IEnumerator simulatePhysics()
    {
        Physics.autoSimulation = false;

        foreach (var r in rooms)
        {
            r.startPhysicsSim();
        }

        bool allSleep = false;
        while (!allSleep)
        {
            Physics.Simulate(Time.fixedDeltaTime);
            allSleep = true;

            // The check stops at the first awake room, so in any step makePhysicsSimStep runs only
            // for the sleeping rooms listed before it.
            foreach (var r in rooms)
            {
                if (!r.isPhysicsSleeping())
                {
                    allSleep = false;
                    break;
                }

                r.makePhysicsSimStep();
            }


            yield return new WaitForFixedUpdate();
        }

        foreach (var r in rooms)
        {
            r.stopPhysicsSim();
        }

        Physics.autoSimulation = true;
    }

    /// <summary>
    /// Adding two uniform values and folding the sum at 1 gives a radius fraction in [0,1] whose
    /// density grows with the fraction, which spreads points evenly over the disc's area; e.g. a
    /// sum of 1.3 folds to 0.7. Coordinates are rounded to whole units.
    /// </summary>
    Vector3 getRandomPointInCircle(float radius)
    {
        var angle = Random.value * 2 * Mathf.PI;
        var progressInTotalRadius = Random.value + Random.value;
        float radiusModToUse = 0;

        if (progressInTotalRadius > 1)
        {
            radiusModToUse = 2 - progressInTotalRadius;
        }
        else
        {
            radiusModToUse = progressInTotalRadius;
        }

        return new Vector3(Mathf.RoundToInt(radius * radiusModToUse * Mathf.Cos(angle)), 0, Mathf.RoundToInt(radius * radiusModToUse * Mathf.Sin(angle)));
    }

    /// <summary>
    /// Clones the prefab and passes it its position, graph index, level config and floor index.
    /// </summary>
    Room createRoom(Room roomInst, Vector3 position, int index)
    {
        if (roomInst == null)
        {
            Debug.LogError("Room is NULL: " + index);
        }

        var r = Instantiate(roomInst);
        r.init(position, index, levelConfig, levelFloorIndex);
        return r;
    }

    private void OnDrawGizmos()
    {
        if (currLevelFloor != null)
        {
            Gizmos.color = Color.white;
            // Outlines the floor bounds around the origin in the editor once a floor exists.
            Gizmos.DrawWireCube(Vector3.zero, currLevelFloor.Size);
        }
    }

    /// <summary>
    /// Tests x and z against each room's template rectangle, with both bounds shifted by −0.5; e.g.
    /// a room at x 0 that is 10 wide accepts x in (−5.5, 4.5). For debugging it draws a red cross
    /// on a match and a green V otherwise, each kept for 100 seconds.
    /// </summary>
    public bool IsWorldPointInsideRoom(Vector3 worldPosition)
    {
        foreach (var room in rooms)
        {
            if (worldPosition.x > room.transform.position.x - room.TemplateSize.x / 2 - 0.5f &&
                worldPosition.x < room.transform.position.x + room.TemplateSize.x / 2 - 0.5f &&
                worldPosition.z > room.transform.position.z - room.TemplateSize.z / 2 - 0.5f &&
                worldPosition.z < room.transform.position.z + room.TemplateSize.z / 2 - 0.5f)
            {
                Debug.DrawLine(worldPosition + new Vector3(-0.5f, 0, -0.5f) * 0.2f,
                                worldPosition + new Vector3(0.5f, 0, 0.5f) * 0.2f, Color.red, 100);
                Debug.DrawLine(worldPosition + new Vector3(-0.5f, 0, 0.5f) * 0.2f,
                                worldPosition + new Vector3(0.5f, 0, -0.5f) * 0.2f, Color.red, 100);
                return true;
            }
        }

        Debug.DrawLine(worldPosition,
                            worldPosition + new Vector3(-0.5f, 0, 0.5f) * 0.2f, Color.green, 100);
        Debug.DrawLine(worldPosition,
                        worldPosition + new Vector3(0.5f, 0, 0.5f) * 0.2f, Color.green, 100);

        return false;
    }
}
