/*
 * Room builds a playable room from a tile template. init walks every tilemap cell, spawns the
 * RoomObj prefab each spawner tile picks for the level setting, places and rotates it, and keeps
 * lists of the room's enemies and objects. During level layout the room can run a temporary
 * physics simulation that lets overlapping rooms be pushed apart while snapping to whole units. At
 * play time, activate enables the spawned objects and lightUp and lightDown show and hide the
 * room. enterRoom closes the doors and starts a once-per-second check that reopens them and raises
 * roomClearEvent when every tracked enemy is dead. RoomTemplate and RoomTemplateObj read a text
 * layout into typed cells, and RoomObj is the base for spawned objects, whose colliders stay off
 * until activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using Quasatec;
using UnityEngine.SceneManagement;
using Quasatec.Enemies;

public class Room : MonoBehaviour
{

    /// <summary>
    /// Raised from enterRoom only when an uncleared room is entered, so the flag passed is false at
    /// that moment.
    /// </summary>
    public delegate void RoomEnteredHandler(Room _room, bool _isClear);
    public static event RoomEnteredHandler OnRoomEntered;

    public Tilemap tilemap;
    public GameObject gridMap;
    public BoxCollider collider;
    public Floor floor;
    public FadedCeiling ceiling;

    private List<Door> doors = new List<Door>();
    /// <summary>
    /// currentRoom and activeRoom are both set in lightUp to the room most recently lit.
    /// </summary>
    public static Room currentRoom;
    private List<Enemy> enemies = new List<Enemy>();
    private List<EnemyNew> enemiesNew = new List<EnemyNew>();
    private List<Enemy> allEnemies = new List<Enemy>();
    /// <summary>
    /// Every object spawned in init, of any type; used to hide and show them around the physics
    /// simulation and to activate them.
    /// </summary>
    private List<RoomObj> everyRoomObj = new List<RoomObj>();
    public Animator anim;
    private Rigidbody rbody;

    private Room myself;
    private int index;
    private bool cleared;

    public event System.Action roomClearEvent;
    public static Room activeRoom {get;private set;}

    /// <summary>
    /// Handle of the running trackEnemies coroutine, kept so resetRoom can stop an earlier one;
    /// trackEnemies sets it to null when its loop ends.
    /// </summary>
    private IEnumerator enemyTracker;

    private bool entered = false;

    public static string currRoomName = "room name";

    private Vector3 testCharPos;
    /// <summary>
    /// testCharPos is filled, and hasRoomPos set, only when init runs in the room-edit scene and
    /// finds a PlayerPosTile.
    /// </summary>
    private bool hasRoomPos = false;
    public Vector3 TestCharPos
    {
        get
        {
            return testCharPos;
        }
    }
    public bool HasRoomPos
    {
        get
        {
            return hasRoomPos;
        }
    }

    /// <summary>
    /// Template cell (x, z) is read as tile coordinates (x, y, 0), because the tilemap's second
    /// axis stands for the room's z axis.
    /// </summary>
    public void init(Vector3 roomCenterPos, int _index, LevelScrObj levelConfig, int levelFloorIndex)
    {
        index = _index;
        doors.Clear();
        enemies.Clear();
        enemiesNew.Clear();

        tilemap.CompressBounds();

        // Shifts the given center to the template's lower corner: for a 10 by 6 template the
        // center moves by (-5, 0, -3).
        roomCenterPos += new Vector3(-TemplateSize.x / 2.0f, 0.0f, -TemplateSize.z / 2.0f);

        float sizeVal = TemplateSize.x;
        if (TemplateSize.z > sizeVal)
        {
            sizeVal = TemplateSize.z;
        }

        // The collider is a cube sized from the larger template side plus 10, so a 10 by 6 room
        // gets 20 on every axis. Size reports it and the physics simulation uses it.
        collider.size = new Vector3(sizeVal + 10f, sizeVal + 10f, sizeVal + 10f);

        hasRoomPos = false;
        //for each position in the tilemap (offsetted so it is centered)
        for (int x = 0; x < TemplateSize.x; x++)
        {
            for (int z = 0; z < TemplateSize.z; z++)
            {
                Vector3 localRoomPos = new Vector3(x, 0.0f, z);

                Vector3Int localRoomPosInt = new Vector3Int(Mathf.RoundToInt(localRoomPos.x), Mathf.RoundToInt(localRoomPos.z), 0);

                SpawnerTile tileToCheck = null;
                // Half of this offset recenters tile positions on the room: in a 10 by 6 template,
                // tile (2, 1) without a prop offset ends up at (-3, 0, -2).
                Vector3 tileCenterOffset = new Vector3(TemplateSize.x, 0.0f, TemplateSize.z);

                TileBase tile = tilemap.GetTile(localRoomPosInt);

                if (SceneManager.GetActiveScene().name == "room-edit")
                {
                    try
                    {
                        if (tile is PlayerPosTile)
                        {
                            testCharPos = localRoomPos - tileCenterOffset / 2f;
                            testCharPos.y = 0.5f;
                            hasRoomPos = true;
                        }
                    }
                    catch
                    {

                    }
                }

                try
                {
                    // A C# cast to a class throws when the tile is of another type. The empty
                    // catch leaves tileToCheck null, so other tile types and empty cells are
                    // skipped.
                    tileToCheck = (SpawnerTile)tile;
                }
                catch
                {

                }

                //if there is a tile there
                if (tileToCheck != null)
                {
                    PropTile propTileToCheck = null;
                    WallPropTile wallPropTileToCheck = null;
                    try
                    {
                        propTileToCheck = (PropTile)tileToCheck;
                    }
                    catch
                    {

                    }

                    try
                    {
                        wallPropTileToCheck = (WallPropTile)tileToCheck;
                    }
                    catch
                    {

                    }

                    // Wall-prop tiles are checked first, so a tile that casts to both kinds gets
                    // only the wall-prop offset. The offset's x and y shift the spawn point in x
                    // and z.
                    if (wallPropTileToCheck != null)
                    {
                        localRoomPos += new Vector3(wallPropTileToCheck.centerOffset(tilemap, localRoomPosInt).x, 0.0f, wallPropTileToCheck.centerOffset(tilemap, localRoomPosInt).y);
                    }
                    else if (propTileToCheck != null)
                    {
                        localRoomPos += new Vector3(propTileToCheck.centerOffset(tilemap, localRoomPosInt).x, 0.0f, propTileToCheck.centerOffset(tilemap, localRoomPosInt).y);
                    }

                    Vector3 position = localRoomPos - tileCenterOffset / 2.0f;

                    position.y = 0;

                    // A tile with nothing to spawn for this setting is logged and skipped.
                    RoomObj objToSpawn = tileToCheck.getRandomObj(levelConfig.setting);

                    if (objToSpawn == null)
                    {
                        Debug.LogError("No objToSpawn for a tile (" + tileToCheck.name + "). forgot to add it?");
                        continue;
                    }

                    Quaternion rot = Quaternion.identity;

                    // Scans the 3 by 3 block of cells around the tile, itself included, row by row
                    // from rowI -1. The first cell whose spawner tile has a wall face fixes the
                    // rotation and ends both loops; with no such cell the rotation stays identity.
                    bool facingDir = false;
                    for (int rowI = -1; rowI <= 1; rowI++)
                    {
                        for(int colI = - 1; colI <= 1; colI++)
                        {
                            Vector3Int posToCheck = new Vector3Int(localRoomPosInt.x + colI, localRoomPosInt.y + rowI, localRoomPosInt.z);
                            WallFace wallDir = GetNearFacingDir(posToCheck);
                            if (wallDir == WallFace.back)
                            {
                                rot = Quaternion.Euler(0.0f, 0f, 0.0f);
                                facingDir = true;
                            }
                            else if (wallDir == WallFace.forward)
                            {
                                rot = Quaternion.Euler(0.0f, 0f - 180f, 0.0f);
                                facingDir = true;
                            }
                            else if (wallDir == WallFace.left)
                            {
                                rot = Quaternion.Euler(0.0f, 0f - 270f, 0.0f);
                                facingDir = true;
                            }
                            else if (wallDir == WallFace.right)
                            {
                                rot = Quaternion.Euler(0.0f, 0f - 90f, 0.0f);
                                facingDir = true;
                            }


                            if (facingDir)
                            {
                                break;
                            }
                        }

                        if (facingDir)
                        {
                            break;
                        }
                    }

                    // Enemies whose EnemyLevelConfig type is missing from this floor's enemy list
                    // are not spawned. A listed type is spawned as many times as its amount, found
                    // by the same search below.
                    bool isEnemy = objToSpawn.type == RoomObjType.enemy;
                    //check if this enemy is in the config
                    if (isEnemy)
                    {
                        EnemyLevelConfig enemyConfig = objToSpawn.GetComponent<EnemyLevelConfig>();
                        bool enemyExists = false;
                        foreach (EnemyTypeConfig eTypeConfig in levelConfig.levelFloors[levelFloorIndex].enemies)
                        {
                            if (eTypeConfig.type.Equals(enemyConfig.type))
                            {
                                enemyExists = true;
                                break;
                            }
                        }
                        if (!enemyExists)
                            continue;
                    }

                    int amountToSpawn = 1;
                    if (isEnemy)
                    {
                        EnemyLevelConfig enemyConfig = objToSpawn.GetComponent<EnemyLevelConfig>();
                        foreach (EnemyTypeConfig eTypeConfig in levelConfig.levelFloors[levelFloorIndex].enemies)
                        {
                            if (eTypeConfig.type.Equals(enemyConfig.type))
                            {
                                amountToSpawn = eTypeConfig.amount;
                                break;
                            }
                        }
                    }

                    // Each copy gets its own random offset within the tile's spawnAreaSize, whose
                    // y is used for z. A size of (2, 4) spreads copies up to 1 unit in x and 2 in
                    // z around the tile position; an amount of zero spawns nothing.
                    for (int i = 0; i < amountToSpawn; i++)
                    {
                        // create the new object and put it in place, each copy on its own spot of the tile's area
                        Vector3 spawnPosition = position;
                        spawnPosition.x += Random.Range(-tileToCheck.spawnAreaSize.x / 2.0f, tileToCheck.spawnAreaSize.x / 2.0f);
                        spawnPosition.z += Random.Range(-tileToCheck.spawnAreaSize.y / 2.0f, tileToCheck.spawnAreaSize.y / 2.0f);
                        RoomObj newObj = Instantiate(objToSpawn, spawnPosition, rot);

                        // init parents the object to this room, so moving the room at the end of
                        // init carries every spawned object along.
                        newObj.init(Myself, levelConfig.setting);

                        // Enemy components go to enemies and allEnemies, EnemyNew components to
                        // enemiesNew; trackEnemies counts both lists.
                        if (newObj.type == RoomObjType.enemy || newObj.type == RoomObjType.boss)
                        {
                            Enemy enemy = newObj.GetComponent<Enemy>();

                            if (enemy)
                            {
                                enemies.Add(enemy);

                                allEnemies.Add(enemy);
                            }

                            EnemyNew enemyNew = newObj.GetComponent<EnemyNew>();
                            if (enemyNew)
                            {
                                enemiesNew.Add(enemyNew);
                            }
                        }
                        else if (newObj.type == RoomObjType.wall)
                        {
                            // Walls are turned to look along their own tile's face, replacing the
                            // neighbour-based rotation, and the face is stored on the Wall.
                            Vector3 faceToDir = Vector3.forward;
                            if (tileToCheck.faceDir == WallFace.back)
                            {
                                faceToDir = Vector3.back;
                            }
                            else if (tileToCheck.faceDir == WallFace.right)
                            {
                                faceToDir = Vector3.right;
                            }
                            else if (tileToCheck.faceDir == WallFace.forward)
                            {
                                faceToDir = Vector3.forward;
                            }
                            else if (tileToCheck.faceDir == WallFace.left)
                            {
                                faceToDir = Vector3.left;
                            }

                            newObj.transform.rotation = Quaternion.LookRotation(faceToDir, Vector3.up);
                            newObj.GetComponent<Wall>().initWall(tileToCheck.faceDir);
                        }

                        everyRoomObj.Add(newObj);
                    }
                }
            }
        }

        transform.position = roomCenterPos;

        // Hides the tile grid once it has been turned into objects.
        gridMap.SetActive(false);
    }

    /// <summary>
    /// resetRoom gives this ammo spawner to one random enemy on each uncleared entry.
    /// </summary>
    private void AddCollectableSpawner(GameObject enemyObject)
    {
        CollectableAmmoSpawnerOnDeath collSpawner = enemyObject.AddComponent<CollectableAmmoSpawnerOnDeath>();
        collSpawner.InitializeOld();
    }

    /// <summary>
    /// Returns the face of the spawner tile at the cell, or none for an empty cell or any other
    /// tile type.
    /// </summary>
    WallFace GetNearFacingDir(Vector3Int position)
    {
        TileBase tile = tilemap.GetTile(position);
        SpawnerTile tileToCheck = null;

        try
        {
            tileToCheck = (SpawnerTile)tile;
        }
        catch
        {

        }

        if (tileToCheck != null)
        {
            return tileToCheck.faceDir;
        }

        return WallFace.none;
    }

    /// <summary>
    /// Enables the enlarged collider and adds a Rigidbody that can only slide in x and z, without
    /// gravity and with heavy drag, and hides the spawned objects meanwhile. makePhysicsSimStep and
    /// isPhysicsSleeping use this Rigidbody, so they are only valid until stopPhysicsSim.
    /// </summary>
    public void startPhysicsSim()
    {
        collider.enabled = true;

        rbody = gameObject.AddComponent<Rigidbody>();
        rbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
        rbody.drag = 50f;
        rbody.useGravity = false;
        rbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
        rbody.mass = 1f;

        foreach (RoomObj obj in everyRoomObj)
        {
            obj.gameObject.SetActive(false);
        }
    }

    public void makePhysicsSimStep()
    {
        // Snaps the position to whole units on every axis, e.g. (3.6, 0, -2.4) becomes (4, 0, -2),
        // keeping rooms on the tile grid.
        Vector3 newPos = rbody.position;

        newPos.x = Mathf.RoundToInt(newPos.x);
        newPos.y = Mathf.RoundToInt(newPos.y);
        newPos.z = Mathf.RoundToInt(newPos.z);

        rbody.position = newPos;
        transform.position = newPos;
    }

    public void stopPhysicsSim()
    {
        // Removes the Rigidbody, disables the collider and shows the spawned objects again.
        Destroy(rbody);
        collider.enabled = false;

        foreach (RoomObj obj in everyRoomObj)
        {
            obj.gameObject.SetActive(true);
        }
    }

    public bool isPhysicsSleeping()
    {
        return rbody.IsSleeping();
    }
    
    public Room Myself
    {
        get
        {
            // Looked up lazily, because init passes Myself to spawned objects and nothing else
            // sets this field.
            if (myself == null)
            {
                myself = GetComponent<Room>();
            }
            return myself;
        }
    }
    /// <summary>
    /// Returns null when no door has registered. Random.Range with an int upper bound excludes it,
    /// so any index from 0 to Count - 1 can come up.
    /// </summary>
    public Door getRandomDoor()
    {
        if (doors.Count == 0)
        {
            return null;
        }

        return doors[Random.Range(0, doors.Count)];
    }

    public List<Door> getDoors()
    {
        return doors;
    }

    /// <summary>
    /// Keeps the door nearest to targDoor, starting from the first; on equal distance the earlier
    /// door stays. If targDoor is in this room, it comes back at distance zero.
    /// </summary>
    public Door getClosestDoor(Door targDoor)
    {
        if (doors.Count == 0)
        {
            return null;
        }

        Door mindistDoor = doors[0];

        foreach (Door d in doors)
        {
            float oldDist = (mindistDoor.transform.position - targDoor.transform.position).magnitude;
            float newDist = (d.transform.position - targDoor.transform.position).magnitude;

            if (newDist < oldDist)
            {
                mindistDoor = d;
            }
        }

        return mindistDoor;
    }

    public Vector3 Size
    {
        get
        {
            return collider.size;
        }
    }
    /// <summary>
    /// Template size in tiles, with the tilemap's y read as z and a height of 0.
    /// </summary>
    public Vector3 TemplateSize
    {
        get
        {
            return new Vector3(tilemap.size.x, 0, tilemap.size.y);
        }
    }
    public int Index
    {
        get
        {
            return index;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.grey;
        Gizmos.DrawWireCube(this.transform.position, TemplateSize);
    }

    /// <summary>
    /// called before initializing any room
    /// </summary>
    public void activate()
    {
        // Objects are activated first; then floor and ceiling are built to the template size using
        // the current level configuration's setting.
        foreach (RoomObj obj in everyRoomObj)
        {
            obj.activate();
        }
        LevelSetting setting = LevelSetting.laboratory;
        setting = LevelConfigMan.instance.getCurrentConfig().setting;     

        floor.init(TemplateSize, setting);
        ceiling.init(TemplateSize);
    }

    /// <summary>
    /// Does nothing while already entered. A cleared room only opens its doors and leaves entered
    /// false. Otherwise the doors close, entered is set before resetRoom so the tracker loop can
    /// run, and OnRoomEntered is raised.
    /// </summary>
    public void enterRoom()
    {
        if (!entered)
        {
            if (cleared)
            {
                openRoom();            
            }
            else
            {
                closeRoom();

                entered = true;

                resetRoom();

                if (OnRoomEntered != null)
                    OnRoomEntered(this, IsClear);
            }
        }
    }

    public void exitRoom()
    {
        // Clearing entered also makes trackEnemies end its loop at its next check.
        entered = false;
    }

    private void openRoom()
    {
        foreach (Door door in doors)
        {
            door.open();
        }
    }

    public void lightUp()
    {
        // The object is reactivated before the light-up trigger; resetting the opposite trigger
        // keeps a pending light_down from firing afterwards.
        currentRoom = this;
        gameObject.SetActive(true);
        anim.ResetTrigger("light_down");
        anim.SetTrigger("light_up");
        Room.activeRoom = Myself;
    }

    public void lightDown()
    {
        anim.ResetTrigger("light_up");
        anim.SetTrigger("light_down");
    }

    public void onDoneLightingDown()
    {
        gameObject.SetActive(false);
    }

    private void closeRoom()
    {
        foreach (Door door in doors)
        {
            door.close();
        }
    }

    //track the enemies and open the doors if they're all dead.
    private void resetRoom()
    {
        foreach (Enemy enemy in enemies)
        {
        }

        // A tracker from an earlier entry is stopped so only one coroutine checks the enemies.
        if (enemyTracker != null)
            StopCoroutine(enemyTracker);

        enemyTracker = trackEnemies();
        StartCoroutine(enemyTracker);

        // On each uncleared entry, one random enemy from allEnemies gets an ammo spawner added.
        if (!IsClear)
        {
            if (allEnemies.Count > 0)
            {
                int rand = Random.Range(0, allEnemies.Count);

                GameObject enemyObj = allEnemies[rand].gameObject;

                AddCollectableSpawner(enemyObj);
            }
        }


    }

    /// <summary>
    /// Checks once per second while the room is entered and not cleared. Only entries that still
    /// exist and report isDead are counted, and the total is compared with both list sizes, so a
    /// room with no enemies clears on the first check, since 0 equals 0.
    /// </summary>
    private IEnumerator trackEnemies()
    {
        while (entered && !cleared)
        {
            int numDead = 0;
            foreach (Enemy enemy in enemies)
            {
                if (enemy != null && enemy.isDead)
                {
                    numDead++;
                }
            }

            foreach (EnemyNew enemy in enemiesNew)
            {
                if (enemy != null && enemy.isDead)
                {
                    numDead++;
                }
            }

            if (numDead == (enemies.Count + enemiesNew.Count))
            {
                // clearRoom raises roomClearEvent before setting cleared, so listeners still read
                // IsClear as false; the loop then ends because cleared is true.
                clearRoom();
                openRoom();
            }

            yield return new WaitForSeconds(1.0f);
        }
        enemyTracker = null;
    }

    private bool IsBossNotDead()
    {
        if (!MegaBro.isInitialized)
            return true;

        return !MegaBro.instance.isDead;
    }
    private void clearRoom()
    {
        if (roomClearEvent != null)
            roomClearEvent();

        cleared = true;
    }

    /// <summary>
    /// Room.init clears this list first, so doors added before that call are dropped.
    /// </summary>
    public void AddDoor(Door door)
    {
        doors.Add(door);
    }

    public bool IsClear
    {
        get
        {
            return cleared;
        }
    }

}

/// <summary>
/// Parses a text layout, one line per z row and one character per x cell. size.x comes from the
/// first line only and size.z from the count of non-empty lines; empty text leaves size zero and no
/// cells.
/// </summary>
public class RoomTemplate
{
    public Vector3 size;
    List<RoomTemplateObj> roomStructure = new List<RoomTemplateObj>();

    public RoomTemplate(string textInfo)
    {
        string[] splitText = textInfo.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        if (splitText.Length == 0)
        {
            return;
        }
        size.z = splitText.Length;

        size.x = splitText[0].Length;

        for (int i = 0; i < splitText.Length; i++)
        {
            string line = splitText[i];

            for (int j = 0; j < line.Length; j++)
            {
                RoomTemplateObj newRoomObj = new RoomTemplateObj(line[j], j, i);
                roomStructure.Add(newRoomObj);
            }
        }
    }

    /// <summary>
    /// Linear search comparing x and z exactly; returns null when no cell matches, for example a
    /// position outside the layout or with a fraction.
    /// </summary>
    public RoomTemplateObj getRoomTemplateObj(Vector3 localRoomPos)
    {
        foreach (RoomTemplateObj roomObjF in roomStructure)
        {
            if (roomObjF.localPos.x.Equals(localRoomPos.x) && roomObjF.localPos.z.Equals(localRoomPos.z))
            {
                return roomObjF;
            }
        }

        return null;
    }
}

/// <summary>
/// One template cell. Letters map to types case-sensitively, so 'v' is topside, while 'V' and any
/// other character, space included, give none.
/// </summary>
public class RoomTemplateObj
{
    public Vector3 localPos;
    public RoomObjType type;

    public RoomTemplateObj(char letterType, int posX, int posZ)
    {
        localPos.x = posX;
        localPos.z = posZ;

        if (letterType == 'X')
        {
            type = RoomObjType.wall;
        }
        else if (letterType == 'E')
        {
            type = RoomObjType.enemy;
        }
        else if (letterType == 'D')
        {
            type = RoomObjType.door;
        }
        else if (letterType == 'O')
        {
            type = RoomObjType.cornerwall;
        }
        else if (letterType == 'v')
        {
            type = RoomObjType.topside;
        }
        else if (letterType == '>')
        {
            type = RoomObjType.leftside;
        }
        else if (letterType == '^')
        {
            type = RoomObjType.bottomside;
        }
        else if (letterType == '<')
        {
            type = RoomObjType.rightside;
        }
        else if (letterType == 'R')
        {
            type = RoomObjType.rock;
        }
        else if (letterType == 'H')
        {
            type = RoomObjType.innerwall;
        }
        else if (letterType == 'Z')
        {
            type = RoomObjType.innercornerwall;
        }
        else
        {
            type = RoomObjType.none;
        }
    }
}

/// <summary>
/// Base for spawned room objects. Awake makes any Rigidbody kinematic and disables all listed
/// colliders, except in the 05 Enemies scene, where colliders stay as they are; activate turns both
/// back on. An empty cols array is only logged.
/// </summary>
public class RoomObj : MonoBehaviour
{
    public event System.Action activeEvent;
    public RoomObjType type;
    public Collider[] cols;
    private Room ownerRoom;
    private Rigidbody rb;

    protected virtual void Awake()
    {
        if (cols.Length == 0)
        {
            Debug.LogError("there is no colliders on object (" + gameObject.name + "). did you forget to add it to the array?");
        }

        rb = GetComponent<Rigidbody>();
        if (rb != null)
        {
            rb.isKinematic = true;
        }

        if (SceneManager.GetActiveScene().name == "05 Enemies")
        {
            return;
        }

        foreach (Collider col in cols)
        {
            col.enabled = false;
        }
    }

    /// <summary>
    /// Parents to the room while keeping the world position; a null room leaves the object
    /// unparented and OwnerRoom null.
    /// </summary>
    public virtual void init(Room _ownerRoom, LevelSetting setting)
    {
        ownerRoom = _ownerRoom;

        if (ownerRoom != null)
        {
            transform.SetParent(ownerRoom.transform);
        }
    }

    /// <summary>
    /// Called when the player is in the room. (make it active in the scene)
    /// </summary>
    public void activate()
    {
        // activeEvent listeners run before colliders and physics are switched on.
        if (activeEvent != null)
        {
            activeEvent();
        }

        if (cols.Length == 0)
        {
            Debug.LogError("there is no colliders on object (" + gameObject.name + "). did you forget to add it to the array?");
        }

        if (rb != null)
        {
            rb.isKinematic = false;
        }

        foreach (Collider col in cols)
        {
            col.enabled = true;
        }
    }

    public Room OwnerRoom
    {
        get
        {
            return ownerRoom;
        }
    }

}
