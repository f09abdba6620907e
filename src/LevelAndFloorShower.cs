/*
 * Shows the current level and floor numbers every frame. If no level config manager exists at
 * start, it disables and removes itself so Update never reads a missing instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelAndFloorShower : MonoBehaviour {

    public Text levelText;
    public Text levelFloorText;

    void Start()
    {
        if(LevelConfigMan.instance == null)
        {
            enabled = false;
            Destroy(this);
        }
    }

    void Update()
    {
        levelText.text = "Level: " + LevelConfigMan.instance.getLevel().ToString();
        levelFloorText.text = "Floor: " + LevelConfigMan.instance.getLevelFloor().ToString();
    }
}
