/*
 * Each frame, while a level floor exists, shows the current room name after the prefix "Room: ".
 */
using UnityEngine;
using UnityEngine.UI;
public class CurrRoomShower : MonoBehaviour {

    public Text currRoomText;

	void Update () {
        if (LevelFloor.inst != null)
        {
            currRoomText.text = "Room: " + Room.currRoomName;
        }
	}
}
