/*
 * Sets up a room-testing scene at start-up. It collects every object tagged Room and picks the
 * first one active in the hierarchy. It initializes that room at the origin with the test level
 * config and floor, stops its physics simulation and activates it, then spawns the character and
 * starts input. The static instance lets other code read the test config through getCurrentConfig.
 */
using UnityEngine;
using System.Collections;

public class RoomTester : MonoBehaviour {

    public static RoomTester instance;

    public LevelScrObj testLevelConfig;

	public Control characterInst;

    public int floor = 0;

    //PRIVATE

    private GameObject[] roomsGOs;

    private Room[] rooms;

    private Control createdChar;

    void Awake() {
		instance = this;
	}

    IEnumerator Start() {
        roomsGOs = GameObject.FindGameObjectsWithTag("Room");

        if (roomsGOs.Length == 0) {
            Debug.Log("no object with tag Room were found on the scene");
            yield break;
        }

        rooms = new Room[roomsGOs.Length];

        for (int i = 0; i < roomsGOs.Length; i++) {
            rooms[i] = roomsGOs[i].GetComponent<Room>();
        }

        // Stays 0 when no room is active, so the first room found is used even if it is inactive.
        int firstActiveInHierarchyRoomIndex = 0;

        for (int i = 0; i < rooms.Length; i++)
        {
            if (rooms[i].gameObject.activeInHierarchy)
            {
                firstActiveInHierarchyRoomIndex = i;
                break;
            }
        }


        rooms[firstActiveInHierarchyRoomIndex].init(Vector3.zero, 0, testLevelConfig, floor);
        rooms[firstActiveInHierarchyRoomIndex].stopPhysicsSim();
        rooms[firstActiveInHierarchyRoomIndex].activate();

        // A room with a test character position spawns the player at that offset from the room;
        // any other room spawns it half a unit above the room origin.
        Vector3 playerSpawnPos = rooms[firstActiveInHierarchyRoomIndex].HasRoomPos ? rooms[firstActiveInHierarchyRoomIndex].transform.position + rooms[firstActiveInHierarchyRoomIndex].TestCharPos : rooms[firstActiveInHierarchyRoomIndex].transform.position + Vector3.up * 0.5f;
        
        // spawn player
        createdChar = Instantiate(characterInst, playerSpawnPos, Quaternion.identity);

        InputControl.instance.Start();


        yield break;


    }



    public LevelScrObj getCurrentConfig()
    {
        return testLevelConfig;
    }

}
