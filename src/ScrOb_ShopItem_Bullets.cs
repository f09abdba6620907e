/*
 * Bullet product. Owning or buying it switches the player's bullets to its type, and it can also
 * be rented for 12 hours for rentPrice in main currency. Rental state lives entirely in
 * BulletRentManager, and renting never touches the item's purchase flag.
 */
using UnityEngine;

using ZenroTia;
using Quasatec;

[CreateAssetMenu(fileName = "ShopItem_Bullets", menuName = "ScrObjects/ShopItem_Bullets")]
public class ScrOb_ShopItem_Bullets : ScrOb_ShopItem
{
    [Header("Bullets properties:")]
    public BulletType bulletType;



    public override void Apply()
    {
        // The base Apply refreshes the shop UI first, and then the bullets are switched.
        base.Apply();
        BulletManager.instance.UpdateBulletsToNew(bulletType);
    }

    /// <summary>
    /// Returns false and changes nothing when money is short. Otherwise money is spent before the
    /// rent is registered.
    /// </summary>
    public override bool Rent()
    {
        if (HaveEnoughMoneyForRent())
        {
            SpendMoneyForRent();
            ApplyRent();
            return true;
        }

        return false;
    }
    private bool HaveEnoughMoneyForRent()
    {
        return Bank.instance.IsEnoughMainCurrency(rentPrice);
    }
    private void SpendMoneyForRent()
    {
        Bank.instance.SpendMainCurrency(rentPrice);
    }
    private void ApplyRent()
    {
        // A 12-hour rent, which ConvertToSeconds counts as 43200 seconds.
        BulletRentManager.instance.Rent(bulletType, TimePeriodTime._12Hours);
        PlayBoughtSFX();
    }

    public override bool IsRented()
    {
        return BulletRentManager.instance.IsRented(bulletType);
    }
    public override int GetRentTimeLeft()
    {
        return BulletRentManager.instance.GetRentTimeLeft(bulletType);
    }
}
