/*
 * Tracks timed rentals of bullet types, keeping one BulletRentInfo per type in the serialized
 * rentedBullets array and saving each rent through RentInfo. Rent first checks ownership and the
 * default type. It then reloads every entry so expired rents are cleared, stamps the matching
 * entry with the current time, and tells the bullet manager to switch to that type.
 * GetRentTimeLeft and IsRented look the entry up by type; the first reloads it before reading,
 * while the second relies on RentInfo's cached load.
 */
using System;
using UnityEngine;

public class BulletRentManager : RentManager
{
    /// <summary>
    /// Set to the most recently awakened instance; other code reaches the manager through it.
    /// </summary>
    public static BulletRentManager instance;
    public BulletRentInfo[] rentedBullets;
    //-------------------------------------------------------------------------
    #region MonoBehaviour



    void Awake()
    {
        CreateSingleton();
    }



    void CreateSingleton() //Must be called on Awake()!!!
    {
        instance = this;
    }



    #endregion
    #region RentManager
    //-------------------------------------------------------------------------



    public override void Rent(BulletType bulletType, TimePeriodTime timePeriod)
    {
        // An owned bullet is switched to without recording a rent, so no expiry is stored for it.
        if (IsBulletPurchased(bulletType))
        {
            Quasatec.BulletManager.instance.UpdateBulletsToNew(bulletType);
            return;
        }
        if (IsBulletDefault(bulletType)) return;

        // Reloading every entry deletes any expired saved rent before the new one is written.
        ReloadInfo(rentedBullets);

        var info = FindBulletInfo(bulletType);
        if (info == null) return;

        // Overwrites any running rent of this type, so renting again restarts the clock instead of
        // extending it.
        info.SetRentStartTime( DateTime.Now, timePeriod);

        Quasatec.BulletManager.instance.UpdateBulletsToNew(bulletType);

        Logger.Log(isDebug, "Bullet " + bulletType + " was rented on period: " + timePeriod);
    }



    bool IsBulletPurchased(BulletType bulletType)
    {
        return ShopBase.instance.IsBulletPurchased(bulletType);
    }



    bool IsBulletDefault(BulletType bulletType)
    {
        if (bulletType == BulletType.Base) return true;

        return false;
    }



    /// <summary>
    /// Linear search returning the first entry with a matching type; later duplicates are never
    /// reached, and a missing type is logged and yields null.
    /// </summary>
    BulletRentInfo FindBulletInfo(BulletType bulletType)
    {
        foreach (var info in rentedBullets)
        {
            if (info.bulletType == bulletType)
                return info;
        }

        Debug.Log("Can not find rent bullet of type: " + bulletType);
        return null;
    }



    public override int GetRentTimeLeft(BulletType bulletType)
    {
        var info = FindBulletInfo(bulletType);
        if (info == null) return 0;

        // Refreshes from saved data so a rent that ran out since the last load reads as not
        // rented.
        info.Load();

        if (IsNotRentNow(info)) return 0;

        return GetSecondsLeftFromInfo(info);
    }



    bool IsNotRentNow(BulletRentManager.BulletRentInfo rentInfo)
    {
        return rentInfo.isRentNow == false;
    }



    /// <summary>
    /// Subtracts whole elapsed seconds from the period length; e.g. if the period converts to 3600
    /// seconds and 600.7 seconds have passed, the cast truncates to 600 and 3000 is returned.
    /// </summary>
    int GetSecondsLeftFromInfo(BulletRentManager.BulletRentInfo info)
    {
        DateTime now = DateTime.Now;
        DateTime startRentTime = info.GetRentStartTime();
        TimeSpan diff = now - startRentTime;
        int rentLength = ScrOb_DailyReward.ConvertToSeconds(info.rentPeriod);

        return rentLength - (int)(diff.TotalSeconds);
    }



    public override bool IsRented(BulletType bulletType)
    {
        var info = FindBulletInfo(bulletType);
        if (info == null) return false;

        // Uses the cached load state, so a rent that expired after the entry was first loaded
        // still reads true until Load runs again.
        return info.isRentNow;
    }



    /// <summary>
    /// Deletes each entry's saved record; cached flags in memory are left as they were.
    /// </summary>
    public override void Reset()
    {
        if (rentedBullets == null) return;
        foreach (var rentedItem in rentedBullets)
        {
            rentedItem.Clear();
        }
    }



    //-------------------------------------------------------------------------
    #endregion
    #region Info



    [Serializable]
    public class BulletRentInfo : RentInfo
    {
        /// <summary>
        /// Key that FindBulletInfo matches against the requested type.
        /// </summary>
        public BulletType bulletType;
    }



    //-------------------------------------------------------------------------
    #endregion
}
