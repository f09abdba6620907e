/*
 * One daily reward pack. It grants at most one item reward, checked in the order bullet, weapon
 * skin, character skin, and pays kmfReward in money instead when no item is enabled or the chosen
 * item cannot be given.
 */
using UnityEngine;

using DailyRewardNamespace;
using ZenroTia;

[CreateAssetMenu(fileName = "DailyReward", menuName = "ScrObjects/DailyReward")]
public class ScrOb_DailyReward : ScriptableObject
{
    public int kmfReward;
    public bool includeBullet;
    public DailyRewardBullet bulletReward;
    public bool includeGunSkin;
    public DailyRewardWeapon weaponReward;
    public bool includeCharacterSkin;
    public DailyRewardClothes skinReward;

    /// <summary>
    /// Rent periods in seconds. _12Hours is 43200, _3Days is 259200, and any other value gives 0.
    /// </summary>
    public static int ConvertToSeconds(TimePeriodTime time)
    {
        switch(time)
        {
            case TimePeriodTime._12Hours: return 60 * 60 * 12;
            case TimePeriodTime._3Days: return 60 * 60 * 24 * 3;
            default: return 0;
        }
    }


    /// <summary>
    /// The first enabled flag wins, so a pack with several flags set still grants only one item.
    /// </summary>
    public void ApplyReward()
    {
        if(includeBullet)
        {
            TryReward(bulletReward);
            return;
        }
        if (includeGunSkin)
        {
            TryReward(weaponReward);
            return;
        }
        if (includeCharacterSkin)
        {
            TryReward(skinReward);
            return;
        }

        ApplyMoneyReward();
    }
    /// <summary>
    /// Money is the fallback whenever the item reports it cannot be rewarded, so every pack grants
    /// something.
    /// </summary>
    private void TryReward(DailyReward dailyReward)
    {
        if (dailyReward.CanReward())
        {
            dailyReward.Apply();
            return;
        }

        ApplyMoneyReward();
    }
    private void ApplyMoneyReward()
    {
        Bank.instance.AddMainCurrency(kmfReward);
    }
}
