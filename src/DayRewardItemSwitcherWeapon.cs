/// <summary>
/// Swaps the reward cell when the shop's random pick of an unbought weapon returns
/// DefaultDoubleBarrel, taken here to mean all are owned.
/// </summary>
public class DayRewardItemSwitcherWeapon : DayRewardItemSwitcher
{
    public override bool CheckCondition()
    {
        return PlayerHasAllWeapons();
    }

    private bool PlayerHasAllWeapons()
    {
        WeaponSkinType skinType = ShopBase.instance.GetRandomWeapon_NotBought();

        return skinType == WeaponSkinType.DefaultDoubleBarrel;
    }
}
