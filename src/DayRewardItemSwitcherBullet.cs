/// <summary>
/// Swaps the reward cell when the shop's random pick of an unbought bullet returns BulletType.Base,
/// taken here to mean all are owned.
/// </summary>
public class DayRewardItemSwitcherBullet : DayRewardItemSwitcher
{
    public override bool CheckCondition()
    {
        return PlayerHasAllBullets();
    }

    private bool PlayerHasAllBullets()
    {
        BulletType bulletType = ShopBase.instance.GetRandomBullet_NotBought();

        return bulletType == BulletType.Base;
    }
}
