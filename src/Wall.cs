/*
 * A room wall that, on Awake, keeps one randomly chosen block from possibleBlocks visible and
 * hides the rest. On init it gives that block's mesh a material from the level setting's wall or
 * inner-wall list. initWall records the face chosen by Room.
 */
using System.Collections.Generic;
using UnityEngine;

public class Wall : RoomObj
{
    public List<GameObject> possibleBlocks = new List<GameObject>();

    public bool forceFirstMaterial;
    public bool innerWall;

    private RoomObjType side;
    private WallFace faceDir;
    private int blockChosen;

    public static int maskValue
    {
        get
        {
            return mask.value;
        }
    }

    /// <summary>
    /// Covers the MainWall and RicochetElement layers and is rebuilt on each read; maskValue
    /// returns its bitmask as an int.
    /// </summary>
    public static LayerMask mask
    {
        get
        {
            return LayerMask.GetMask(new string[] { "MainWall", "RicochetElement" });
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Awake runs before init, so blockChosen is set by the time the material setup below
        // indexes possibleBlocks with it.
        blockChosen = Random.Range(0, possibleBlocks.Count);

        possibleBlocks[blockChosen].SetActive(true);

        foreach (GameObject block in possibleBlocks)
        {
            if (block != possibleBlocks[blockChosen])
            {
                block.gameObject.SetActive(false);
            }
        }
    }

    public override void init(Room _ownerRoom, LevelSetting setting)
    {
        base.init(_ownerRoom, setting);

        if (innerWall)
        {
            SetupInnerWallMaterials(setting);
        }
        else
        {
            SetupWallMaterials(setting);
        }
    }

    private void SetupWallMaterials(LevelSetting setting)
    {
        Material[] mats = VisualSetting.instance.getWallMaterialsForSetting(setting);

        // forceFirstMaterial pins index 0; otherwise Random.Range with an int upper bound picks
        // any of the materials, e.g. 0 to 2 for three.
        possibleBlocks[blockChosen].GetComponentInChildren<MeshRenderer>().material = mats[forceFirstMaterial ? 0 : Random.Range(0, mats.Length)];
    }

    private void SetupInnerWallMaterials(LevelSetting setting)
    {
        Material[] mats = VisualSetting.instance.getInnerWallMaterialsForSetting(setting);

        possibleBlocks[blockChosen].GetComponentInChildren<MeshRenderer>().material = mats[forceFirstMaterial ? 0 : Random.Range(0, mats.Length)];
    }

    public void initWall(WallFace _faceDir)
    {
        faceDir =_faceDir;
    }

    public WallFace FaceDir
    {
        get
        {
            return faceDir;
        }
    }
}
