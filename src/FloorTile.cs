/*
 * Holds the data and view for one floor tile in the level scheme. Setup writes the title, shows
 * the checkpoint flag and the completed checkbox, and picks the completed or not-completed sprite
 * from the same completed flag.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A value type filled by the level scheme popup and passed to Setup.
/// </summary>
public struct FloorTileInfo
{
    public bool isCompletedFloor;
    public bool isCheckPoint;
    public string title;
}

public class FloorTile : MonoBehaviour {

    public GameObject checkPointFlag;
    public GameObject checkBoxImg;

    [Space(6f)]
    public Image baseTileImg;
    public Text title;

    [Space(6f)]
    public Sprite completedFloorImg;
    public Sprite notCompletedFloorImg;
    
    public void Setup(FloorTileInfo info)
    {
        bool isCompletedFloor = info.isCompletedFloor;
        bool isCheckPoint = info.isCheckPoint;

        title.text = info.title;

        checkPointFlag.SetActive(isCheckPoint);
        checkBoxImg.SetActive(isCompletedFloor);

        SetImage(isCompletedFloor);
    }

    private void SetImage(bool isCompleted)
    {
        if (isCompleted)
        {
            baseTileImg.sprite = completedFloorImg;
            return;
        }

        baseTileImg.sprite = notCompletedFloorImg;
    }
}
