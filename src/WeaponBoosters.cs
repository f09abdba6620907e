/*
 * Holds per-weapon booster values and publishes the active auto-aim and magnet-range multipliers
 * as static properties, which other code reads without a reference to the component. The first
 * WeaponBoosters instance applies the 1x defaults in Awake. SetWeaponBooster then looks up the
 * entry for a weapon type and applies it, raising OnWeaponBoosterChanged each time.
 */
using UnityEngine;

[System.Serializable]
public struct WeaponBoosterProperties
{
    public WeaponSkinType type;
    public float autAimMultiple;
    public float magnetRangeMultiple;

    public static WeaponBoosterProperties defaultProperties
    {
        get
        {
            return GetDefault();
        }
    }

    /// <summary>
    /// A new value is built on every read, so changing a returned copy never alters the defaults.
    /// </summary>
    private static WeaponBoosterProperties GetDefault()
    {
        return new WeaponBoosterProperties
        {
            type = WeaponSkinType.DefaultDoubleBarrel,
            autAimMultiple = 1f,
            magnetRangeMultiple = 1f
        };
    }
}

public class WeaponBoosters : MonoBehaviour
{
    public static WeaponBoosters instance = null;

    public delegate void WeaponBoosterChanged();
    public static event WeaponBoosterChanged OnWeaponBoosterChanged;

    public WeaponBoosterProperties[] properties;

    [Space(8)]
    public bool isDebug;

    private BoosterManager boosterManager;

    public static float autoAimMultiple { get; private set; }
    public static float magnetRangeMultiple { get; private set; }

    void Awake()
    {
        bool success = CreateSingleton();
        if (!success)
            return;
        
        Initialize();
    }

    private bool CreateSingleton()
    {
        if (instance != null)
        {
            // Only the duplicate component is destroyed, not its GameObject. It skips
            // initialization, so the static values stay as the first instance set them.
            Destroy(this);
            return false;
        }
        
        instance = this;
        
        return true;
    }

    private void Initialize()
    {
        boosterManager = GetComponent<BoosterManager>();
        WeaponBoosterProperties defaultProps = WeaponBoosterProperties.defaultProperties;
        ApplyProperties(defaultProps);
    }

    public void SetWeaponBooster(WeaponSkinType type)
    {
        WeaponBoosterProperties props = GetPropertiesByType(type);
        ApplyProperties(props);
    }

    private WeaponBoosterProperties GetPropertiesByType(WeaponSkinType type)
    {
        // The first entry with a matching type wins; an unknown type falls back to the 1x defaults
        // rather than keeping the previous booster.
        foreach (WeaponBoosterProperties prop in properties)
        {
            if (prop.type.Equals(type))
                return prop;
        }

        return WeaponBoosterProperties.defaultProperties;
    }

    private void ApplyProperties(WeaponBoosterProperties props)
    {
        autoAimMultiple = props.autAimMultiple;
        magnetRangeMultiple = props.magnetRangeMultiple;

        NotifyAboutChanges();

        Logger.Log(isDebug, $"WeaponProperties: autiAim distance = {autoAimMultiple}, magnet range = {magnetRangeMultiple}");
    }

    private void NotifyAboutChanges()
    {
        if (OnWeaponBoosterChanged != null)
            OnWeaponBoosterChanged();
    }
}
