/*
 * Each frame, while a level floor exists, writes its cleared percentage with two decimals, so 42.5
 * is shown as 42.50.
 */
using UnityEngine;
using UnityEngine.UI;
public class ClearedRoomsShower : MonoBehaviour {

    public Text clearedRoomsText;

	void Update () {
        if(LevelFloor.inst != null)
        {
            clearedRoomsText.text = LevelFloor.inst.getClearedPercentAmount().ToString("0.00");
        }
	}
}
