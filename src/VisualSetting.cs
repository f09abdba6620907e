/*
 * Keeps per-theme material arrays for walls, floors and inner walls, set in the Inspector, and
 * hands the right array to callers by level setting. The static instance is set in Awake, so it is
 * only valid after this component has awoken; if several exist, the last one to awake wins.
 */
using UnityEngine;

public class VisualSetting : MonoBehaviour {

    #region singleton
    public static VisualSetting instance;
    #endregion


    [Header("Walls")]
    public Material[] labWallMaterials;

    public Material[] libraryWallMaterials;
    public Material[] sewerageWallMaterials;
    public Material[] cyberWallMaterials;

    [Header("Floor")]
    public Material[] labFloorMaterials;

    public Material[] libraryFloorMaterials;
    public Material[] sewerageFloorMaterials;
    public Material[] cyberFloorMaterials;

    [Header("InnerWalls")]
    public Material[] labInnerWallMaterials;
    public Material[] libraryInnerWallMaterials;
    public Material[] sewerageInnerWallMaterials;
    public Material[] cyberInnerWallMaterials;


    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Returns the stored array itself, so changes made by a caller affect later lookups.
    /// </summary>
    public Material[] getWallMaterialsForSetting(LevelSetting setting)
    {
        if (setting.Equals(LevelSetting.laboratory))
        {
            return labWallMaterials;
        }
        else if (setting.Equals(LevelSetting.cyber))
        {
            return cyberWallMaterials;
        }
        else if (setting.Equals(LevelSetting.library))
        {
            return libraryWallMaterials;
        }
        else if (setting.Equals(LevelSetting.sewerage))
        {
            return sewerageWallMaterials;
        }
        // Any setting not matched above falls back to the laboratory materials, as do the floor
        // and inner-wall lookups below.
        return labWallMaterials;
    }

    public Material[] getFloorMaterialsForSetting(LevelSetting setting)
    {
        if (setting.Equals(LevelSetting.laboratory))
        {
            return labFloorMaterials;
        }
        else if (setting.Equals(LevelSetting.cyber))
        {
            return cyberFloorMaterials;
        }
        else if (setting.Equals(LevelSetting.library))
        {
            return libraryFloorMaterials;
        }
        else if (setting.Equals(LevelSetting.sewerage))
        {
            return sewerageFloorMaterials;
        }
        return labFloorMaterials;
    }

    public Material[] getInnerWallMaterialsForSetting(LevelSetting setting)
    {
        if (setting.Equals(LevelSetting.laboratory))
        {
            return labInnerWallMaterials;
        }
        else if (setting.Equals(LevelSetting.cyber))
        {
            return cyberInnerWallMaterials;
        }
        else if (setting.Equals(LevelSetting.library))
        {
            return libraryInnerWallMaterials;
        }
        else if (setting.Equals(LevelSetting.sewerage))
        {
            return sewerageInnerWallMaterials;
        }
        return labInnerWallMaterials;
    }
}
