/*
 * Stores one item's rent as a JSON record under its own PlayerPrefs key and caches the decoded
 * start time, period and active flag in memory. Reads load lazily on first use. Load re-reads the
 * record, deletes it once the period has fully passed, and marks the entry empty. RentManager is
 * the base that type-specific managers override, and RentData is the serialized form written by
 * SetRentStartTime.
 */
using System;
using UnityEngine;

[Serializable]
public class RentInfo
{
    #region Values
    //-------------------------------------------------------------------------

    public string prefsKey;

    public DateTime startRentTime { get; private set; }
    public TimePeriodTime rentPeriod { get; private set; }

    /// <summary>
    /// Cached result of the last Load or SetRentStartTime; only meaningful while isLoaded is true.
    /// </summary>
    bool _isRentNow = false;
    bool isLoaded = false;



    public bool isRentNow
    {
        get
        {
            return IsRentNow();
        }
    }



    bool isNotLoaded
    {
        get
        {
            return isLoaded == false;
        }
    }



    //-------------------------------------------------------------------------
    #endregion
    #region Methods



    bool IsRentNow()
    {
        // Loads once; afterwards the cached flag is returned even if the rent has since run out.
        if (isNotLoaded)
            Load();

        return _isRentNow;
    }


    /// <summary>
    /// Loads information about this bullet from game's saved data.
    /// </summary>
    public void Load()
    {
        // A missing key means no rent, and the entry is already marked empty when this returns
        // true.
        if (CheckAndSetupIfEmptyInfo()) return;

        var savedData = PlayerPrefs.GetString(prefsKey);
        var data = JsonUtility.FromJson(savedData, typeof(RentData)) as RentData;

        // An expired record is deleted and the entry marked empty; startRentTime and rentPeriod
        // keep whatever values they held before.
        if (IsRentRelevant(DateTime.Parse(data.startRentTime), data.rentPeriod) == false)
        {
            Clear();
            LoadedEmptyInfo();
            return;
        }

        startRentTime = DateTime.Parse(data.startRentTime);
        rentPeriod = data.rentPeriod;

        isLoaded = true;
        _isRentNow = true;
    }



    /// <summary>
    /// Checks and setups if there is no rent information for bullet.
    /// </summary>
    /// <returns>Return true if there is no information about bullet rent at the moment.</returns>
    bool CheckAndSetupIfEmptyInfo()
    {
        //if there is no rent information -> bullet is not rented now -> setup empty rent info and return
        if (PlayerPrefs.HasKey(prefsKey) == false)
        {
            LoadedEmptyInfo();
            return true;
        }

        return false;
    }



    void LoadedEmptyInfo()
    {
        isLoaded = true;
        _isRentNow = false;
    }


    
    bool IsRentRelevant(DateTime startRent, TimePeriodTime rentTime)
    {
        DateTime now = DateTime.Now;

        int rentLength = ScrOb_DailyReward.ConvertToSeconds(rentTime);
        double rentSecondsPassed = (now - startRent).TotalSeconds;

        // A 3600-second rent started exactly 3600 seconds ago counts as expired, because the
        // comparison includes equality.
        if (rentSecondsPassed >= rentLength)
            return false;

        return true;
    }



    public void Clear()
    {
        PlayerPrefs.DeleteKey(prefsKey);
    }



    public DateTime GetRentStartTime()
    {
        if (isNotLoaded)
            Load();

        return startRentTime;
    }



    public void SetRentStartTime(DateTime dateTime, TimePeriodTime period)
    {
        _isRentNow = true;
        isLoaded = true;
        startRentTime = dateTime;
        rentPeriod = period;

        RentData data = new RentData();
        // Stored as text because JsonUtility does not serialize DateTime; Load turns it back into
        // a DateTime with DateTime.Parse.
        data.startRentTime = dateTime.ToString();
        data.rentPeriod = period;

        string json = JsonUtility.ToJson(data);
        PlayerPrefs.SetString(prefsKey, json);
    }



    //-------------------------------------------------------------------------
    #endregion
}

//-------------------------------------------------------------------------
#region Class






public class RentManager : MonoBehaviour
{
    public bool isDebug;
    
    /// <summary>
    /// Forces a fresh load of each entry, which also deletes expired records.
    /// </summary>
    public void ReloadInfo(RentInfo[] rentedItems)
    {
        foreach (RentInfo info in rentedItems)
        {
            info.Load();
        }
    }

    /// <summary>
    /// The defaults do nothing: Rent is a no-op, time left is 0 and IsRented is false, so
    /// subclasses override only the overloads for their item kind.
    /// </summary>
    public virtual void Rent(BulletType bulletType, TimePeriodTime timePeriod) { }
    public virtual void Rent(WeaponSkinType weaponType, TimePeriodTime timePeriod) { }
    public virtual void Rent(CharacterSkinType skinType, TimePeriodTime timePeriod) { }

    public virtual int GetRentTimeLeft(BulletType bulletType) { return 0; }
    public virtual int GetRentTimeLeft(WeaponSkinType weaponType) { return 0; }
    public virtual int GetRentTimeLeft(CharacterSkinType skinType) { return 0; }

    public virtual bool IsRented(BulletType bulletType) { return false; }
    public virtual bool IsRented(WeaponSkinType weaponType) { return false; }
    public virtual bool IsRented(CharacterSkinType skinType) { return false; }

    public virtual void Reset() { }
}

//-------------------------------------------------------------------------
#endregion
#region Data



[Serializable]
public class RentData
{
    public string startRentTime;
    public TimePeriodTime rentPeriod;
}



//-------------------------------------------------------------------------
#endregion
