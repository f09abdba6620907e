/*
 * Tracks timed rentals of character skins, with one SkinRentInfo per skin in the serialized
 * rentedSkins array and each rent saved by RentInfo. Rent skips owned and default skins outright.
 * Otherwise it reloads every entry so expired ones are cleared, records the current time on the
 * matching entry and switches the character to that skin. GetRentTimeLeft reloads the entry before
 * reading, while IsRented uses the cached state.
 */
using System;
using UnityEngine;

public class SkinRentManager : RentManager
{
    public static SkinRentManager instance;
    public SkinRentInfo[] rentedSkins;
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



    public override void Rent(CharacterSkinType skinType, TimePeriodTime timePeriod)
    {
        // Unlike bullets, an owned skin is not switched to here; the call just returns.
        if (IsSkinPurchased(skinType)) return;
        if (IsSkinDefault(skinType)) return;

        ReloadInfo(rentedSkins);

        var info = FindSkinInfo(skinType);
        if (info == null) return;

        // Renting an already rented skin restarts its period from now.
        info.SetRentStartTime(DateTime.Now, timePeriod);

        SkinManager_Character.instance.Switch(skinType);

        Logger.Log(isDebug, "skin " + skinType + " was rented on period: " + timePeriod);
    }



    bool IsSkinPurchased(CharacterSkinType skinType)
    {
        return ShopBase.instance.IsClothesPurchased(skinType);
    }



    bool IsSkinDefault(CharacterSkinType skinType)
    {
        if (skinType == CharacterSkinType.Default) return true;

        return false;
    }



    /// <summary>
    /// Returns the first matching entry, or null without logging when none is configured.
    /// </summary>
    SkinRentInfo FindSkinInfo(CharacterSkinType skinType)
    {
        foreach (var info in rentedSkins)
        {
            if (info.skinType == skinType)
                return info;
        }

        return null;
    }



    public override int GetRentTimeLeft(CharacterSkinType skinType)
    {
        var info = FindSkinInfo(skinType);
        if (info == null) return 0;

        info.Load();

        if (IsNotRentNow(info)) return 0;

        return GetSecondsLeftFromInfo(info);
    }



    bool IsNotRentNow(SkinRentManager.SkinRentInfo rentInfo)
    {
        return rentInfo.isRentNow == false;
    }



    /// <summary>
    /// A 3600-second period started 100.9 seconds ago leaves 3500, since elapsed seconds are
    /// truncated.
    /// </summary>
    int GetSecondsLeftFromInfo(SkinRentManager.SkinRentInfo info)
    {
        DateTime now = DateTime.Now;
        DateTime startRentTime = info.GetRentStartTime();
        TimeSpan diff = now - startRentTime;
        int rentLength = ScrOb_DailyReward.ConvertToSeconds(info.rentPeriod);

        return rentLength - (int)(diff.TotalSeconds);
    }



    public override bool IsRented(CharacterSkinType skinType)
    {
        var info = FindSkinInfo(skinType);
        if (info == null) return false;

        return info.isRentNow;
    }



    /// <summary>
    /// Only saved records are deleted; cached in-memory state stays until the next Load.
    /// </summary>
    public override void Reset()
    {
        if (rentedSkins == null) return;
        foreach (var rentedItem in rentedSkins)
        {
            rentedItem.Clear();
        }
    }



    //-------------------------------------------------------------------------
    #endregion
    #region Info



    [Serializable]
    public class SkinRentInfo : RentInfo
    {
        public CharacterSkinType skinType;
    }



    //-------------------------------------------------------------------------
    #endregion
}
