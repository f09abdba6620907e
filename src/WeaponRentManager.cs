/*
 * Tracks time-limited weapon rentals over a serialized array with one entry per weapon type. Rent
 * skips weapons that are purchased or default, reloads the stored info, stamps the start time and
 * switches the equipped weapon skin. The queries find the entry by type and report rent state or
 * seconds left, and Reset clears every entry.
 */
using UnityEngine;
using System;

public class WeaponRentManager : RentManager
{
    /// <summary>
    /// Awake overwrites this, so it points to the latest instance.
    /// </summary>
    public static WeaponRentManager instance = null;

    [Serializable]
    public class WeaponRentInfo : RentInfo
    {
        public WeaponSkinType weaponType;
    }

    public WeaponRentInfo[] rentedWeapons;

    #region INIT:
    void Awake()
	{
		CreateSingleton();
	}

	void CreateSingleton()
	{
        instance = this;
	}
	#endregion

	public override void Rent(WeaponSkinType weaponType, TimePeriodTime timePeriod)
	{
        if (IsWeaponPurchased(weaponType))
        {
            return;
        }

		if (IsWeaponDefault(weaponType)) 
        {
			return;
		}

		// Stored rent data is reloaded before the entry is looked up.
		ReloadInfo(rentedWeapons);

		WeaponRentInfo info = FindWeaponInfo(weaponType);
		// An unknown type starts no rent and switches no skin.
		if (info == null)
		{
			return;
		}

		info.SetRentStartTime(DateTime.Now, timePeriod);

        Quasatec.SkinManager_Weapon.instance.Switch(weaponType);

        Logger.Log(isDebug, "weapon " + weaponType + " was rented on period: " + timePeriod);
    }

    private bool IsWeaponPurchased(WeaponSkinType weaponType)
    {
        return ShopBase.instance.IsWeaponPurchased(weaponType);
    }

    private bool IsWeaponDefault(WeaponSkinType weaponType)
    {
        return weaponType == WeaponSkinType.DefaultDoubleBarrel;
    }

    WeaponRentInfo FindWeaponInfo(WeaponSkinType weaponType)
    {
        // Linear search in which the first entry with a matching type wins.
        for (int i = 0; i < rentedWeapons.Length; i++)
        {
            WeaponRentInfo info  = rentedWeapons[i];
            if (info.weaponType == weaponType)
            {
                return info;
            }
        }

        Debug.Log("Can not find rent weapon of type: " + weaponType);

        return null;
    }

    public override int GetRentTimeLeft(WeaponSkinType weaponType)
    {
        WeaponRentInfo rentInfo = FindWeaponInfo(weaponType);
        if (rentInfo == null) 
        {
            return 0;
        }

        // Loads stored state before isRentNow is read.
        rentInfo.Load();

        if ( IsNotRentNow(rentInfo) )
        {
            return 0;
        }

        int secondsLeft = GetSecondsLeftFromInfo(rentInfo);

        return secondsLeft;
    }

    private bool IsNotRentNow(WeaponRentInfo rentInfo)
    {
        return !rentInfo.isRentNow;
    }

    private int GetSecondsLeftFromInfo(WeaponRentInfo info)
    {
        DateTime now = DateTime.Now;
        DateTime startTime = info.GetRentStartTime();

        TimeSpan ts = now - startTime;

        int rentPeriodTotalSeconds = ScrOb_DailyReward.ConvertToSeconds(info.rentPeriod);
        // E.g. a period that converts to 3600 seconds, started 1000.7 seconds ago, gives 3600 -
        // 1000 = 2600, since elapsed time is truncated. The result is negative once the period has
        // passed while isRentNow is still set.
        int secondsLeft = rentPeriodTotalSeconds - (int)ts.TotalSeconds;

        return secondsLeft;
    }

    public override bool IsRented(WeaponSkinType weaponType)
    {
        // Unlike GetRentTimeLeft, this does not call Load first and reads isRentNow as it is held
        // in memory.
        WeaponRentInfo info = FindWeaponInfo(weaponType);

        if (info == null)
        {
            return false;
        }

        return info.isRentNow;
    }

    public override void Reset()
    {
        // A null array is skipped.
        if (this.rentedWeapons == null)
        {
            return;
        }

        foreach (var rentWeapon in this.rentedWeapons)
        {
            rentWeapon.Clear();
        }
    }
}
