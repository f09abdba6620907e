/*
 * Tracks the player's boosters: lives and armor counts, magnet-range and speed multipliers that
 * persist in PlayerPrefs, plus clothes booster flags that last only for the session. The first
 * instance becomes a static singleton, loads saved values when enabled and survives scene loads.
 * Pickups call GetRandomType to choose a booster that is not yet maxed, then ApplyBooster raises
 * the stat and saves. Lives and armor changes are pushed to Control, and magnet changes raise
 * OnMagnetRangeChanged. Clothes boosters are exclusive: ApplyClothesBooster clears every flag
 * before setting one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class BoosterProperties
{
	public BoosterType type;
	public Sprite icon;
}

public class BoosterManager : MonoBehaviour
{
	public static BoosterManager instance;
	/// <summary>
	/// The optional parameter defaults to 1f, and every raise in this class passes no argument;
	/// listeners find the new value in magnetRangeMultiple.
	/// </summary>
	public delegate void MagnetRangeChanged (float newRadiusMultiple = 1f);
	public static event MagnetRangeChanged OnMagnetRangeChanged;

	[Space(6)]
	public BoosterProperties[] boosterProps;
	/// <summary>
	/// Booster type passed to the last GetRandomType call; GenerateAvailableBoostersList leaves it
	/// out, so the same type is not offered twice in a row.
	/// </summary>
	BoosterType lastBusterType;

	string prefsKeyLifes = "AVAILABLE_LIFES";
	string prefsKeyArmor = "AVAILABLE_ARMOR";
    string prefsKeyMagnerRange = "MAGNET_RANGE";
    string prefsKeySpeed = "SPEED";

    public static int availableLifes { get; private set; }
	public int defLifes = 5;
    [Tooltip("На какое число максимально может увеличться количество жизней, при использовании бустеров.")]
    public int maxDifferenceLifeBuster = 5;
    /// <summary>
    /// Upper bound for lives; with the defaults it is 5 + 5 = 10. It reads the singleton, so it
    /// must not be used before Awake has set instance.
    /// </summary>
    public static int maxLifes { 
		get {
			return instance.defLifes + instance.maxDifferenceLifeBuster;
		} 
	}
    public static int availableArmor { get; private set; }
    [Space(6)]
	public int defArmor = 5;
    [Tooltip("На какое число максимально может увеличться количество брони, при использовании бустеров.")]
    public int maxDifferenceArmorBuster = 5;
    public static int maxArmor
    {
        get
        {
            return instance.defArmor + instance.maxDifferenceArmorBuster;
        }
    }
    [Space(6)]

    [Range(1, 2)]
    public float maxDifferenceMagnetRange = 2;
	public float increaseStepMagnetRange = 0.25f;
	public static float magnetRangeMultiple { get; private set; }
    [Space(6)]
    [Range(1, 1.5f)]
    public float maxDifferenceSpeed = 1.5f;
    public float increaseStepSpeed = 0.25f;
    public static float speedMultiple { get; private set; }

    public static bool clothes_moneyBooster { get; private set; }
    public static bool clothes_healthBooster { get; private set; }
    public static bool clothes_armorBooster { get; private set; }
    public static bool clothes_bulletBooster { get; private set; }
    public static bool clothes_magnetRangeBooster { get; private set; }
    public static bool clothes_speedBooster { get; private set; }
    public static bool clothes_nkBooster { get; private set; }

    #region Unity Events:

    void Awake()
    {
        // A second copy removes only this component, and its OnEnable/OnDisable exit early because
        // instance is not this.
        if (instance != null)
        {
            Destroy(this);
            return;
        }

        instance = this;
    }

    void OnEnable()
    {
        if (instance != this)
            return;

        Load();
        DontDestroyOnLoad(gameObject);
    }

    void OnDisable()
    {
        if (instance != this)
            return;

        instance = null;
    }

    #endregion

    /// <summary>
    /// Writes the default into PlayerPrefs before reading whenever a key is missing, so each value
    /// is stored from the first run: lives and armor start at their defaults, the multipliers at 1.
    /// </summary>
    void Load()
    {
        if (!PlayerPrefs.HasKey(prefsKeyLifes))
            PlayerPrefs.SetInt(prefsKeyLifes, defLifes);
        availableLifes = PlayerPrefs.GetInt(prefsKeyLifes);

        if (!PlayerPrefs.HasKey(prefsKeyArmor))
            PlayerPrefs.SetInt(prefsKeyArmor, defArmor);
        availableArmor = PlayerPrefs.GetInt(prefsKeyArmor);

        if (!PlayerPrefs.HasKey(prefsKeyMagnerRange))
            PlayerPrefs.SetFloat(prefsKeyMagnerRange, 1f);
        magnetRangeMultiple = PlayerPrefs.GetFloat(prefsKeyMagnerRange);

        if (!PlayerPrefs.HasKey(prefsKeySpeed))
            PlayerPrefs.SetFloat(prefsKeySpeed, 1f);
        speedMultiple = PlayerPrefs.GetFloat(prefsKeySpeed);
    }

    void Save()
    {
        PlayerPrefs.SetInt(prefsKeyLifes, availableLifes);
        PlayerPrefs.SetInt(prefsKeyArmor, availableArmor);
        PlayerPrefs.SetFloat(prefsKeyMagnerRange, magnetRangeMultiple);
        PlayerPrefs.SetFloat(prefsKeySpeed, speedMultiple);
    }

    #region Public Methods:

    public void IncreaseLifes()
    {
        // Same cap as maxLifes; at 10 of 10 lives the call returns without touching Control.
        if (availableLifes >= defLifes + maxDifferenceLifeBuster)
            return;

        availableLifes++;
        Control.instance.RepairLife(availableLifes);
    }

    public void IncreaseArmor()
    {
        if (availableArmor >= defArmor + maxDifferenceArmorBuster)
            return;

        availableArmor++;
        Control.instance.RepairArmor(availableArmor);
    }

    public void IncreaseSpeed()
    {
        // Starting at 1 with step 0.25, calls give 1.25 and then 1.5, after which the 1.5 cap
        // stops further growth. The check runs before the add, so a step that does not divide
        // evenly can end above the cap.
        if (speedMultiple >= maxDifferenceSpeed)
            return;

        speedMultiple += increaseStepSpeed;
    }

    public void IncreaseMagnetRange()
    {
        // With the defaults the multiplier goes 1, 1.25, 1.5, 1.75, 2 and then stops changing.
        if (magnetRangeMultiple >= maxDifferenceMagnetRange)
            return;

        magnetRangeMultiple += increaseStepMagnetRange;

        if (OnMagnetRangeChanged != null)
            OnMagnetRangeChanged();
    }

    public void IncreaseMagnetRangeByGun(float multiple)
    {
        // Scales the last saved multiplier, not the current one, so repeated calls do not
        // compound: saved 1.25 with multiple 2 gives 2.5, clamped to 2. The result is not saved
        // here.
        magnetRangeMultiple = PlayerPrefs.GetFloat(prefsKeyMagnerRange) * multiple;
        magnetRangeMultiple = Mathf.Min(maxDifferenceMagnetRange, magnetRangeMultiple);

        if (OnMagnetRangeChanged != null)
            OnMagnetRangeChanged();
    }

    [ContextMenu("Reset all busters.")]
    public void Reset()
    {
        availableLifes = defLifes;
        availableArmor = defArmor;
        speedMultiple = 1f;
        magnetRangeMultiple = 1f;

        if (OnMagnetRangeChanged != null)
            OnMagnetRangeChanged();

        Save();
    }

    /// <summary>
    /// Stores the caller's last booster so the list built next excludes it; returns None when every
    /// type is excluded or maxed.
    /// </summary>
    public BoosterType GetRandomType(BoosterType lastBooster = BoosterType.None)
    {
        lastBusterType = lastBooster;
        List<BoosterType> available = GenerateAvailableBoostersList();

        if (available.Count < 1)
            return BoosterType.None;

        int index = Random.Range(0, available.Count);
        return available[index];
    }

    public Sprite GetBoosterIcon(BoosterType bType)
    {
        // Linear search returning the first matching entry's icon, or null when no entry has that
        // type.
        for (int i = 0; i < boosterProps.Length; i++)
        {
            if (boosterProps[i].type == bType)
                return boosterProps[i].icon;
        }

        return null;
    }

    #endregion

    List<BoosterType> GenerateAvailableBoostersList()
    {
        // Enum.GetValues returns the values in order of their underlying numbers; the loop starts
        // at index 1, so the lowest value is never offered.
        BoosterType[] types = System.Enum.GetValues(typeof(BoosterType)) as BoosterType[];
        List<BoosterType> list = new List<BoosterType>();

        for (int i = 1; i < types.Length; i++)
        {
            BoosterType t = types[i];

            if (t == lastBusterType)
                continue;
            // Types whose stat has hit its cap are skipped, matching the early returns in the
            // Increase methods.
            if (t == BoosterType.Armor && availableArmor >= defArmor + maxDifferenceArmorBuster)
                continue;
            if (t == BoosterType.Health && availableLifes >= defLifes + maxDifferenceLifeBuster)
                continue;
            if (t == BoosterType.MagnetRange && magnetRangeMultiple >= maxDifferenceMagnetRange)
                continue;
            if (t == BoosterType.Speed && speedMultiple >= maxDifferenceSpeed)
                continue;

            list.Add(t);
        }

        return list;
    }

    public void ApplyBooster(BoosterType bType)
    {
        switch (bType)
        {
            case BoosterType.Armor:
                IncreaseArmor();
                break;
            case BoosterType.Health:
                IncreaseLifes();
                break;
            case BoosterType.MagnetRange:
                IncreaseMagnetRange();
                break;
            case BoosterType.Speed:
                IncreaseSpeed();
                break;
        }

        // Saves on every call, including for types the switch does not handle.
        Save();
    }

    public void ResetClothesBoosters()
    {
        clothes_moneyBooster = false;
        clothes_healthBooster = false;
        clothes_armorBooster = false;
        clothes_bulletBooster = false;
        clothes_magnetRangeBooster = false;
        clothes_nkBooster = false;
        clothes_speedBooster = false;

        // Outside the scene named "game", Control is told to reset lives so the cleared flags take
        // effect.
        if (!SceneManager.GetActiveScene().name.Equals("game"))
            Control.ResetLifes();

        MagnetBulletZone.instance.UpdateRadius(1f);
    }

    public void ApplyClothesBooster(ClothesBoosterType type)
    {
        // Clearing first keeps at most one clothes flag set at a time.
        ResetClothesBoosters();

        switch (type)
        {
            case ClothesBoosterType.Armor:
                clothes_armorBooster = true;
                // Called again once the new flag is set, so the reset runs with it in place; the
                // call inside ResetClothesBoosters ran with all flags cleared.
                if (!SceneManager.GetActiveScene().name.Equals("game"))
                    Control.ResetLifes();
                break;
            case ClothesBoosterType.Health:
                clothes_healthBooster = true;
                if (!SceneManager.GetActiveScene().name.Equals("game"))
                    Control.ResetLifes();
                break;
            case ClothesBoosterType.Money:
                clothes_moneyBooster = true;
                break;
            case ClothesBoosterType.Bullets:
                clothes_bulletBooster = true;
                break;
            case ClothesBoosterType.MagnetRange:
                clothes_magnetRangeBooster = true;
                MagnetBulletZone.instance.UpdateRadius(1f);
                break;
            case ClothesBoosterType.NK:
                clothes_nkBooster = true;
                break;
            case ClothesBoosterType.Speed:
                clothes_speedBooster = true;
                break;
        }

        Debug.Log("Booster applied: " + type);
    }

    public static int GetMaxLifes()
    {
        int lifes = availableLifes;

        // A clothes health booster adds one life, still capped at maxLifes: 10 available with a
        // cap of 10 stays 10, while 7 becomes 8.
        if (clothes_healthBooster)
            return Mathf.Min(lifes + 1, maxLifes);

        return lifes;
    }

    public static int GetMaxArmor()
    {
        int armor = availableArmor;

        if (clothes_armorBooster)
            return Mathf.Min(armor + 1, maxArmor);

        return armor;
    }
}
